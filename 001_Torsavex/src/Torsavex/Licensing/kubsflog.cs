/*
 * Keeps one kubsflnx parameter set and a random source, and builds key handling and ECDSA-style
 * signing on top of them. qnidpcgq and qnidpcgr turn a key pair into bytes and back: an Int16 key
 * size, then a length-prefixed public key, then an optional length-prefixed private key. Decoding
 * also replaces the stored parameter set, so later calls to generate, sign or verify use the set
 * named by the last decoded key. Signing and verifying both hash the message into 20 bytes.
 * Signing keeps only the second signature value, and verifying supplies the first value from the
 * parameter set.
 */
namespace Torsavex.Licensing
{
    using System;

    /// <summary>
    /// Defines a license signing utility.
    /// </summary>
    internal sealed class kubsflog
    {
        /// <summary>
        /// Only qnidpcgs uses this; signing builds its own random source from the parameter set's
        /// seed instead.
        /// </summary>
        private kubsfltk random;
        /// <summary>
        /// Set by the constructor, and replaced each time qnidpcgr decodes a key size.
        /// </summary>
        private kubsflnx keyParameters;

        /// <summary>
        /// Gets the associated key parameters.
        /// </summary>
        public kubsflnx xufxkybp
        {
            get
            {
                return this.keyParameters;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="kubsflog" /> class.
        /// </summary>
        /// <param name="keyParameters">The key parameters to initialize with.</param>
        public kubsflog(kubsflnx keyParameters)
        {
            this.random = new kubsfltk();
            this.keyParameters = keyParameters;
        }

        /// <summary>
        /// Encodes the message containing the key pair.
        /// </summary>
        /// <param name="keyPair">The crypto key pair.</param>
        /// <returns>The encoded byte array.</returns>
        public byte[] qnidpcgq(kubsflof keyPair)
        {
            using (var writer = new System.IO.BinaryWriter(new System.IO.MemoryStream()))
            {
                // BinaryWriter writes little-endian, and qnidpcgr reads this value with ReadInt16,
                // so the width and position must stay matched.
                writer.Write((short)this.keyParameters.wklkqvfs);

                Base32Encoding encoding = new Base32Encoding();
                byte[] publicKey = encoding.Decode(keyPair.bvhrikul);

                // Int32 length prefix. For example, a 10-byte public key with no private key gives
                // 2 + 4 + 10 = 16 bytes in total.
                writer.Write(publicKey.Length);
                writer.Write(publicKey);

                // A null or empty private key leaves the output public-only; qnidpcgr detects this
                // by whether any bytes remain.
                if (!string.IsNullOrEmpty(keyPair.bvhrikum))
                {
                    byte[] privateKey = encoding.Decode(keyPair.bvhrikum);

                    writer.Write(privateKey.Length);
                    writer.Write(privateKey);
                }

                // ToArray returns the whole stream content, whatever the current position is.
                return ((System.IO.MemoryStream)writer.BaseStream).ToArray();
            }
        }

        /// <summary>
        /// Decodes the message containing the key pair.
        /// </summary>
        /// <param name="data">The encoded byte array.</param>
        /// <returns>The crypto key pair.</returns>
        public kubsflof qnidpcgr(byte[] data)
        {
            kubsflof keyPair;

            using (var reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data)))
            {
                ECDsaKeySize keySize = (ECDsaKeySize)reader.ReadInt16();
                // The decoded size switches this instance's parameter set, which is a side effect
                // on every later call.
                this.keyParameters = kubsflny.afdpyenb(keySize);

                byte[] publicKey = null;
                byte[] privateKey = null;
                int privateKeyLength = 0;
                int publicKeyLength = 0;

                keyPair = new kubsflof();

                publicKeyLength = reader.ReadInt32();
                publicKey = new byte[publicKeyLength];
                reader.Read(publicKey, 0, publicKeyLength);

                Base32Encoding encoding = new Base32Encoding();
                keyPair.bvhrikul = encoding.Encode(publicKey);

                // Any bytes left after the public key are read as a length-prefixed private key.
                if (((System.IO.MemoryStream)reader.BaseStream).Position < data.Length)
                {
                    privateKeyLength = reader.ReadInt32();
                    privateKey = new byte[privateKeyLength];
                    reader.Read(privateKey, 0, privateKeyLength);

                    keyPair.bvhrikum = encoding.Encode(privateKey);
                }
            }

            return keyPair;
        }

        /// <summary>
        /// Generates a new, random, crypto key pair.
        /// </summary>
        /// <returns>The crypto key pair.</returns>
        public kubsflof qnidpcgs()
        {
            kubsflvg generator = new kubsflvg();
            kubsflux generationParameters = new kubsflux(this.keyParameters.wklkqvfv, this.random);
            // Generation runs on the stored set's domain parameters, using the instance's random
            // source.
            generator.oljulisp(generationParameters);

            kubsfltm generatedPair = generator.oljulisq();
            kubsflof keyPair = default(kubsflof);

            Base32Encoding encoding = new Base32Encoding();
            kubsfluz privateKey = (kubsfluz)generatedPair.mgijdmyy;
            // The private key is stored as the Base32 form of its kubsflri bytes, and the public
            // key as the Base32 form of the point's bytes. qnidpcgt and qnidpcgu decode these same
            // forms.
            keyPair.bvhrikum = encoding.Encode(privateKey.ixenxifs.akkmquju());

            kubsflva publicKey = (kubsflva)generatedPair.mgijdmyx;
            keyPair.bvhrikul = encoding.Encode(publicKey.rilfghvl.mvpudowh());

            return keyPair;
        }

        /// <summary>
        /// Signs a message.
        /// </summary>
        /// <param name="privateKey">The private key.</param>
        /// <param name="message">The message to be signed.</param>
        /// <returns>The signature.</returns>
        public byte[] qnidpcgt(string privateKey, byte[] message)
        {
            // Null and empty keys raise different exception types with the same message.
            if (privateKey == null)
            {
                throw new ArgumentNullException(kubsflzz.faodgjsb(@"8E/O7A/Np7upwbOMlc8lgRRcDwqITw==", 61675));
            }

            if (privateKey.Length == 0)
            {
                throw new ArgumentException(kubsflzz.faodgjsb(@"8E/O7A/Np7upwbOMlc8lgRRcDwqITw==", 61675));
            }

            kubsfluz privateKeyParameters;
            kubsfltk seededRandom;
            kubsfluv signingParameters;
            kubsflri[] signature = null;

            Base32Encoding encoding = new Base32Encoding();
            // The private scalar is rebuilt from the Base32 bytes and paired with the current
            // domain parameters, so the parameter set must be the one the key was made under.
            privateKeyParameters = new kubsfluz(new kubsflri(encoding.Decode(privateKey)), this.keyParameters.wklkqvfv);
            // The random source comes from the parameter set's seed, not from the instance field.
            seededRandom = kubsfloh.qxdedync(this.keyParameters.wklkqvft);

            signingParameters = new kubsfluv(privateKeyParameters, seededRandom);

            kubsflul signer = new kubsflul();
            signer.tnvjyxvr(true, signingParameters);

            kubsflvp digest = new kubsflvp();
            digest.qxvoridd(message, 0, message.Length);

            byte[] hash = new byte[20];
            // The 20-byte buffer must match the size used in qnidpcgu and kubsfloe.vhopfqih, or
            // verification hashes differ.
            digest.sebwjipm(hash, 0);

            signature = signer.tnvjyxvs(hash);

            // The first signature value must encode to the set's fixed component. Only the second
            // value is returned, because verification restores the first from wklkqvfw.
            if (encoding.Encode(signature[0].akkmquju()) != this.keyParameters.wklkqvfw)
            {
                throw new System.InvalidOperationException(kubsflzz.faodgjsb(@"orad8Z/bkZN/2EdPbuKU2swGLvNhzynVQVavTRZXs8Cy24u4fKiL2ely9Vu6xk/e", 58149));
            }

            return signature[1].akkmquju();
        }

        /// <summary>
        /// Verifies the message signature.
        /// </summary>
        /// <param name="publicKey">The Base32-encoded public key.</param>
        /// <param name="message">Signed message.</param>
        /// <param name="signature">The signature.</param>
        /// <returns><c>True</c> if signature is verified, otherwise <c>false</c>.</returns>
        public bool qnidpcgu(string publicKey, byte[] message, byte[] signature)
        {
            // An empty message is accepted and hashed as zero bytes; only null is rejected.
            if (publicKey == null)
            {
                throw new ArgumentNullException(kubsflzz.faodgjsb(@"O1MxBR+shXsFyJssDhc/ARdffAnPdQ==", 60939));
            }

            if (publicKey.Length == 0)
            {
                throw new ArgumentException(kubsflzz.faodgjsb(@"O1MxBR+shXsFyJssDhc/ARdffAnPdQ==", 60939));
            }

            if (message == null)
            {
                throw new ArgumentNullException(kubsflzz.faodgjsb(@"eQoSxJuQoDqXgor+3BvlXDHfsXAudg==", 58858));
            }

            if (signature == null)
            {
                throw new ArgumentNullException(kubsflzz.faodgjsb(@"qtiZt+joXnca8H7txC9esw5kYQ==", 60974));
            }

            Base32Encoding encoding = new Base32Encoding();
            // The point is decoded with the stored set's curve, unlike kubsfloe.vhopfqih, which
            // picks parameters from the key bytes themselves.
            kubsflva publicKeyParameters = new kubsflva(this.keyParameters.wklkqvfu.lyhochrq(encoding.Decode(publicKey)), this.keyParameters.wklkqvfv);

            kubsflul signer = new kubsflul();
            signer.tnvjyxvr(false, publicKeyParameters);

            kubsflvp digest = new kubsflvp();
            digest.qxvoridd(message, 0, message.Length);

            byte[] hash = new byte[20];
            digest.sebwjipm(hash, 0);

            // Rebuilds the two-part signature: the first part is the decoded fixed component and
            // the second is the caller's bytes.
            return signer.tnvjyxvt(hash, new kubsflri(encoding.Decode(this.keyParameters.wklkqvfw)), new kubsflri(signature));
        }
    }
}
