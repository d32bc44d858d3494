/*
 * Signs text with a secret key. The factory rejects a null key and builds one
 * KeyedSignatureProvider on first request, then returns that same provider on later calls.
 * CreateVerifier always throws, so this factory offers signing only. The provider transforms the
 * text's UTF-8 bytes with ByteTransformer and derives key material from the key with
 * HashedGuidGenerator. It then encrypts the bytes with StringCipher under that material and
 * returns the result as Base32.
 */
using System.Security.Cryptography;
using System.Text;

using Torsavex.Licensing;

internal sealed class KeyedSignatureFactory : SignatureFactory, ISignatureFactory
{
    private string key;

    private ISignatureProvider2 provider;

    public KeyedSignatureFactory(
            string key)
    {
        if (key == null)
        {
            throw new System.ArgumentNullException(StringTable3.GetString(12996));
        }

        this.key = key;
    }

    public ISignatureProvider2 GetSignatureProvider()
    {
        if (this.provider == null)
        {
            this.provider = new KeyedSignatureProvider(
                    this.key);
        }

        return this.provider;
    }

    public ISignatureVerifier CreateVerifier()
    {
        throw new System.NotSupportedException(StringTable3.GetString(13014));
    }

    private sealed class KeyedSignatureProvider : ISignatureProvider2
    {
        private string key;

        public KeyedSignatureProvider(
                string key)
        {
            this.key = key;
        }

        public string ComputeSignature(
                string bxb)
        {
            // Null or empty input yields an empty signature.
            if (string.IsNullOrEmpty(bxb))
            {
                return string.Empty;
            }

            // The constructor rejects only a null key, so an empty key can arrive here; the text
            // is then returned unchanged.
            if (string.IsNullOrEmpty(this.key))
            {
                return bxb;
            }

            var b1 = ByteTransformer.Transform(
                    Encoding.UTF8.GetBytes(bxb));
            var sha256 = new StringCipher();
            var hmac = new HashedGuidGenerator(0);

            // The generator's HashBytes, taken after this update, become the key for the cipher
            // below.
            hmac.Update(
                    Encoding.UTF8.GetBytes(this.key), 0, this.key.Length);

            var b2 = sha256.EncryptBytes(b1, hmac.HashBytes);
            var b32 = new Base32Encoding();
            var result = b32.Encode(b2);

            return result;
        }
    }
}
