/*
 * Computes a 128-bit MurmurHash3-style hash, in the x64 layout, of a byte range, held as two
 * 64-bit halves. ComputeHash checks the arguments, HashCore resets h1 and h2 from the seed and
 * mixes the data into them, and Hash or ToGuid read the result afterwards. Because the state lives
 * in instance fields, each call overwrites the previous result, and concurrent calls on one
 * instance would interleave on the same fields.
 */
using Google.Protobuf;
using System;
using System.Text;
namespace Torsavex.Licensing
{
    internal sealed class Murmur3Hash128
    {
        private static ulong C1 = 9782798678568883157uL;

        private static ulong C2 = 5545529020109919103uL;

        /// <summary>
        /// The seed starts both halves, so equal seeds give equal hashes for equal input.
        /// </summary>
        private uint seed;

        private ulong h1;

        private ulong h2;

        public byte[] Hash
        {
            get
            {
                // Bytes 0 to 7 hold h1 and bytes 8 to 15 hold h2, each in machine byte order.
                byte[] array = new byte[16];
                Array.Copy(BitConverter.GetBytes(h2), 0, array, 8, 8);
                Array.Copy(BitConverter.GetBytes(h1), 0, array, 0, 8);
                return array;
            }
        }

        public Murmur3Hash128()
        {
            // The seed is random per instance, so two instances built this way generally hash the
            // same input differently.
            Random random = new Random();
            byte[] array = new byte[4];
            random.NextBytes(array);
            seed = (uint)BitConverter.ToInt32(array, 0);
        }

        public Murmur3Hash128(int seed)
        {
            this.seed = (uint)seed;
        }

        public byte[] ComputeHash(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(yujlvgfv.wlwbpyjg("", 58353));
            }
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (count < 0 || count > buffer.Length)
            {
                throw new ArgumentException();
            }
            // Together with the count check this ensures offset + count fits in the buffer; with
            // length 10, count 4 and offset 7 it throws because 6 < 7.
            if (buffer.Length - count < offset)
            {
                throw new ArgumentException();
            }
            HashCore(buffer, offset, count);
            return Hash;
        }

        /// <summary>
        /// Reflects whatever the last ComputeHash left in h1 and h2.
        /// </summary>
        public Guid ToGuid()
        {
            return new Guid(Hash);
        }

        private void HashCore(byte[] buffer, int offset, int count)
        {
            ulong num2 = default(ulong);
            // Full 16-byte blocks: the first 8 bytes of each block mix into h1 and the next 8 into
            // h2, and each half then folds in the other.
            int num = count / 16;
            h1 = seed;
            h2 = seed;
            for (int i = 0; i < num; i++)
            {
                ulong num21 = HashHelpers.ReadUInt64(buffer, offset + 8 * (2 * i));
                num21 *= C1;
                num21 = HashHelpers.RotateLeft(num21, 31);
                num21 *= C2;
                h1 ^= num21;
                h1 = HashHelpers.RotateLeft(h1, 27);
                h1 += h2;
                h1 = h1 * 5 + 1390208809;
                num2 = HashHelpers.ReadUInt64(buffer, offset + 8 * (2 * i + 1));
                num2 *= C2;
                num2 = HashHelpers.RotateLeft(num2, 33);
                num2 *= C1;
                h2 ^= num2;
                h2 = HashHelpers.RotateLeft(h2, 31);
                h2 += h1;
                h2 = h2 * 5 + 944331445;
            }
            int num3 = offset + num * 16;
            ulong num4 = 0uL;
            ulong num5 = 0uL;
            // The 0 to 15 leftover bytes fall through case by case; tail bytes at positions 8 to
            // 14 go to h2 and positions 0 to 7 go to h1. Example: count 37 gives 2 blocks and a
            // 5-byte tail starting at offset + 32, handled from case 5 down to case 1, so only h1
            // changes.
            switch (count & 0xF)
            {
                case 15:
                    num5 ^= (ulong)buffer[num3 + 14] << 48;
                    goto case 14;
                case 14:
                    num5 ^= (ulong)buffer[num3 + 13] << 40;
                    goto case 13;
                case 13:
                    num5 ^= (ulong)buffer[num3 + 12] << 32;
                    goto case 12;
                case 12:
                    num5 ^= (ulong)buffer[num3 + 11] << 24;
                    goto case 11;
                case 11:
                    num5 ^= (ulong)buffer[num3 + 10] << 16;
                    goto case 10;
                case 10:
                    num5 ^= (ulong)buffer[num3 + 9] << 8;
                    goto case 9;
                case 9:
                    num5 ^= buffer[num3 + 8];
                    num5 *= C2;
                    num5 = HashHelpers.RotateLeft(num5, 33);
                    num5 *= C1;
                    h2 ^= num5;
                    goto case 8;
                case 8:
                    num4 ^= (ulong)buffer[num3 + 7] << 56;
                    goto case 7;
                case 7:
                    num4 ^= (ulong)buffer[num3 + 6] << 48;
                    goto case 6;
                case 6:
                    num4 ^= (ulong)buffer[num3 + 5] << 40;
                    goto case 5;
                case 5:
                    num4 ^= (ulong)buffer[num3 + 4] << 32;
                    goto case 4;
                case 4:
                    num4 ^= (ulong)buffer[num3 + 3] << 24;
                    goto case 3;
                case 3:
                    num4 ^= (ulong)buffer[num3 + 2] << 16;
                    goto case 2;
                case 2:
                    num4 ^= (ulong)buffer[num3 + 1] << 8;
                    goto case 1;
                case 1:
                    num4 ^= buffer[num3];
                    num4 *= C1;
                    num4 = HashHelpers.RotateLeft(num4, 31);
                    num4 *= C2;
                    h1 ^= num4;
                    break;
                case 0:
                    break;
                // Unreachable, since count & 0xF is always between 0 and 15.
                default:
                    throw new InvalidOperationException();
            }
            // Mixing in the length makes inputs that differ only by trailing zero bytes hash
            // differently, because a zero tail byte leaves h1 and h2 unchanged.
            h1 ^= (ulong)count;
            h2 ^= (ulong)count;
            h1 += h2;
            h2 += h1;
            h1 = FinalMix(h1);
            h2 = FinalMix(h2);
            h1 += h2;
            h2 += h1;
        }

        /// <summary>
        /// Avalanche step: the xor-shifts and multiplies carry high bits into low ones and back so
        /// nearby inputs end far apart.
        /// </summary>
        private static ulong FinalMix(ulong value)
        {
            value ^= value >> 33;
            value *= 18397679294719823053uL;
            value ^= value >> 33;
            value *= 14181476777654086739uL;
            value ^= value >> 33;
            return value;
        }
    }
}
