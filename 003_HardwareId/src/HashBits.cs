/*
 * Bit helpers for the hash: 64-bit left rotation and a ulong read in the platform's byte order.
 */
using System;

internal static class HashBits
{
	public static ulong RotateLeft(ulong value, int bits)
	{
		return (value << bits) | (value >> 64 - bits);
	}

	public static ulong ReadUInt64(byte[] bytes, int index)
	{
		return BitConverter.ToUInt64(bytes, index);
	}
}
