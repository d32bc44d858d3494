/*
 * Computes a 128-bit MurmurHash3 (x64 variant) of a byte range, with a 32-bit seed fixed at
 * construction or drawn from System.Random. ComputeHash checks the range, then HashCore resets
 * both 64-bit state words from the seed, mixes each 16-byte block, folds in the 0 to 15 tail bytes
 * and the length, and applies the final avalanche. The result stays in the instance: Hash packs
 * the two words into 16 bytes and ToGuid wraps those bytes, both reflecting the last ComputeHash
 * call. Because that state is shared, one instance must not hash from several threads at once.
 */
using System;

namespace Torsavex.Licensing
{
    [System.Diagnostics.Contracts.Pure()]
    internal sealed class MurmurHash128
    {
        public MurmurHash128()
        {

            // With a random seed, two instances hash the same bytes to different values, so
            // results are comparable only within one instance.
            var random = new Random();
            var seedBytes = new byte[4];
            random.NextBytes(seedBytes);
            this.seed = BitConverter.ToUInt32(seedBytes, 0);
        }
        public MurmurHash128(int seed)
        {
            // The int's bits are kept as they are: a seed of -1 becomes 0xFFFFFFFF.
            this.seed = unchecked((uint)seed);
        }
        public byte[] ComputeHash(byte[] data, int offset, int count)
        {
            if (data == null)
                throw new ArgumentNullException(iiykpqeg.cpuhcaaz("", 59730));
            if (offset < 0)
                throw new ArgumentOutOfRangeException();
            if (count < 0 || count > data.Length)
                throw new ArgumentException();
            // Written as a subtraction so that offset plus count cannot overflow; for a 10-byte
            // array, count 4 and offset 7 give 6 < 7 and throw.
            if (data.Length - count < offset)
                throw new ArgumentException();
            this.HashCore(data, offset, count);
            return this.Hash;
        }
        public Guid ToGuid()
        {
            return new Guid(this.Hash);
        }
        private void HashCore(byte[] data, int offset, int count)
        {
            unchecked
            {
                var blockCount = count / 16;
                {
                    var self = this;
                    var initial1 = seed;
                    var initial2 = seed;
                    self.hash1 = initial1;
                    self.hash2 = initial2;
                }
                for (int i = 0; i < blockCount; i++)
                {
                    // Block i covers bytes 16i to 16i+15 after offset: the first eight go into k1
                    // and the next eight into k2.
                    var k1 = HashHelper.ReadUInt64(data, offset + ((8 * (2 * i)) + 0));
                    var k2 = HashHelper.ReadUInt64(data, offset + (8 * ((2 * i) + 1)));
                    k1 *= c1;
                    k1 = HashHelper.RotateLeft(k1, 31);
                    k1 *= c2;
                    hash1 ^= k1;
                    hash1 = HashHelper.RotateLeft(hash1, 27);
                    hash1 += hash2;
                    hash1 = (hash1 * 5) + 1390208809;
                    k2 *= c2;
                    k2 = HashHelper.RotateLeft(k2, 33);
                    k2 *= c1;
                    hash2 ^= k2;
                    hash2 = HashHelper.RotateLeft(hash2, 31);
                    hash2 += hash1;
                    hash2 = (hash2 * 5) + 944331445;
                }
                // Example: count 37 gives two blocks covering 32 bytes, so the tail starts 32
                // bytes past offset, and count & 15 is 5, entering at case 5 and falling through
                // to case 1.
                int tail = offset + (blockCount * 16);
                ulong tailK1 = 0;
                ulong tailK2 = 0;
                switch (count & 15)
                {
                    // Each case adds one byte and jumps to the next lower case, so tail bytes 8 to
                    // 14 land in tailK2, which is mixed into hash2 at case 9, and bytes 0 to 7
                    // land in tailK1, which is mixed into hash1 at case 1.
                    case 15:
                        tailK2 ^= (ulong)data[tail + 14] << 48;
                        goto case 14;
                    case 14:
                        tailK2 ^= (ulong)data[tail + 13] << 40;
                        goto case 13;
                    case 13:
                        tailK2 ^= (ulong)data[tail + 12] << 32;
                        goto case 12;
                    case 12:
                        tailK2 ^= (ulong)data[tail + 11] << 24;
                        goto case 11;
                    case 11:
                        tailK2 ^= (ulong)data[tail + 10] << 16;
                        goto case 10;
                    case 10:
                        tailK2 ^= (ulong)data[tail + 9] << 8;
                        goto case 9;
                    case 9:
                        tailK2 ^= data[tail + 8];
                        tailK2 *= c2;
                        tailK2 = HashHelper.RotateLeft(tailK2, 33);
                        tailK2 *= c1;
                        hash2 ^= tailK2;
                        goto case 8;
                    case 8:
                        tailK1 ^= (ulong)data[tail + 7] << 56;
                        goto case 7;
                    case 7:
                        tailK1 ^= (ulong)data[tail + 6] << 48;
                        goto case 6;
                    case 6:
                        tailK1 ^= (ulong)data[tail + 5] << 40;
                        goto case 5;
                    case 5:
                        tailK1 ^= (ulong)data[tail + 4] << 32;
                        goto case 4;
                    case 4:
                        tailK1 ^= (ulong)data[tail + 3] << 24;
                        goto case 3;
                    case 3:
                        tailK1 ^= (ulong)data[tail + 2] << 16;
                        goto case 2;
                    case 2:
                        tailK1 ^= (ulong)data[tail + 1] << 8;
                        goto case 1;
                    case 1:
                        tailK1 ^= data[tail];
                        tailK1 *= c1;
                        tailK1 = HashHelper.RotateLeft(tailK1, 31);
                        tailK1 *= c2;
                        hash1 ^= tailK1;
                        goto case 0;
                    case 0:
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                // Folding in the length separates inputs whose blocks and tail mix to the same
                // words but whose sizes differ, such as an empty input and a single zero byte.
                hash1 ^= (ulong)count;
                hash2 ^= (ulong)count;
                hash1 += hash2;
                hash2 += hash1;
                hash1 = FinalMix(hash1);
                hash2 = FinalMix(hash2);
                hash1 += hash2;
                hash2 += hash1;
            }
        }
        /// <summary>
        /// Avalanche step: it alternates an xor with the value shifted right by 33 bits and a
        /// multiplication by a fixed constant, spreading each input bit across the word.
        /// </summary>
        private static ulong FinalMix(ulong value) {
            unchecked
            {
                var mixed = value;
                mixed ^= (mixed >> 33);
                mixed *= 18397679294719823053UL;
                mixed ^= (mixed >> 33);
                mixed *= 14181476777654086739UL;
                mixed ^= (mixed >> 33);
                return mixed;
            }
        } 
        public byte[] Hash
        {
            get
            {
                // A new array is built on every read, so callers may change it without touching
                // the state; the byte order within each word follows BitConverter's platform
                // order.
                var result = new byte[16];
                unchecked
                {
                    Array.Copy(BitConverter.GetBytes(this.hash1), 0, result, 0, 8);
                    Array.Copy(BitConverter.GetBytes(this.hash2), 0, result, 8, 8);
                }
                return result;
            }
        }
        private static ulong c1 = 0x87c37b91114253d5U;
        private static ulong c2 = 0x4cf5ad432745937fU;
        private uint seed;
        private ulong hash1;
        private ulong hash2;
    }
}
