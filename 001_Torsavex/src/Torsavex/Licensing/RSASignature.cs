using System;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Verifies RSA (SHA-1, PKCS#1) licence signatures.
    /// </summary>
    internal sealed class RSASignature : ISignatureProvider, ISignatureKeyInfo
    {
        private RSA publicKey;

        public bool HasPublicKey
        {
            get { return publicKey != null; }
        }

        /// <summary>
        /// Reads the public key from a strong-name public key blob: a 12-byte header, then a
        /// CryptoAPI public key blob.
        /// </summary>
        public static RSASignature FromStrongNamePublicKey(byte[] strongNamePublicKey)
        {
            if (strongNamePublicKey == null)
                throw new ArgumentNullException("strongNamePublicKey");

            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.ImportCspBlob(new ArraySegment<byte>(strongNamePublicKey, 12, strongNamePublicKey.Length - 12).ToArray());
            return new RSASignature { publicKey = rsa };
        }

        public bool Verify(byte[] data, byte[] signature)
        {
            if (publicKey == null)
                throw new InvalidOperationException("The public key is not set.");

            return publicKey.VerifyData(data, signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
        }
    }
}
