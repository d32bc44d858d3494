/*
 * Picks and constructs one of the curve classes from a requested key size, the byte length of a
 * raw key, or the byte length of a raw signature. Each call returns a new instance, and any value
 * that no branch accepts ends in ArgumentException.
 */
using System;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    static internal class Extensions
    {
        /// <summary>
        /// The default branch also catches integers cast to ECDsaKeySize that match none of the
        /// listed members.
        /// </summary>
        public static Internal.ECDsaCollection CreateECDsa(ECDsaKeySize keySize)
        {
            switch(keySize)
            {
                case ECDsaKeySize.KeySize112bit:
                {
                    return new Internal.ECDsaP112r1();
                }
                case ECDsaKeySize.KeySize192bit:
                {
                    return new Internal.ECDsaP192r1();
                }
                case ECDsaKeySize.KeySize256bit:
                {
                    return new Internal.ECDsaP256r1();
                }
                case ECDsaKeySize.KeySize384bit:
                {
                    return new Internal.ECDsaP384r1();
                }
                case ECDsaKeySize.KeySize521bit:
                {
                    return new Internal.ECDsaP521r1();
                }
                default:
                {
                    throw new System.ArgumentException("Unsupported ECDsa variation");
                }
            }
        }

        // Identify the ECDsa variation based on the number of raw bytes.
        public static Internal.ECDsaCollection BytesToECDsa(byte[] bytes)
        {
            int size = bytes.Length;



            // Lengths are matched in small windows per curve: 64 or 65 bytes select ECDsaP256r1,
            // and 130 to 133 select ECDsaP521r1. A length between windows, such as 50, falls
            // through to the throw below.
            switch (size)
            {
                // Private/public key
                case 29:
                case 28:
                {
                    return new Internal.ECDsaP112r1();
                }
                case 49:
                case 48:
                {
                    return new Internal.ECDsaP192r1();
                }
                case 65:
                case 64:
                {
                    return new Internal.ECDsaP256r1();
                }
                case 97:
                case 96:
                {
                    return new Internal.ECDsaP384r1();
                }
                case 133:
                case 132:
                case 131:
                case 130:
                {
                    return new Internal.ECDsaP521r1();
                }
            }
            throw new System.ArgumentException(string.Format("Unsupported ECDsa key size based on raw bytes ({0})",size));

        }
        public static Internal.ECDsaCollection SignatureToECDsa(byte[] bytes)
        {
            // A null array throws NullReferenceException on Length rather than ArgumentException.
            int size = bytes.Length;

            // These windows overlap the key windows with different results. Here 48 or 49 bytes
            // mean ECDsaP384r1, but they mean ECDsaP192r1 in BytesToECDsa, and 65 means
            // ECDsaP521r1 here but ECDsaP256r1 there, so callers must use the method that matches
            // what the bytes are.
            switch (size)
            {
                case 14:
                case 13:
                case 12:
                {
                    return new Internal.ECDsaP112r1();
                }
                case 25:
                case 24:
                case 23:
                {
                    return new Internal.ECDsaP192r1();
                }
                case 33:
                case 32:
                {
                    return new Internal.ECDsaP256r1();
                }
                case 49:
                case 48:
                {
                    return new Internal.ECDsaP384r1();
                }
                case 66:
                case 65:
                {
                    return new Internal.ECDsaP521r1();
                }
            }
            throw new System.ArgumentException(string.Format("Unsupported ECDsa key size based on raw bytes ({0})", size));
        }
    }
}
