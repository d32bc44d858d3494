/*
 * Creates RSACryptoServiceProvider instances from a key container name, an XML key string or a key
 * blob. It can also store a key pair under a container. Every method forwards its arguments to
 * CallDispatcher.Invoke with no instance and casts the result.
 */
using System.Security;
using System.Security.Cryptography;

internal static class RsaKeyFactory {
    public static RSACryptoServiceProvider CreateFromContainer(string containerName) {
        return (RSACryptoServiceProvider)CallDispatcher.Invoke("\uE173", new object[1]{containerName});
    }
    public static RSACryptoServiceProvider CreateFromXmlKey(string xmlKey) {
        return (RSACryptoServiceProvider)CallDispatcher.Invoke("\uE174", new object[1]{xmlKey});
    }
    /// <summary>
    /// Takes a container name, an XML key and integer flags, and returns nothing.
    /// </summary>
    public static void StoreKeyPair(string containerName, string xmlKey, int flags) {
        CallDispatcher.Invoke("\uE175", new object[3]{containerName, xmlKey, flags});
    }
    /// <summary>
    /// A null dispatcher result passes the byte[] cast unchanged.
    /// </summary>
    public static byte[] ReadKeyBytes(string key) {
        return (byte[])CallDispatcher.Invoke("\uE176", new object[1]{key});
    }
    private static RSACryptoServiceProvider CreateFromBlob(byte[] keyBlob) {
        return (RSACryptoServiceProvider)CallDispatcher.Invoke("\uE177", new object[1]{keyBlob});
    }
}
