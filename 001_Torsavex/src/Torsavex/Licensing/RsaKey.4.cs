/*
 * Holds the parts of an RSA key as byte arrays and builds instances from a key string, raw bytes,
 * a file or framework RSAParameters. The byte and file constructors both hand a BinaryReader to
 * Read, so both sources share one binary layout.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Torsavex.Licensing
{
    internal sealed partial class RsaKey
    {
        private byte[] _Modulus;
        private byte[] _Exponent;
        private byte[] _D;
        private byte[] _P;
        private byte[] _Q;
        private byte[] _DP;
        private byte[] _DQ;
        private byte[] _Carmichael;
        private byte[] _IQ;

        public static RsaKey FromPublicKey(string _PublicKey)
        {
            try
            {
                return FromKeyPair(_PublicKey);
            }
            catch (Exception _Exception1)
            {
                // Any failure from FromKeyPair becomes this one exception type, with the original
                // kept as the inner exception.
                throw new InvalidOperationException("Der Schlüssel konnte nicht interpretiert werden. Das Format des " +
                                                    "öffentlichen Schlüssels kann nicht erkannt werden.", _Exception1);
            }
        }

        /// <summary>
        /// Leaves every key field null.
        /// </summary>
        public RsaKey()
        {

        }

        public RsaKey(byte [] _PublicKey)
        {
            Read(new BinaryReader(new MemoryStream(_PublicKey)));
        }

        public RsaKey(string _File)
        {
            // The file stream is disposed once Read returns or throws.
            using (FileStream _FileStream = File.OpenRead(_File))
            {
                Read(new BinaryReader(_FileStream));
            }
        }

        public RsaKey(RSAParameters _RSAParameters)
        {
            FromRSAParameters(_RSAParameters);
        }
    }
}
