/*
 * Computes a 128-bit MurmurHash3 (x64 variant) over a byte range and keeps the two 64-bit halves
 * in _h1 and _h2 until Value packs them into 16 bytes. ComputeHash validates the range, runs Hash
 * and returns Value. GetGuid turns the same 16 bytes into a Guid, so it reflects the last hash
 * computed. The seed is fixed at construction, either given or drawn from Random, and each Hash
 * call restarts from it, so one instance can be reused.
 */
using System;

////ReSharper disable UnusedMethodReturnValue.Local
////ReSharper disable TailRecursiveCall
////ReSharper disable RedundantAssignment
namespace Shashlik.Utils
{
    /// <summary>
    /// 来自murMurHash3
    /// </summary>
    internal sealed class MurmurHash3
    {
        ////ReSharper disable once InconsistentNaming
        #region 常量

        private static readonly ulong C1 = 0x87c37b91114253d5L;
        private static readonly ulong C2 = 0x4cf5ad432745937fL;

        #endregion

        private ulong _h1;
        private ulong _h2;

        private UInt32 _seed;

        /// <summary>
        /// 结果
        /// </summary>
        public byte[] Value
        {
            get
            {
                // Each half is laid out in machine byte order by BitConverter: _h1 fills bytes 0–7
                // and _h2 fills bytes 8–15.
                var bytes = new byte[16];

                Array.Copy(BitConverter.GetBytes(_h1), 0, bytes, 0, 8);
                Array.Copy(BitConverter.GetBytes(_h2), 0, bytes, 8, 8);

                return bytes;
            }
        }

        /// <summary>
        /// 空构造函数
        /// </summary>
        public MurmurHash3()
        {
            // Random seeds itself, so each instance built this way gets its own seed, and
            // identical input hashes differently across such instances.
            var random = new Random();
            var bytes  = new byte[4];
            random.NextBytes(bytes);
            _seed = BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="seed"></param>
        public MurmurHash3(int seed)
        {
            _seed = (uint) seed;
        }

        /// <summary>
        /// 获取hash
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public byte[] ComputeHash(byte[] data, int offset, int length)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (length < 0 || length > data.Length)
            {
                throw new ArgumentException();
            }

            // This ensures offset + length stays within data without computing the sum, which
            // could overflow int. Example: with length 10 and a 12-byte array, only offsets 0 to 2
            // pass.
            if (data.Length - length < offset)
            {
                throw new ArgumentException();
            }

            Hash(data, offset, length);

            return Value;
        }

        /// <summary>
        /// 获取hash
        /// </summary>
        /// <returns></returns>
        public Guid GetGuid()
        {
            return new Guid(Value);
        }

        private void Hash(byte[] key, int index, int length)
        {
            // Each block is 16 bytes, read as two 64-bit words. Example: a length of 37 gives 2
            // blocks covering 32 bytes and a 5-byte tail.
            var blocks = length / 16;
            _h1 = _seed;
            _h2 = _seed;

            for (var i = 0; i < blocks; i++)
            {
                // GetUInt64 reads through BitConverter, so the word value follows machine
                // endianness.
                var hk1  = MurmurHashExtensions.GetUInt64(key, index + 8 * (2 * i));
                var hk11 = MurmurHashExtensions.GetUInt64(key, index + 8 * (2 * i + 1));

                hk1 *= C1;
                hk1 =  MurmurHashExtensions.RotateLeft(hk1, 31);
                hk1 *= C2;
                _h1 ^= hk1;

                _h1 = MurmurHashExtensions.RotateLeft(_h1, 27);
                _h1 += _h2;
                _h1 = _h1 * 5 + 0x52dce729;

                hk11 *= C2;
                hk11 =  MurmurHashExtensions.RotateLeft(hk11, 33);
                hk11 *= C1;
                _h2  ^= hk11;

                _h2 = MurmurHashExtensions.RotateLeft(_h2, 31);
                _h2 += _h1;
                _h2 = _h2 * 5 + 0x38495ab5;
            }

            // blocks << 4 equals blocks * 16, which is the index where the tail starts.
            var tailIndex = index + (blocks << 4);

            ulong k1 = 0;
            ulong k2 = 0;

            var remainder = length & 15;

            // Tail bytes 8 to 14 feed k2 and bytes 0 to 7 feed k1, each assembled little-endian.
            // With a remainder of 5, only k1 is used, built from tail bytes 0 to 4.
            if (remainder > 8)
            {
                for (var i = remainder - 1; i >= 8; i--)
                {
                    k2 ^= (ulong) key[tailIndex + i] << ((i - 8) * 8);
                }

                k2  *= C2;
                k2  =  MurmurHashExtensions.RotateLeft(k2, 33);
                k2  *= C1;
                _h2 ^= k2;
            }

            if (remainder > 0)
            {
                for (var i = Math.Min(remainder, 8) - 1; i >= 0; i--)
                {
                    k1 ^= (ulong) key[tailIndex + i] << (i * 8);
                }

                k1  *= C1;
                k1  =  MurmurHashExtensions.RotateLeft(k1, 31);
                k1  *= C2;
                _h1 ^= k1;
            }

            // Mixing in the length makes inputs that differ only by trailing zero bytes in the
            // tail hash differently.
            _h1 ^= (ulong) length;
            _h2 ^= (ulong) length;

            _h1 += _h2;
            _h2 += _h1;

            _h1 = Mix(_h1);
            _h2 = Mix(_h2);

            _h1 += _h2;
            _h2 += _h1;
        }

        /// <summary>
        /// This is the 64-bit finalizer: alternating xor-shifts and multiplications by odd
        /// constants spread every input bit across the whole output.
        /// </summary>
        private static ulong Mix(ulong k)
        {
            k ^= k >> 33;
            k *= 18397679294719823053L;
            k ^= k >> 33;
            k *= 14181476777654086739L;
            k ^= k >> 33;
            return k;
        }
    }
}
