using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Verifies ECDSA licence signatures through the library's verifier (iiykppsg): SHA-1 of the signed data,
    /// the curve's fixed r, and s as the signature.
    /// </summary>
    internal sealed class ECDsaSignature : ISignatureProvider, ISignatureKeyInfo
    {
        private string publicKey;

        public string PublicKey
        {
            get { return publicKey; }
        }

        public bool HasPublicKey
        {
            get { return !string.IsNullOrEmpty(PublicKey); }
        }

        public static ECDsaSignature FromKeys(string publicKey)
        {
            ECDsaSignature signature = new ECDsaSignature();
            signature.SetPublicKey(publicKey);
            return signature;
        }

        public bool Verify(byte[] data, byte[] signature)
        {
            string key = PublicKey;
            if (string.IsNullOrEmpty(key))
            {
                throw new InvalidOperationException("The public key is not set.");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (signature == null)
            {
                throw new ArgumentNullException("signature");
            }

            return new iiykppsg().mrjsnysp(key, data, signature);
        }

        private void SetPublicKey(string key)
        {
            publicKey = key;
        }
    }
}
