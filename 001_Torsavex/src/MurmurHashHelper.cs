/// <summary>
/// Rotates a ulong left, and reads one at an offset in machine byte order.
/// </summary>
internal static class MurmurHashHelper
{
	public static ulong RotateLeft(ulong value, int bits)
	{
		return (value << bits) | (value >> 64 - bits);
	}

	public static ulong ReadUInt64(byte[] data, int offset)
	{
		return System.BitConverter.ToUInt64(data, offset);
	}
}
