/*
 * Encrypts and decrypts strings and byte arrays with AES-GCM under a key passed in by the caller.
 * Text becomes bytes as UTF-8, and ciphertext is carried as Base64 or through a given IEncoding.
 * Every overload ends in DoFinal. DoFinal builds a new engine for each call, using the shared
 * random source and no-padding algorithm, and turns a CryptoException into an
 * InvalidOperationException.
 */
using System;
using System.Text;
using Torsavex.Licensing;
using Torsavex.Licensing.Logic;

namespace BBx.Protocol
{
    internal sealed class CryptoHelper
    {
        private readonly Encoding encoding;
        private readonly RandomSource rnd;
        /// <summary>
        /// Reassigned on every DoFinal call, so it only ever holds the engine from the most recent
        /// operation.
        /// </summary>
        private AesGcmEngine engine;
        private PaddingAlgorithm padding;
        public CryptoHelper()
        {
            rnd = new JavaNetNativeRandomSource();
            padding = new NoPadding();
            encoding = Encoding.UTF8;
        }
        public string Encode(string plainText, byte[] key)
        {
            return Convert.ToBase64String(DoFinal(encrypt: true, encoding.GetBytes(plainText), key));
        }
        public byte[] Encrypt(string s, byte[] key)
        {
            byte[] raw = encoding.GetBytes(s);
            return DoFinal(true, raw, key);
        }
        /// <summary>
        /// The IEncoding parameter hides the UTF-8 field. this.encoding converts the plain text,
        /// and the parameter converts the ciphertext.
        /// </summary>
        public string Encode(string plainText, byte[] key, IEncoding encoding)
        {
            byte[] raw = this.encoding.GetBytes(plainText);
            byte[] encrypted = DoFinal(true, raw, key);
            return encoding.Encode(encrypted);
        }
        public byte[] Encrypt(byte[] raw, byte[] key)
        {
            return DoFinal(true, raw, key);
        }
        public string Decode(string cipherText, byte[] key)
        {
            byte[] dec = DoFinal(encrypt: false, Convert.FromBase64String(cipherText), key);
            return encoding.GetString(dec, 0, dec.Length);
        }
        public string Decode(string cipherText, byte[] key, IEncoding encoding)
        {
            byte[] raw = encoding.Decode(cipherText);
            byte[] dec = DoFinal(encrypt: false, raw, key);
            return this.encoding.GetString(dec, 0, dec.Length);
        }
        public string DecryptString(byte[] raw, byte[] key)
        {
            byte[] dec = DoFinal(encrypt: false, raw, key);
            return encoding.GetString(dec, 0, dec.Length);
        }
        public byte[] Decrypt(byte[] raw, byte[] key)
        {
            return DoFinal(encrypt: false, raw, key);
        }
        private byte[] DoFinal(bool encrypt, byte[] plainText, byte[] key)
        {
            byte[] doFinal;
            try
            {
                // padding is assigned only in the constructor, to a NoPadding, so the two-argument
                // engine constructor is the one used.
                engine = padding != null ? new AesGcmEngine(rnd, padding) : new AesGcmEngine(rnd);
                engine.Init(encrypt, new KeyParameter(key));
                doFinal = engine.DoFinal(plainText);
            }
            catch (CryptoException ex)
            {
                // Only the message is passed on; callers see an InvalidOperationException, not the
                // crypto exception type.
                throw new InvalidOperationException(ex.Message);
            }
            return doFinal;
        }
    }
}
