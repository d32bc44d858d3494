/*
 * Every public and private member hands this instance and its arguments to Dispatcher2.Invoke
 * under its own key string and casts the returned object. Encrypt and Decrypt take a string and a
 * byte key, and Transform takes bytes plus an encrypt flag.
 */
using System;
using System.IO.Compression;
using System.Text;
using System.Security.Cryptography;

internal sealed class LicenseCrypto
{
    private readonly Encoding _encoding;
    private readonly LicenseOptions _options;
    private LicenseSigner _signer;
    private IFrameProcessor _processor;

    public LicenseCrypto()
    {
        // _signer is not set here and stays null after construction.
        _options = new DefaultLicenseOptions();
        _processor = new ByteStream();
        _encoding = Encoding.UTF8;
    }

    public String Encrypt(String value, byte[] key)
    {
        return (String)Dispatcher2.Invoke("\uE0BA", new object[] { this, value, key });
    }

    public String Decrypt(String value, byte[] key)
    {
        return (String)Dispatcher2.Invoke("\uE0BB", new object[] { this, value, key });
    }

    private byte[] Transform(bool encrypt, byte[] data, byte[] key)
    {
        return (byte[])Dispatcher2.Invoke("\uE0BC", new object[] { this, encrypt, data, key });
    }
}
