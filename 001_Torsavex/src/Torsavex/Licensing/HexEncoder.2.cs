/*
 * Turns a range of bytes into text with two upper-case hex digits per byte, high nibble first. The
 * private constructor leaves only the static methods usable.
 */
namespace Torsavex.Licensing
{
    /**
     * Converts bytes to upper-case hexadecimal text.
     */
    internal sealed class HexEncoder
    {
        private static readonly char[] HexDigits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

        private HexEncoder()
        {
        }

        internal static string ToHex(byte[] data)
        {
            // The data.Length read here throws on null before the other overload's null check can
            // return null.
            return ToHex(data, 0u, (uint)data.Length);
        }

        internal static string ToHex(byte[] data, uint start, uint end)
        {
            if (data == null)
            {
                return null;
            }

            char[] chars = new char[(int)(end - start) * 2];
            uint position = 0u;
            for (uint index = start; index < end; index++)
            {
                // For the byte 0x3C, the high nibble 3 gives '3' and the low nibble 12 gives 'C'.
                chars[position++] = HexDigits[(data[index] & 0xF0) >> 4];
                chars[position++] = HexDigits[data[index] & 0x0F];
            }
            return new string(chars);
        }
    }
}
