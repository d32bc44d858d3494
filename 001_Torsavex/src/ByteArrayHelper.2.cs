/// <summary>
/// Static byte-buffer helpers that each forward their arguments to Dispatcher2.Invoke under their
/// own key.
/// </summary>
static class ByteArrayHelper
{
    public static void CopyBytes(byte[] source, byte[] destination, int offset, int count)
    {
        Dispatcher2.Invoke("\uE23C", new object[] { source, destination, offset, count });
    }
    public static byte[] CreateBuffer(int size)
    {
        // The boxed result is cast to byte[], so a null return passes through as null and does not
        // throw.
        return (byte[])Dispatcher2.Invoke("\uE23D", new object[] { size });
    }
    public static bool IsEmptyBuffer(byte[] buffer)
    {
        return (bool)Dispatcher2.Invoke("\uE23E", new object[] { buffer });
    }
}
