/*
 * Creates and checks compact ECDSA signatures over SHA-1 hashes, using the curve parameters held
 * in a qqdebvzh. Signing decodes a private scalar from text and signs with the random source that
 * qqdebvzq builds from the domain. It returns only the s half; the r half must equal a value
 * stored in the domain. Verification then rebuilds r from that same value instead of receiving it.
 * Keys and r move as text through qqdebvzv, which turns them into bytes and back.
 */
using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Utilities.IO.Pem;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Math;

namespace qqdebwp
{
    sealed class qqdebvzp
    {
        private SecureRandom random;
        private qqdebvzh domain;

        public qqdebvzh eimbpmgi
        {
            get { return domain; }
        }

        // 构造函数
        public qqdebvzp(qqdebvzh domainParameters)
        {
            random = new SecureRandom();
            domain = domainParameters;
        }

        // 签名方法
        public byte[] euhagirf(string privateKeyText, byte[] data)
        {
            if (privateKeyText == null)
            {
                throw new ArgumentNullException(qqdebwev.pgnfnahx("", 58616));
            }
            if (privateKeyText.Length == 0)
            {
                throw new ArgumentException(qqdebwev.pgnfnahx("", 58616));
            }
            qqdebvzv encoder = new qqdebvzv();
            ECPrivateKeyParameters privateKey = new ECPrivateKeyParameters(
                new Org.BouncyCastle.Math.BigInteger(encoder.tixqiepr(privateKeyText)),
                domain.vvluuhmx);
            ECDsaSigner signer = new ECDsaSigner();
            // The signer draws its nonce from this source, not from the random field, and the r
            // check below depends on what this source yields.
            ParametersWithRandom signingParameters = new ParametersWithRandom(privateKey, qqdebvzq.fhmogsqe(domain.vvluuhmv));
            signer.Init(true, signingParameters); 

            Sha1Digest sha1Digest = new Sha1Digest();
            sha1Digest.BlockUpdate(data,0, data.Length);   
            byte[] hash = new byte[20];
            sha1Digest.DoFinal(hash, 0);

            // The result holds r at index 0 and s at index 1.
            Org.BouncyCastle.Math.BigInteger[] sign = signer.GenerateSignature(hash);
            // Converted back to text, r must match domain.vvluuhmy because only s is returned; any
            // other r would give a signature that euhagirg cannot check.
            if (!(encoder.tixqiepq(sign[0].ToByteArray()) == domain.vvluuhmy))
            {
                throw new InvalidOperationException(qqdebwev.pgnfnahx("", 63543));
            }
                // BigInteger.ToByteArray gives the signed big-endian form that euhagirg feeds back
                // into the BigInteger constructor.
                return sign[1].ToByteArray();
        }

        // 验证方法
        public bool euhagirg(string publicKeyText, byte[] data, byte[] signature)
        {
            if (publicKeyText == null)
            {
                throw new ArgumentNullException(qqdebwev.pgnfnahx("", 57459));
            }
            if (publicKeyText.Length == 0)
            {
                throw new ArgumentException(qqdebwev.pgnfnahx("", 57459));
            }
            if (data == null)
            {
                throw new ArgumentNullException(qqdebwev.pgnfnahx("", 62066));
            }
            if (signature == null)
            {
                throw new ArgumentNullException(qqdebwev.pgnfnahx("", 60350));
            }

            qqdebvzv encoder = new qqdebvzv();
            // The public key text decodes to bytes that the curve parses as an encoded point.
            ECPublicKeyParameters ecPubKeyParam = new ECPublicKeyParameters(
                domain.vvluuhmw.DecodePoint(encoder.tixqiepr(publicKeyText)),
                domain.vvluuhmx);
            ECDsaSigner verSigner = new ECDsaSigner();
            verSigner.Init(false, ecPubKeyParam);

            Sha1Digest sha1Digest = new Sha1Digest();
            sha1Digest.BlockUpdate(data, 0, data.Length);
            byte[] hash = new byte[20];
            sha1Digest.DoFinal(hash, 0);

            // r comes from the domain, matching the check in euhagirf, and s comes from the
            // caller's bytes. Changed data or a wrong key gives false rather than an exception.
            return verSigner.VerifySignature(hash, new Org.BouncyCastle.Math.BigInteger(encoder.tixqiepr(domain.vvluuhmy)),
                new Org.BouncyCastle.Math.BigInteger(signature));
        }
    }
}
