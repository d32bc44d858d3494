/*
 * Hashes a byte range into 128 bits held in two 64-bit lanes, _h1 and _h2. ComputeHash checks the
 * range and then calls HashCore. HashCore starts both lanes from _seed, folds in each full 16-byte
 * block, mixes the 1 to 15 leftover bytes, and runs a final mix. HashBytes and ToGuid read the
 * lanes back. The lanes are instance fields that each ComputeHash call overwrites, so the hash
 * read later always belongs to the most recent call. Before any call the lanes are zero and
 * HashBytes returns 16 zero bytes.
 */
using System;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Computes a 128-bit MurmurHash3 (x64) non-cryptographic hash.
    /// </summary>
    internal sealed class MurmurHash3x64
    {
        /// <summary>
        /// Builds a new 16-byte array on each read: _h1 goes into bytes 0 to 7 and _h2 into bytes 8
        /// to 15, each in the machine's byte order.
        /// </summary>
        public byte[] HashBytes
        {
            get
            {
                var hash = new byte[16];
                Array.Copy(BitConverter.GetBytes(_h1), 0, hash, 0, 8);
                Array.Copy(BitConverter.GetBytes(_h2), 0, hash, 8, 8);
                return hash;
            }
        }

        /// <summary>
        /// Creates an instance with a random seed.
        /// </summary>
        public MurmurHash3x64()
        {
            // The seed is drawn from a new Random, so two instances made this way will usually
            // hash the same input differently. Use the int constructor when results must be
            // repeatable.
            var random = new Random();
            var seedBytes = new byte[4];
            random.NextBytes(seedBytes);
            _seed = (uint)BitConverter.ToInt32(seedBytes, 0);
        }

        /// <summary>
        /// Creates an instance with a user defined seed.
        /// </summary>
        /// <param name="seed">An int defining the hash seed.</param>
        public MurmurHash3x64(int seed)
        {
            // Negative seeds are reinterpreted bit for bit; for example, -1 becomes 4294967295.
            _seed = (uint)seed;
        }

        /// <summary>
        /// Calculates hash for bytearray buffer.
        /// </summary>
        /// <param name="buffer">The bytearray to be hashed.</param>
        /// <param name="offset">The start position.</param>
        /// <param name="count">The amount of bytes to hash.</param>
        /// <returns>The hash result.</returns>
        public byte[] ComputeHash(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(wohvumdg.wwilrnpc("犈敇浴硨橪枮ⴲ䥄獡汢楥灂煨潪潢硸獊扲扯‼",59475));
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (count < 0 || count > buffer.Length)
            {
                throw new ArgumentException();
            }

            // Rejects a range that runs past the end of the buffer. For example, with a buffer of
            // length 10, count 7 and offset 4, 10 - 7 = 3 is less than 4, so it throws.
            if (buffer.Length - count < offset)
            {
                throw new ArgumentException();
            }

            HashCore(buffer, offset, count);
            // Returns a fresh copy of the result, so callers may change it without affecting the
            // instance.
            return HashBytes;
        }

        /// <summary>
        /// Returns the last computed hash as a <see cref="Guid"/>.
        /// </summary>
        public System.Guid ToGuid()
        {
            // Uses the same 16 bytes as HashBytes, so the value comes from the last ComputeHash
            // call, or is all zero if there has been none.
            return new Guid(HashBytes);
        }

        private void HashCore(byte[] buffer, int offset, int count)
        {
            ulong v2 = 0;
            // Counts the full 16-byte blocks. For example, count 37 gives 2 blocks, and the 5
            // leftover bytes start at offset + 32.
            var num1 = count / 16;
            // Both lanes restart from the seed, so a later call never carries over state from an
            // earlier one.
            _h1 = _seed;
            _h2 = _seed;

            for (var i = 0; i < num1; ++i)
            {
                // Each block is read as two 8-byte words. The first word is mixed into _h1 and the
                // second into _h2, and each lane is then added to the other.
                ulong num2 = HashBitHelpers.ReadUInt64(buffer, offset + 8 * (2 * i));
                v2 = HashBitHelpers.ReadUInt64(buffer, offset + 8 * (2 * i + 1));
                num2 *= C1;
                num2 = HashBitHelpers.RotateLeft(num2, 31);
                num2 *= C2;
                _h1 ^= num2;
                _h1 = HashBitHelpers.RotateLeft(_h1, 27);
                _h1 += _h2;
                _h1 = _h1 * 5UL + 1390208809UL;
                v2 *= C2;
                v2 = HashBitHelpers.RotateLeft(v2, 33);
                v2 *= C1;
                _h2 ^= v2;
                _h2 = HashBitHelpers.RotateLeft(_h2, 31);
                _h2 += _h1;
                _h2 = _h2 * 5UL + 944331445UL;
            }

            // Index of the first leftover byte after the full blocks.
            var num3 = offset + num1 * 16;
            ulong num4 = 0;
            ulong num5 = 0;

            // The cases fall through from the highest leftover byte down. Bytes 8 to 14 build
            // num5, which is mixed into _h2. Bytes 0 to 7 build num4, which is mixed into _h1. For
            // example, 5 leftover bytes enter at case 5 and run down to case 1, so only _h1
            // changes. Since count & 15 is always 0 to 15, the listed cases cover every value.
            switch (count & 15)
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
                    num5 = HashBitHelpers.RotateLeft(num5, 33);
                    num5 *= C1;
                    _h2 ^= num5;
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
                    num4 = HashBitHelpers.RotateLeft(num4, 31);
                    num4 *= C2;
                    _h1 ^= num4;
                    break;
                case 0:
                    break;
                default:
                    throw new InvalidOperationException();

            }

            // Mixing in the total length makes inputs that differ only by trailing zero bytes hash
            // differently.
            _h1 ^= (ulong)count;
            _h2 ^= (ulong)count;
            _h1 += _h2;
            _h2 += _h1;
            _h1 = FinalMix(_h1);
            _h2 = FinalMix(_h2);
            _h1 += _h2;
            _h2 += _h1;
        }

        /// <summary>
        /// Spreads every input bit across the whole 64-bit value by alternating xor-shifts with
        /// multiplications.
        /// </summary>
        private static ulong FinalMix(ulong hash)
        {
            hash ^= hash >> 33;
            hash *= 18397679294719823053UL;
            hash ^= hash >> 33;
            hash *= 14181476777654086739UL;
            hash ^= hash >> 33;
            return hash;
        }

        /// <summary>
        /// C1 and C2 are used in both the block and the leftover steps. The _h1 lane multiplies by
        /// C1, rotates by 31, then multiplies by C2. The _h2 lane uses C2, rotates by 33, then uses
        /// C1.
        /// </summary>
        private static ulong C1 = 9782798678568883157UL;
        private static ulong C2 = 5545529020109919103UL;
        private uint _seed;
        private ulong _h1;
        private ulong _h2;
    }
}
