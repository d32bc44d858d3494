/*
 * Bit helpers for the hash: a 64-bit left rotation, and a read of eight bytes as a ulong in
 * platform byte order.
 */
using System;

internal static class cjfovxjp
{
    public static ulong clhdwrjc(ulong value, int shift)
    {
        return (value << shift) | (value >> (64 - shift));
    }

    public static ulong clhdwrjd(byte[] buffer, int offset)
    {
        return BitConverter.ToUInt64(buffer, offset);
    }
}
