/*
 * Adapts a BouncyCastle asymmetric key to the PemObjectGenerator interface so a PEM writer can
 * emit it. Public keys are written as DER SubjectPublicKeyInfo under a PUBLIC KEY label. Private
 * keys go through GetPrivateKeyBytes, which chooses both the label and the encoding by algorithm.
 */
using System;
using Org.BouncyCastle.Asn1.CryptoPro;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Utilities.IO.Pem;

////ReSharper disable once CheckNamespace 
namespace Shashlik.Utils
{
    /// <summary>
    /// PEM对象转换
    /// </summary>
    internal sealed class PemKeyGenerator : PemObjectGenerator
    {
        private readonly AsymmetricKeyParameter _key;

        public PemKeyGenerator(AsymmetricKeyParameter key)
        {
            this._key = key;
        }

        /// <summary>
        /// 生成PEM对象格式
        /// </summary>
        /// <returns></returns>
        public PemObject Generate()
        {
            string          type;
            byte[]          content;

            if (!this._key.IsPrivate)
            {
                //公钥
                type    = "PUBLIC KEY";
                content = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(this._key).GetDerEncoded();
            }
            else
            {
                //私钥
                content = GetPrivateKeyBytes(_key, out string keyType);
                type    = keyType + "";
            }

            return new PemObject(type, content);

        }
        
        private byte[] GetPrivateKeyBytes(AsymmetricKeyParameter key, out string type)
        {
            var priKey = PrivateKeyInfoFactory.CreatePrivateKeyInfo(key);
            var oid    = priKey.PrivateKeyAlgorithm.Algorithm;
            // RSA keys are unwrapped to the inner PKCS#1 RSAPrivateKey structure, which matches
            // the RSA PRIVATE KEY label.
            if (oid.Equals(PkcsObjectIdentifiers.RsaEncryption))
            {
                type = "RSA PRIVATE KEY";
            }
            else if (oid.Equals(CryptoProObjectIdentifiers.GostR3410x2001) || oid.Equals(X9ObjectIdentifiers.IdECPublicKey))
            {
                // GOST R 34.10-2001 and EC keys keep the full PKCS#8 PrivateKeyInfo encoding under
                // the generic PRIVATE KEY label.
                type = "PRIVATE KEY";
                return priKey.GetEncoded();
            }
            else
            {
                // Any other algorithm is rejected, with the key's type name as the message.
                throw new ArgumentException(key.GetType().FullName);
            }

            return priKey.ParsePrivateKey().GetEncoded();
        }
    }
}
