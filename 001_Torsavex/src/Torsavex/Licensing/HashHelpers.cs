/*
 * Supplies the 64-bit left rotation and the 8-byte read, in machine byte order, that the 128-bit
 * hash relies on.
 */
using Google.Protobuf;
using System;
namespace Torsavex.Licensing
{
    internal static class HashHelpers
    {
        public static ulong RotateLeft(ulong value, int bits)
        {
            return (value << bits) | (value >> 64 - bits);
        }

        public static ulong ReadUInt64(byte[] buffer, int offset)
        {
            return BitConverter.ToUInt64(buffer, offset);
        }
    }
}
