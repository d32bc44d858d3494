using System;
using System.Text;

namespace TorsavexCrc
{
    /// <summary>
    /// A hash code is a code of fixed size calculated from an arbitrary amount of data by a hash function, which maps binary values of arbitrary length to small binary values with a fixed length. A cryptographic hash function allows one to easily verify that some input data maps to a given hash value, but makes it difficult to find input data (by brute force or otherwise) that result in that hash value. (from wikipedia.org)
    /// </summary>
    internal sealed class HashCode
    {
        static ulong c1 = 0x87C37B91114253D5;
        static ulong c2 = 0x4CF5AD432745937F;

        uint h1;
        ulong h2, h3;
        public byte[] ByteArray
        {
            get
            {
                byte[] array = new byte[16];
                Array.Copy(BitConverter.GetBytes(h2), 0, array, 0, 8);
                Array.Copy(BitConverter.GetBytes(h3), 0, array, 8, 8);
                return array;
            }
        }

        public HashCode()
        {
            Random random = new Random();
            byte[] buffer = new byte[4];
            random.NextBytes(buffer);
            h1 = (uint)BitConverter.ToInt32(buffer, 0);
        }

        public HashCode(int seed)
        {
            h1 = (uint)seed;
        }

        /// <summary>
        /// Computes the hash code for the passed in byte array
        /// </summary>
        /// <param name="data">Byte array to hash</param>
        /// <param name="offset">Offset into byte array to begin hash</param>
        /// <param name="length">Length of byte array to hash</param>
        /// <returns>128-bit hash code</returns>
        public byte[] Compute(byte[] data, int offset, int length)
        {
            if (data == null) throw new ArgumentNullException("Data can not be null.");
            else if (offset < 0) throw new ArgumentOutOfRangeException();
            else if (length < 0 || length > data.Length) throw new ArgumentException();
            else if (data.Length - length < offset) throw new ArgumentException();

            HashComputation(data, offset, length);

            return ByteArray;
        }

        public Guid ComputeGuid()
        {
            return new Guid(ByteArray);
        }

        void HashComputation(byte[] data, int offset, int length)
        {
            ulong remainder;
            int alignedLength = length / 16;

            h2 = h1;
            h3 = h1;

            for (int i = 0; i < alignedLength; i++)
            {
                ulong v1 = Base.GetBlock(data, offset + (2 * i + 0) * 8);
                ulong v2 = Base.GetBlock(data, offset + (2 * i + 1) * 8);

                v1 *= c1; v1 = Base.Rotl64(v1, 31); v1 *= c2; h2 ^= v1;
                h2 = Base.Rotl64(h2, 27); h2 += h3; h2 = h2 * 5 + 0x52DCE729;
                v2 *= c2; v2 = Base.Rotl64(v2, 33); v2 *= c1; h3 ^= v2;
                h3 = Base.Rotl64(h3, 31); h3 += h2; h3 = h3 * 5 + 0x38495AB5;
            }

            remainder = 0;
            ulong t2 = 0;

            int tail = offset + alignedLength * 16;

            switch (length & 15)
            {
                case 15: t2 ^= (ulong)data[tail + 14] << 48; goto case 14;
                case 14: t2 ^= (ulong)data[tail + 13] << 40; goto case 13;
                case 13: t2 ^= (ulong)data[tail + 12] << 32; goto case 12;
                case 12: t2 ^= (ulong)data[tail + 11] << 24; goto case 11;
                case 11: t2 ^= (ulong)data[tail + 10] << 16; goto case 10;
                case 10: t2 ^= (ulong)data[tail + 9] << 8; goto case 9;
                case 9: t2 ^= (ulong)data[tail + 8];
                    t2 *= c2; t2 = Base.Rotl64(t2, 33); t2 *= c1; h3 ^= t2;
                    goto case 8;
                case 8: remainder ^= (ulong)data[tail + 7] << 56; goto case 7;
                case 7: remainder ^= (ulong)data[tail + 6] << 48; goto case 6;
                case 6: remainder ^= (ulong)data[tail + 5] << 40; goto case 5;
                case 5: remainder ^= (ulong)data[tail + 4] << 32; goto case 4;
                case 4: remainder ^= (ulong)data[tail + 3] << 24; goto case 3;
                case 3: remainder ^= (ulong)data[tail + 2] << 16; goto case 2;
                case 2: remainder ^= (ulong)data[tail + 1] << 8; goto case 1;
                case 1: remainder ^= (ulong)data[tail]; remainder *= c1; remainder = Base.Rotl64(remainder, 31); remainder *= c2; h2 ^= remainder;
                    break;
                case 0:
                    break;
                default: throw new InvalidOperationException();
            }

            h2 ^= (uint)length;
            h3 ^= (uint)length;

            h2 += h3;
            h3 += h2;

            h2 = FMix(h2);
            h3 = FMix(h3);

            h2 += h3;
            h3 += h2;
        }

        static ulong FMix(ulong k)
        {
            k ^= k >> 33;
            k *= 0xFF51AFD7ED558CCD;
            k ^= k >> 33;
            k *= 0xC4CEB9FE1A85EC53;
            k ^= k >> 33;

            return k;
        }
    }

    internal static class Base
    {
        public static ulong Rotl64(ulong n, int shift)
        {
            return (n << shift) | (n >> (64 - shift));
        }

        public static ulong GetBlock(byte[] data, int offset)
        {
            return BitConverter.ToUInt64(data, offset);
        }
    }
}
