/*
 * Static helpers return RSACryptoServiceProvider instances from key strings or byte blobs, export
 * key pairs of a given size and turn hex text into bytes. Each method forwards its arguments to
 * Dispatcher2.Invoke under its own key string. The public CreateProvider takes a string and the
 * private overload takes a byte array.
 */
using System.Security.Cryptography;
using System.IO.Compression;

internal static class RsaKeys
{
    public static RSACryptoServiceProvider CreateProvider(string value)
    {
        return (RSACryptoServiceProvider)Dispatcher2.Invoke("\uE0D7", new object[] { value });
    }

    public static RSACryptoServiceProvider LoadPublicKey(string publicKey)
    {
        return (RSACryptoServiceProvider)Dispatcher2.Invoke("\uE0D8", new object[] { publicKey });
    }

    public static void ExportKey(string publicKey, string privateKey, int keySize)
    {
        Dispatcher2.Invoke("\uE0D9", new object[] { publicKey, privateKey, keySize });
    }

    public static byte[] DecodeKey(string hex)
    {
        return (byte[])Dispatcher2.Invoke("\uE0DA", new object[] { hex });
    }

    private static RSACryptoServiceProvider CreateProvider(byte[] blob)
    {
        return (RSACryptoServiceProvider)Dispatcher2.Invoke("\uE0DB", new object[] { blob });
    }
}
