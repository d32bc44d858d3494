using System;

////ReSharper disable UnusedType.Global 
////ReSharper disable CheckNamespace
////ReSharper disable UnusedMember.Global
namespace Shashlik.Utils
{
    internal static class MurmurHashExtensions
    {
        public static ulong RotateLeft(this ulong x, int r)
        {
            return x << r | x >> (64 - r);
        }

        public static ulong GetUInt64(this byte[] data, int offset)
        {
            return BitConverter.ToUInt64(data, offset);
        }
    }
}
