/// <summary>
/// Supplies the 64-bit left rotation and the platform-order 8-byte read that the hash code builds
/// on.
/// </summary>
internal static class BitHelper
{
    public static ulong RotateLeft(ulong value, int count)
    {
        return value << count | value >> 64 - count;
    }

    public static ulong ReadUInt64(byte[] buffer, int offset)
    {
        return System.BitConverter.ToUInt64(buffer, offset);
    }
}
