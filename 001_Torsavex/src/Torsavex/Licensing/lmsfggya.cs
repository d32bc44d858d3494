/*
 * Turns a byte array into characters by splitting each byte into two values, one masked and
 * shifted and one masked only, and using each value as an index into the digits table. The
 * one-argument overload forwards the whole array, with data.Length as end and a start value from
 * lmsfghna.obehuwyw.
 */
namespace Torsavex.Licensing
{
    internal sealed class lmsfggya
    {
        /// <summary>
        /// Every masked value Encode computes is used as an index here, so the table needs an entry
        /// for each value those masks can yield.
        /// </summary>
        private static readonly char[] digits;

        private lmsfggya()
        {
        }

        internal static string Encode(byte[] data)
        {
            return Encode(data, (uint)lmsfghna.obehuwyw(0), (uint)data.Length);
        }

        /// <summary>
        /// Returns null when data is null; start and end must lie within data, or the indexer
        /// throws IndexOutOfRangeException.
        /// </summary>
        internal static string Encode(byte[] data, uint start, uint end)
        {
            string text = null;

            if (data != null)
            {
                char[] chars = new char[(int)(end - start) * lmsfghna.obehuwyw(4)];
                uint index = start;
                uint position = (uint)lmsfghna.obehuwyw(0);

                while (index < end)
                {
                    // Each input byte writes exactly two characters, the masked-and-shifted one
                    // first and the masked one second, and advances position twice.
                    uint digit = (uint)((data[(int)index] & lmsfghna.obehuwyw(34)) >> lmsfghna.obehuwyw(14));
                    chars[(int)position] = digits[(int)digit];
                    position += (uint)lmsfghna.obehuwyw(1);

                    digit = (uint)(data[(int)index] & lmsfghna.obehuwyw(35));
                    chars[(int)position] = digits[(int)digit];
                    position += (uint)lmsfghna.obehuwyw(1);

                    index += (uint)lmsfghna.obehuwyw(1);
                }

                text = new string(chars);
            }

            return text;
        }
    }
}
