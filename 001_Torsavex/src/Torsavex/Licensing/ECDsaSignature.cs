using System;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Verifies ECDSA licence signatures: SHA-1 of the signed data, a fixed r, and s as the signature.
    /// </summary>
    internal sealed class ECDsaSignature : ISignatureProvider, ISignatureKeyInfo
    {
        private string publicKey;
        private ECDomainParameters domainParameters;
        private string signatureR;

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

            Base32Encoding encoder = new Base32Encoding();
            ECPublicKeyParameters publicParameters = new ECPublicKeyParameters(
                domainParameters.Curve.DecodePoint(encoder.Decode(key)),
                domainParameters);
            ECDsaSigner signer = new ECDsaSigner();
            signer.Init(false, publicParameters);

            Sha1Digest sha1Digest = new Sha1Digest();
            sha1Digest.BlockUpdate(data, 0, data.Length);
            byte[] hash = new byte[20];
            sha1Digest.DoFinal(hash, 0);

            return signer.VerifySignature(hash, new BigInteger(1, encoder.Decode(signatureR)), new BigInteger(1, signature));
        }

        private void SetPublicKey(string key)
        {
            byte[] point = new Base32Encoding().Decode(key);
            if (point.Length < 64 || point.Length > 65)
            {
                throw new ArgumentException(string.Format("No curve for a public key of {0} bytes.", point.Length), "key");
            }
            // The 256-bit curve (iiykppsd): P-256, whose fixed r is a hidden string.
            X9ECParameters parameters = SecNamedCurves.GetByOid(SecObjectIdentifiers.SecP256r1);
            domainParameters = new ECDomainParameters(parameters.Curve, parameters.G, parameters.N, parameters.H);
            signatureR = iiykpqeg.cpuhcaaz("", 58186);
            publicKey = key;
        }
    }
}
