using System;

namespace Torsavex.Licensing
{
    /**
     * Selects the curve parameters for a key size or a signature.
     */
    internal static class ECDsaCurveFactory
    {
        /**
         * Gets the curve parameters for the specified key size.
         * 
         * @param keySize Size of the key in bits.
         */
        public static wohvulpq Create(ECDsaKeySize keySize)
        {
            switch (keySize)
            {
                case ECDsaKeySize.KeySize112bit:
                    return new Curve112();

                case ECDsaKeySize.KeySize192bit:
                    return new Curve192();

                case ECDsaKeySize.KeySize256bit:
                    return new Curve256();

                case ECDsaKeySize.KeySize384bit:
                    return new Curve384();

                case ECDsaKeySize.KeySize521bit:
                    return new wohvulpw();

                default:
                    throw new ArgumentException(wohvumdg.wwilrnpc("", 60613));
            }
        }
        /**
         * Hints at the curve based on the encoded signature length.
         * <ul>
         * <li>28-29 bytes - 112 bit</li>
         * <li>48-49 bytes - 192 bit</li>
         * <li>64-65 bytes - 256 bit</li>
         * <li>96-97 bytes - 384 bit</li>
         * <li>130-133 bytes - 521 bit</li>
         * </ul>
         * @param signature Encoded signature.
         */
        public static wohvulpq FromSignature(byte[] signature)
        {
            var length = signature.Length;

            if (length >= 28 && length <= 29)
            {
                return new Curve112();
            }

            if (length >= 48 && length <= 49)
            {
                return new Curve192();
            }

            if (length >= 64 && length <= 65)
            {
                return new Curve256();
            }

            if (length >= 96 && length <= 97)
            {
                return new Curve384();
            }

            if (length >= 130 && length <= 133)
            {
                return new wohvulpw();
            }

            throw new ArgumentException(string.Format(wohvumdg.wwilrnpc("", 63566), length));
        }
        /**
         * Hints at the curve based on the raw signature length.
         * <ul>
         * <li>12-14 bytes - 112 bit</li>
         * <li>23-25 bytes - 192 bit</li>
         * <li>32-33 bytes - 256 bit</li>
         * <li>48-49 bytes - 384 bit</li>
         * <li>65-66 bytes - 521 bit</li>
         * </ul>
         * @param signature Raw signature.
         */
        public static wohvulpq FromRawSignature(byte[] signature)
        {
            var length = signature.Length;

            if (length >= 12 && length <= 14)
            {
                return new Curve112();
            }
            if (length >= 23 && length <= 25)
            {
                return new Curve192();
            }
            if (length >= 32 && length <= 33)
            {
                return new Curve256();
            }
            if (length >= 48 && length <= 49)
            {
                return new Curve384();
            }
            if (length >= 65 && length <= 66)
            {
                return new wohvulpw();
            }

            throw new ArgumentException(string.Format(wohvumdg.wwilrnpc("", 59211), length));
        }
    }
}
