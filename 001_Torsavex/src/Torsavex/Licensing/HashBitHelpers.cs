/*
 * Small helpers for the hash code: a 64-bit left rotate and a read of eight bytes as a ulong, both
 * marked for inlining.
 */
using System;
using System.Runtime.CompilerServices;

namespace Torsavex.Licensing
{
    internal static class HashBitHelpers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ulong RotateLeft(ulong x, int r)
        {
            // Bits pushed out on the left come back in on the right; for example,
            // RotateLeft(0x8000000000000001, 1) gives 0x3.
            return (x << r) | (x >> (64 - r));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static ulong ReadUInt64(byte[] buf, int offset)
        {
            // The eight bytes are read in the machine's byte order, so hash results depend on that
            // order.
            return BitConverter.ToUInt64(buf, offset);
        }
    }
}
