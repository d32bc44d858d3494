/*
 * Wraps an RSA key pair for PKCS#1 v1.5 signing and checking with SHA-1, and moves the key between
 * .NET RSA objects, DER blobs, PEM text and XML or binary streams. Every path reads or replaces
 * one geffihib holder, which may carry a public key alone or a public and private pair. keySize is
 * refreshed from the holder whenever a key is imported. Signing needs the private half, while
 * checking and export need the public half. The qqdebwal stream members write and read only the
 * public key, and write it only when persistKey is set.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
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
using Org.BouncyCastle.Utilities.IO;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Security.Certificates;
using Org.BouncyCastle.Utilities.IO.Pem;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Pkcs;

namespace qqdebwp
{
    sealed class qqdebvzs : qqdebwbb, qqdebwal, qqdebwbc, qqdebvzr, qqdebwba
    {
        /// <summary>
        /// Modulus length in bits, set at generation or import.
        /// </summary>
        private int keySize;
        private geffihib keys;
        /// <summary>
        /// When false, the stream writers emit no key. The size constructor sets it to true; the
        /// RSA constructor leaves it false.
        /// </summary>
        private bool persistKey;

        public bool vynfglal
        {
            get { return true; }
        }

        public int vynfglam
        {
            get { return keySize; }
        }

        public bool vynfglak
        {
            get { return persistKey; }
            set { persistKey = value; }
        }

        /// <summary>
        /// True when a public key is held, which checking and key export need.
        /// </summary>
        public bool vynfglan
        {
            get { return keys != null && keys.qurynrhn != null; }
        }

        /// <summary>
        /// True only when the private half is present, as signing needs.
        /// </summary>
        public bool vynfglao
        {
            get { return keys != null && keys.qurynrho != null; }
        }

        /// <summary>
        /// The getter returns the private key encoding when one is held, otherwise the public key
        /// as DER SubjectPublicKeyInfo. The setter accepts either form.
        /// </summary>
        public byte[] vynfglaq
        {
            get { return ExportKeyBlob(); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(qqdebwev.pgnfnahx("", 59720));
                }
                try
                {
                    ImportKey(value);
                }
                catch (Exception)
                {
                    // Failures from both import attempts surface here as one ArgumentException,
                    // and the inner exception is dropped.
                    throw new ArgumentException(qqdebwev.pgnfnahx("", 63428));
                }
            }
        }

        /// <summary>
        /// The getter builds a new .NET RSA from the held key; the setter replaces the held key and
        /// rejects null.
        /// </summary>
        public System.Security.Cryptography.RSA vynfglar
        {
            get { return ovxeywlr(); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(qqdebwev.pgnfnahx("", 59392));
                }
                ovxeywlq(value);
            }
        }

        public qqdebvzs(System.Security.Cryptography.RSA rsa)
        {
            ovxeywlq(rsa);
        }

        /// <summary>
        /// Generates a fresh pair of the given bit size. Negative sizes are rejected here; other
        /// unusable sizes are left to the generator.
        /// </summary>
        public qqdebvzs(int size)
        {
            if (size < 0)
            {
                throw new ArgumentOutOfRangeException(qqdebwev.pgnfnahx("", 59182));
            }

            keySize = size;
            persistKey = true;
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), size));
            keys = new geffihib(generator.GenerateKeyPair());
        }

        /// <summary>
        /// Default key size is 1024 bits.
        /// </summary>
        public qqdebvzs()
            : this(1024)
        {
        }

        public string ysinbrry
        {
            get { return qqdebwev.pgnfnahx("", 62464); }
        }

        /// <summary>
        /// Produces a PKCS#1 v1.5 RSA signature over the SHA-1 digest of data. RsaDigestSigner
        /// computes the digest itself, so pass raw data, not a hash.
        /// </summary>
        public byte[] relpmnfp(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(qqdebwev.pgnfnahx("", 58383));
            if (keys == null || keys.qurynrho == null)
                throw new InvalidOperationException(qqdebwev.pgnfnahx("", 59387));

            // 创建签名器并初始化
            var signer = new RsaDigestSigner(new Sha1Digest());
            signer.Init(true, keys.qurynrho);

            // 更新并生成签名
            signer.BlockUpdate(data, 0, data.Length);
            return signer.GenerateSignature();
        }

        /// <summary>
        /// Checks a signature made by relpmnfp against the public key. A mismatch returns false.
        /// </summary>
        public bool relpmnfq(byte[] data, byte[] signature)
        {
            if (data == null)
                throw new ArgumentNullException(qqdebwev.pgnfnahx("", 62822));
            if (signature == null)
                throw new ArgumentNullException(qqdebwev.pgnfnahx("", 63375));
            if (keys == null || keys.qurynrhn == null)
                throw new InvalidOperationException(qqdebwev.pgnfnahx("", 62930));

            // 创建签名器并初始化
            var signer = new RsaDigestSigner(new Sha1Digest());
            signer.Init(false, keys.qurynrhn);

            // 更新并验证签名
            signer.BlockUpdate(data, 0, data.Length);
            return signer.VerifySignature(signature);
        }

        /// <summary>
        /// Dispatches on the runtime type; any other reader object is ignored without error.
        /// </summary>
        void qqdebwal.vedbmswr(object reader)
        {
            if (reader is System.Xml.XmlReader)
            {
                ReadXml((System.Xml.XmlReader)reader);
            }
            else if (reader is System.IO.BinaryReader)
            {
                ReadBinary((System.IO.BinaryReader)reader);
            }
        }

        /// <summary>
        /// Expects an Int32 length, then that many bytes of DER public key, as WriteBinary emits. A
        /// length of zero or less leaves the current key in place.
        /// </summary>
        private void ReadBinary(System.IO.BinaryReader reader)
        {
            int num = reader.ReadInt32();
            if (num > 0)
            {
                byte[] keyData = reader.ReadBytes(num);
                ImportPublicKey(keyData);
            }
        }

        /// <summary>
        /// Reads to the end of the stream and imports the base64 content of each matching element,
        /// so when several match, the last one wins.
        /// </summary>
        private void ReadXml(System.Xml.XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == qqdebwev.pgnfnahx("", 58002))
                {
                    string value = reader.ReadElementContentAsString();
                    byte[] keyData = System.Convert.FromBase64String(value);
                    ImportPublicKey(keyData);
                }
            }
        }

        void qqdebwal.vedbmsws(object writer)
        {
            if (writer is System.Xml.XmlWriter)
            {
                WriteXml((System.Xml.XmlWriter)writer);
            }
            else if (writer is System.IO.BinaryWriter)
            {
                WriteBinary((System.IO.BinaryWriter)writer);
            }
        }

        /// <summary>
        /// Writes a length prefix followed by the public key DER. When persistKey is false it
        /// writes a lone 0, which ReadBinary treats as no key.
        /// </summary>
        private void WriteBinary(System.IO.BinaryWriter writer)
        {
            if (persistKey)
            {
                byte[] keyData = ExportKey(true);
                writer.Write(keyData.Length);
                writer.Write(keyData);
            }
            else
            {
                writer.Write(0);
            }
        }

        /// <summary>
        /// Writes nothing when persistKey is false, so a reader finds no element and keeps its key.
        /// </summary>
        private void WriteXml(System.Xml.XmlWriter writer)
        {
            if (persistKey)
            {
                byte[] keyData = ExportKey(true);
                writer.WriteElementString(qqdebwev.pgnfnahx("", 59839), System.Convert.ToBase64String(keyData));
            }
        }

        /// <summary>
        /// Writes the public or private key as PEM. Disposing the StreamWriter flushes the text and
        /// also closes the caller's stream.
        /// </summary>
        public void relpmnfr(System.IO.Stream stream, bool publicOnly)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(qqdebwev.pgnfnahx("", 63191));
            }
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(stream))
            {
                WritePem(sw, publicOnly);
            }
        }

        /// <summary>
        /// With publicOnly false the private half is written, so the held key must have one.
        /// </summary>
        private void WritePem(System.IO.TextWriter writer, bool publicOnly)
        {
            PemWriter pw = new PemWriter(writer);
            if (publicOnly)
            {
                pw.WriteObject(new qqdebwbj(keys.qurynrhn));
            }
            else
            {
                pw.WriteObject(new qqdebwbj(keys.qurynrho));
            }
        }

        /// <summary>
        /// Tries to take both halves first. When the RSA object cannot export private parameters,
        /// the CryptographicException drops to the public-only path. keySize comes from the .NET
        /// object, not from the modulus.
        /// </summary>
        public void ovxeywlq(System.Security.Cryptography.RSA rsa)
        {
            if (rsa == null)
            {
                throw new ArgumentNullException(qqdebwev.pgnfnahx("", 58510));
            }
            try
            {
                keys = new geffihib(Org.BouncyCastle.Security.DotNetUtilities.GetRsaKeyPair(rsa));
            }
            catch (CryptographicException)
            {
                keys = new geffihib(Org.BouncyCastle.Security.DotNetUtilities.GetRsaPublicKey(rsa));
            }
            keySize = rsa.KeySize;
        }

        public RSA ovxeywlr()
        {
            EnsureKey();
            // Prefers the private key, so the returned RSA can sign whenever a private half is
            // held.
            if (keys.qurynrho != null)
            {
                return Org.BouncyCastle.Security.DotNetUtilities.ToRSA(keys.qurynrho);
            }
            else
            {
                return Org.BouncyCastle.Security.DotNetUtilities.ToRSA(keys.qurynrhn);
            }
        }

        /// <summary>
        /// The private form is tried first. Any failure, including a wrong structure, falls back to
        /// reading the bytes as a public key, and that attempt's own failure propagates.
        /// </summary>
        private void ImportKey(byte[] keyData)
        {
            try
            {
                ImportPrivateKey(keyData);
            }
            catch (Exception)
            {
                ImportPublicKey(keyData);
            }
        }

        private void ImportPublicKey(byte[] keyData)
        {
            RsaKeyParameters publicKey = (RsaKeyParameters)PublicKeyFactory.CreateKey(keyData);
            keys = new geffihib(publicKey);
            keySize = keys.akvneerj();
        }

        /// <summary>
        /// Expects a PKCS#1 RSAPrivateKey sequence of nine fields: version, modulus, public and
        /// private exponents, two primes, two CRT exponents and coefficient. Any other count is
        /// refused before parsing.
        /// </summary>
        private void ImportPrivateKey(byte[] keyData)
        {
            Asn1Sequence seqPrivate = (Asn1Sequence)Asn1Object.FromByteArray(keyData);
            if (seqPrivate.Count != 9)
            {
                throw new InvalidOperationException(qqdebwev.pgnfnahx("", 60386));
            }
            RsaPrivateKeyStructure key = new RsaPrivateKeyStructure(seqPrivate);
            // The public half is rebuilt from the modulus and public exponent, so a private blob
            // restores a full pair.
            RsaKeyParameters pubParameter = new RsaKeyParameters(
                false, key.Modulus, key.PublicExponent);
            RsaPrivateCrtKeyParameters priParameter = new RsaPrivateCrtKeyParameters(
                key.Modulus, key.PublicExponent, key.PrivateExponent, key.Prime1,
                key.Prime2, key.Exponent1, key.Exponent2, key.Coefficient);
            keys = new geffihib(new AsymmetricCipherKeyPair(pubParameter, priParameter));
            keySize = keys.akvneerj();
        }

        private void EnsureKey()
        {
            if (keys == null || keys.qurynrhn == null)
            {
                throw new InvalidOperationException(qqdebwev.pgnfnahx("", 63171));
            }
        }

        /// <summary>
        /// Public export is a DER SubjectPublicKeyInfo, which ImportPublicKey reads back through
        /// PublicKeyFactory.
        /// </summary>
        private byte[] ExportKey(bool publicOnly)
        {
            EnsureKey();

            if (publicOnly)
            {
                // 返回公钥的 DER 编码
                SubjectPublicKeyInfo publicKeyInfo = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(keys.qurynrhn);
                return publicKeyInfo.GetDerEncoded();
            }
            else
            {
                // 返回私钥的 DER 编码
                if (keys.qurynrho == null)
                {
                    throw new InvalidOperationException(qqdebwev.pgnfnahx("", 58358));
                }
                PrivateKeyInfo privateKeyInfo = PrivateKeyInfoFactory.CreatePrivateKeyInfo(keys.qurynrho);
                return privateKeyInfo.PrivateKey.GetEncoded();
            }
        }

        /// <summary>
        /// Uses the same encodings as ExportKey, but picks the private form whenever it exists
        /// instead of following a flag.
        /// </summary>
        private byte[] ExportKeyBlob()
        {
            EnsureKey();
            if (keys.qurynrho == null)
            {
                SubjectPublicKeyInfo publicKeyInfo = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(keys.qurynrhn);
                return publicKeyInfo.GetDerEncoded();
            }
            PrivateKeyInfo privateKeyInfo = PrivateKeyInfoFactory.CreatePrivateKeyInfo(keys.qurynrho);
            return privateKeyInfo.PrivateKey.GetEncoded();
        }

        /// <summary>
        /// Holds the two key halves; qurynrho stays null for a public-only key.
        /// </summary>
        internal sealed class geffihib
        {
            public RsaKeyParameters qurynrhn;
            public RsaPrivateCrtKeyParameters qurynrho;

            public geffihib(AsymmetricCipherKeyPair keyPair)
            {
                // The casts fail unless the pair is RSA with a CRT private key.
                qurynrhn = (RsaKeyParameters)keyPair.Public;
                qurynrho = (RsaPrivateCrtKeyParameters)keyPair.Private;
            }

            public geffihib(RsaKeyParameters publicKey)
            {
                qurynrhn = publicKey;
            }

            /// <summary>
            /// Returns the modulus bit length, taken from the private key when present; a 1024-bit
            /// modulus gives 1024.
            /// </summary>
            public int akvneerj()
            {
                Org.BouncyCastle.Math.BigInteger modulus = null;
                if (qurynrho != null)
                {
                    modulus = qurynrho.Modulus;
                }
                else if (qurynrhn != null)
                {
                    modulus = qurynrhn.Modulus;
                }
                return modulus.BitLength;
            }
        }
    }
}
