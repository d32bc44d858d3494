/*
 * Extension helpers for 64-bit rotation and reading a ulong from bytes.
 */
using System;

internal static class UInt64Helpers
{
    public static ulong RotateLeft(
        this ulong Long,
        int lefttimes)
    {
        // C# masks the shift count to six bits, so a zero rotation returns the input unchanged.
        return (Long << lefttimes) | (Long >> (64 - lefttimes));
    }
    public static ulong ReadUInt64(
        this byte[] array,
        int pos)
    {
        return BitConverter.ToUInt64(array, pos);
    }
}
