/*
 * Bit helpers for the 128-bit hash: a 64-bit left rotation, and a read of eight bytes at an offset
 * as a ulong in platform byte order.
 */
using System;

namespace Torsavex.Licensing
{
    [System.Diagnostics.Contracts.Pure()]
    internal static class HashHelper
    {
        public static ulong RotateLeft(ulong value, int bits)
        {
            unchecked
            {
                return ((value << bits) | (value >> (64 - bits)));
            }
        }
        public static ulong ReadUInt64(byte[] data, int offset)
        {
            return (BitConverter.ToUInt64(data, offset));
        }
    }
}
