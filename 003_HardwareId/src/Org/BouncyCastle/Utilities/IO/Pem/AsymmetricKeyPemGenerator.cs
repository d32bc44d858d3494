using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.CryptoPro;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.OpenSsl;
using System;
using Org.BouncyCastle.Utilities.IO.Pem;

namespace Org.BouncyCastle.Utilities.IO.Pem
{
    internal sealed class AsymmetricKeyPemGenerator : PemObjectGenerator
    {
        private AsymmetricKeyParameter key;

        public AsymmetricKeyPemGenerator(AsymmetricKeyParameter key)
        {
            this.key = key;
        }

        public PemObject Generate()
        {
            string type;
            byte[] content;

            if (key.IsPrivate)
            {
                string keyType;
                content = EncodePrivateKey(key, out keyType);
                type = keyType + "";
            }
            else
                return new PemObject("PUBLIC KEY", SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(key).GetDerEncoded());
            return new PemObject(type, content);
        }

        private byte[] EncodePrivateKey(AsymmetricKeyParameter privateKey, out string keyType)
        {
            PrivateKeyInfo privInfo = PrivateKeyInfoFactory.CreatePrivateKeyInfo(privateKey);
            var algOid = privInfo.AlgorithmID.ObjectID;

            if (algOid.Equals(PkcsObjectIdentifiers.RsaEncryption))
            {
                keyType = "RSA PRIVATE KEY";
            }
            else if (algOid.Equals(CryptoProObjectIdentifiers.GostR3410x2001)
                || algOid.Equals(X9ObjectIdentifiers.IdECPublicKey))
            {
                keyType = "PRIVATE KEY";
                return privInfo.GetEncoded();
            }
            else
                throw new ArgumentException("Cannot encode private key: " + privateKey.GetType().FullName);

            return privInfo.PrivateKey.GetEncoded();
        }
    }
}
