/*
 * Holds an EC key pair as base64 strings, together with a CryptoProvider that signs and verifies
 * with those strings. The provider first comes from a requested strength and is replaced by one
 * derived from the key bytes whenever a public key is loaded. Reading accepts XML or binary input
 * with public and private keys. Writing outputs only the public key, and only while Secure is
 * true. WriteKey exports either key as PEM using the provider's curve and domain.
 */
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.Utilities.IO.Pem;
using Org.BouncyCastle.X509;
using System;
using System.IO;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class KeyPair : IKeyProvider, IXmlSerializable, IKeyExporter, IKeyPair
    {
        private string privateKey;
        private string publicKey;
        private CryptoProvider crypto;
        /// <summary>
        /// Gates serialization: when false, the writers emit no public key. The strength
        /// constructor sets it to true.
        /// </summary>
        private bool secure;

        public string PrivateKey
        {
            get { return privateKey; }
        }

        public string PublicKey
        {
            get { return publicKey; }
        }

        public bool Secure
        {
            get { return secure; }
            set { secure = value; }
        }

        public bool HasCrypto
        {
            get { if (crypto == null) return false; return true; }
        }

        int IKeyPair.Strength
        {
            get
            {
                if (crypto == null) return 0;
                // Maps the provider handle to a bit strength, for example HandleId 2 gives 256. An
                // unlisted id gives -1 and a missing provider gives 0.
                switch (crypto.Handle.HandleId)
                {
                    case 0: return 112;
                    case 1: return 192;
                    case 2: return 256;
                    case 3: return 384;
                    case 4: return 521;
                }
                return -1;
            }
        }

        /// <summary>
        /// Indicates whether this object has the public key.
        /// </summary>
        public bool HasPublic
        {
            get
            {
                // Null and the empty string both count as having no key.
                return !string.IsNullOrEmpty(PublicKey);
            }
        }

        /// <summary>
        /// Indicates whether this object has the private key.
        /// </summary>
        public bool HasPrivate
        {
            get
            {
                return !string.IsNullOrEmpty(PrivateKey);
            }
        }

        internal CryptoProvider PrimaryCrypto
        {
            get { return crypto; }
        }

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public KeyPair()
            : this(0)
        {
        }

        /// <summary>
        /// Generate the several parameters required, using a given strength.
        /// </summary>
        public KeyPair(int strength)
        {
            // Only the provider is created here. Both key strings stay null, so HasPublic and
            // HasPrivate are false until a key is read.
            this.crypto = new CryptoProvider(CryptoHelpers.FromStrength(strength));
            Secure = true;
        }

        public string Signature
        {
            // Decoded from the resource on every access, not cached.
            get { return Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"PS|KX|`L_}a"))); }
        }

        /// <summary>
        /// Sign data using the private key.
        /// </summary>
        public byte[] Sign(byte[] data)
        {
            // A null or empty private key throws before the provider is called. The provider
            // receives the base64 string itself, not decoded bytes.
            var key = privateKey;
            if (string.IsNullOrEmpty(key))
            {
                throw new System.InvalidOperationException(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"QrBLBF*K6M;8}*^<FTr8"))));
            }
            return crypto.Sign(key, data);
        }

        /// <summary>
        /// Confirm a signature matches the given data, using the public key.
        /// </summary>
        public bool Verify(byte[] data, byte[] sig)
        {
            var key = publicKey;
            if (string.IsNullOrEmpty(key))
            {
                throw new System.InvalidOperationException(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"~|Db597eetbB8)LE(>7"))));
            }
            return crypto.Verify(key, data, sig);
        }

        /// <summary>
        /// Dispatches on the runtime type. A reader of any other type is ignored without error.
        /// </summary>
        void IXmlSerializable.ReadXml(object reader)
        {
            if (reader is XmlReader)
            {
                ReadXml((XmlReader)reader);
                return;
            }
            if (reader is BinaryReader)
            {
                ReadBinary((BinaryReader)reader);
            }
        }

        private void ReadBinary(BinaryReader reader)
        {
            string key = reader.ReadString();
            // An empty string means no key was written (see WriteBinary), so the current key and
            // provider stay unchanged.
            if (key.Length > 0)
            {
                SetPublic(key);
            }
        }

        private void ReadXml(XmlReader reader)
        {
            string key = null;
            // Consumes the reader to its end and matches elements by name. Read steps into the
            // element's text and ReadContentAsString returns it. A public key goes through
            // SetPublic, which also swaps the provider. A private key is stored as-is and leaves
            // the provider alone. Other elements are skipped.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"YCPQz{8j}"))))
                    {
                        if (reader.Read())
                        {
                            key = reader.ReadContentAsString();
                            SetPublic(key);
                        }
                    }
                    else if (reader.Name == Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"nHC@x}@wW"))))
                    {
                        if (reader.Read())
                        {
                            privateKey = reader.ReadContentAsString();
                        }
                    }
                }
            }
        }

        void IXmlSerializable.WriteXml(object writer)
        {
            if (writer is XmlWriter)
            {
                WriteXml((XmlWriter)writer);
                return;
            }
            if (writer is BinaryWriter)
            {
                WriteBinary((BinaryWriter)writer);
            }
        }

        private void WriteBinary(BinaryWriter writer)
        {
            var key = publicKey;
            // BinaryWriter.Write throws on a null string, so an absent key is written as empty.
            if (key == null) key = string.Empty;
            if (Secure)
            {
                writer.Write(key);
            }
            else
            {
                // An empty placeholder is still written so that ReadBinary always has a
                // length-prefixed string to consume.
                writer.Write(string.Empty);
            }
        }

        private void WriteXml(XmlWriter writer)
        {
            // Writes nothing when Secure is false or no public key is held. Neither writer outputs
            // the private key, although ReadXml accepts one.
            if (Secure)
            {
                var key = publicKey;
                if (!StringHelpers.IsNullOrEmpty(key))
                {
                    writer.WriteElementString(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"YCPQz{8j}"))), key);
                }
            }
        }

        /// <summary>
        /// Write the key as plain text to the given stream.
        /// </summary>
        /// <param name="stream">The stream to which to write the key.</param>
        /// <param name="pub">True to write the public key, False for the private key.</param>
        /// <exception cref="ArgumentNullException">Thrown when the 'stream' parameter is null.</exception>
        public void WriteKey(Stream stream, bool pub)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"ZS*:l*w+7L"))));
            }
            // Disposing the StreamWriter flushes the PEM text and also closes the caller's stream.
            using (var writer = new StreamWriter(stream))
            {
                this.WriteKey(writer, pub);
            }
        }

        private void WriteKey(TextWriter twriter, bool pub)
        {
            CryptoParams dsa;
            var writer = new PemWriter(twriter);
            if (!pub)
            {
                // Throws if no private key is held. The base64 bytes are then read as a big-endian
                // BigInteger and paired with the provider's domain.
                GetPrivate();
                dsa = PrimaryCrypto.Handle;
                var priv_key = new ECPrivateKeyParameters(new BigInteger(new Base64Encoder().Decode(privateKey)), dsa.Domain);
                writer.WriteObject(new BcPemObject(priv_key));
                return;
            }
            // Throws if no public key is held. The curve then decodes the base64 bytes as an
            // encoded EC point.
            GetPublic();
            {
                dsa = PrimaryCrypto.Handle;
                var pub_key = new ECPublicKeyParameters(dsa.Curve.DecodePoint(new Base64Encoder().Decode(publicKey)), dsa.Domain);
                writer.WriteObject(new BcPemObject(pub_key));
            }
        }

        void SetPublic(string key)
        {
            var encoder = new Base64Encoder();
            publicKey = key;
            // The provider is chosen from the key bytes, so after loading, signing strength
            // follows the key rather than any strength given to the constructor.
            crypto = new CryptoProvider(CryptoHelpers.FromKey(encoder.Decode(key)));
        }

        void GetPrivate()
        {
            if (string.IsNullOrEmpty(privateKey))
            {
                throw new System.InvalidOperationException(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"SzX<JXbFC1e#BB<2WsF"))));
            }
        }

        void GetPublic()
        {
            if (string.IsNullOrEmpty(publicKey))
            {
                throw new System.InvalidOperationException(Obfuscate.Decrypt(Base64.Decode(StringResource.Get(@"BEFY4I4cN2c-JSTLA6<8"))));
            }
        }
    }
}
