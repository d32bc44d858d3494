/*
 * Static helpers for byte arrays: an equality test that accepts nulls, a content hash and a
 * null-tolerant copy. Equal arrays under hfmnmsgm get equal hashes from hfmnmsgo, since both
 * depend only on length and contents.
 */
namespace Torsavex.Licensing
{
    internal sealed class vyxtngwg
    {
        private vyxtngwg() { }

        public static bool hfmnmsgm(byte[] aFirst, byte[] aSecond)
        {
            // The same reference, including two nulls, is equal without comparing contents.
            if (aFirst == aSecond)
                return true;
            if (aFirst == null || aSecond == null)
                return false;
            return HaveSameContents(aFirst, aSecond);
        }

        private static bool HaveSameContents(byte[] aFirst, byte[] aSecond)
        {
            int i = aFirst.Length;
            if (i != aSecond.Length)
                return false;

            // Compares from the last index down and stops at the first difference; two empty
            // arrays are equal.
            while (i-- != 0)
            {
                if (aFirst[i] != aSecond[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A null array hashes to 0 and an empty one to 1. The seed is length + 1 and each byte,
        /// last to first, is mixed in by multiplying by 257 and XORing. Example {1, 2}: 3, then 3 *
        /// 257 ^ 2 = 769, then 769 * 257 ^ 1 = 197632. In the default unchecked context the
        /// multiplication wraps on overflow.
        /// </summary>
        public static int hfmnmsgo(byte[] aData)
        {
            if (aData == null)
            {
                return 0;
            }
            else
            {
                int i = aData.Length;
                int result = i + 1;
                while (--i >= 0)
                {
                    result *= 257;
                    result ^= aData[i];
                }
                return result;
            }
        }

        public static byte[] hfmnmsgp(byte[] data)
        {
            // Clone of a byte array copies every element, so changes to the result never affect
            // data.
            return data == null ? null : (byte[])data.Clone();
        }
    }
}
