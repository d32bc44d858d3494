/// <summary>
/// Encrypts and decrypts byte arrays with AES through BouncyCastle using PKCS7 padding. Encrypt and
/// Decrypt both call Process, which builds a fresh padded cipher, keys it and runs all the data
/// through DoFinal at once.
/// </summary>
internal sealed class AesCipher
{
    private readonly System.Text.Encoding encoding;
    private readonly Org.BouncyCastle.Crypto.IBlockCipher engine = new Org.BouncyCastle.Crypto.Engines.AesEngine();
    private Org.BouncyCastle.Crypto.Paddings.IBlockCipherPadding padding = new Org.BouncyCastle.Crypto.Paddings.Pkcs7Padding();
    private Org.BouncyCastle.Crypto.Paddings.PaddedBufferedBlockCipher cipher;
    public AesCipher()
    {
        encoding = System.Text.Encoding.UTF8;
    }
    public byte[] Encrypt(byte[] data, byte[] key)
    {
        return Process(true, data, key);
    }
    public byte[] Decrypt(byte[] data, byte[] key)
    {
        return Process(false, data, key);
    }
    private byte[] Process(bool forEncryption, byte[] data, byte[] key)
    {
        byte[] result;
        try {
            // A new wrapper on each call starts with empty buffers. With PKCS7, a 20-byte input
            // encrypts to 32 bytes, and a 16-byte input also becomes 32.
            cipher = ((padding == null) ? new Org.BouncyCastle.Crypto.Paddings.PaddedBufferedBlockCipher(engine) : new Org.BouncyCastle.Crypto.Paddings.PaddedBufferedBlockCipher(engine, padding));
            cipher.Init(forEncryption, new Org.BouncyCastle.Crypto.Parameters.KeyParameter(key));
            result = cipher.DoFinal(data);
        } catch (Org.BouncyCastle.Crypto.CryptoException e) {
            throw new System.Exception(e.Message);
        }
        return result;
    }
}
