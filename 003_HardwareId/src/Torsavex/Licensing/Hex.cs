/*
 * Turns bytes into uppercase hexadecimal text, two characters per byte, with the high nibble
 * first.
 */
namespace Torsavex.Licensing
{
    internal static class Hex
    {
        private static readonly char[] HexCharTable = new char[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};
        public static string ToHexString(byte[] bytes)
        {
            return ToHexString(bytes, 0, (uint)bytes.Length);
        }
        public static string ToHexString(byte[] bytes, uint index, uint length)
        {
            string text = null;
            // In this overload a null array yields null rather than an exception.
            if (bytes != null)
            {
                // length is the exclusive end offset, not a count: index 1 with length 3 converts
                // bytes 1 and 2 into four characters.
                char[] output = new char[(length - index) * 2];
                uint bitOffset = 0u;
                for (uint octetOffset = index; octetOffset < length; octetOffset ++)
                {
                    // Byte 0x3F gives 3 from its high nibble and F from its low one, so {0x3F,
                    // 0xA0} becomes "3FA0".
                    uint bits = (uint)((bytes[octetOffset] & 0xF0) >> 4);
                    output[bitOffset ++] = HexCharTable[bits];
                    bits = (uint)(bytes[octetOffset] & 0x0F);
                    output[bitOffset ++] = HexCharTable[bits];
                }
                text = new string(output);
            }
            return text;
        }
    }
}
