/// <summary>
/// Static helpers that encrypt, decrypt and sign byte data under a string key, each passing its
/// arguments to VirtualMachine.Invoke with no instance. The private Transform adds an encrypt flag,
/// and the private Sign takes a CipherKey instead of a string.
/// </summary>
internal static class StorageCrypto
{
    public static byte[] Encrypt(string key, byte[] data)
    {
        object[] args = new object[] { key, data };
        return (byte[])VirtualMachine.Invoke(5162067, null, null, args);
    }

    public static byte[] Decrypt(string key, byte[] data)
    {
        object[] args = new object[] { key, data };
        return (byte[])VirtualMachine.Invoke(5162343, null, null, args);
    }

    public static byte[] ComputeSignature(string key, byte[] data)
    {
        object[] args = new object[] { key, data };
        return (byte[])VirtualMachine.Invoke(5162997, null, null, args);
    }

    private static byte[] Transform(string key, byte[] data, bool encrypt)
    {
        object[] args = new object[] { key, data, encrypt };
        return (byte[])VirtualMachine.Invoke(5163678, null, null, args);
    }

    private static byte[] Sign(CipherKey key, byte[] data)
    {
        object[] args = new object[] { key, data };
        return (byte[])VirtualMachine.Invoke(5164206, null, null, args);
    }
}
