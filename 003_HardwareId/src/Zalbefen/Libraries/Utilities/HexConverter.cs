/*
 * Converts bytes to uppercase hexadecimal text, two characters per byte, by indexing a fixed
 * 16-character alphabet with each nibble.
 */
namespace Zalbefen.Libraries.Utilities
{
    internal sealed class HexConverter
    {
        /// <summary>
        /// A private constructor, since the class only offers static methods.
        /// </summary>
        private HexConverter() { }
        private static readonly char[] AlphabetUpperInvariant = new char[16]
        {
            '0',
            '1',
            '2',
            '3',
            '4',
            '5',
            '6',
            '7',
            '8',
            '9',
            'A',
            'B',
            'C',
            'D',
            'E',
            'F'
        };

        internal static string ToHexString(byte[] bytes)
        {
            return HexConverter.ToHexString(bytes, 0U, (uint)bytes.Length);
        }

        /// <summary>
        /// Converts bytes from startOffset up to but not including endOffset, and a null array
        /// gives null. For example, byte 0x3C gives (0x3C &amp; 240) &gt;&gt; 4 = 3, then 0x3C
        /// &amp; 15 = 12, producing "3C".
        /// </summary>
        internal static string ToHexString(byte[] bytes, uint startOffset, uint endOffset)
        {
            string text = null;
            if (bytes != null)
            {
                // The output holds exactly two characters for each byte in the range.
                char[] chArray = new char[(int)(endOffset - startOffset) * 2];
                int index2 = 0;
                for (uint index1 = startOffset; index1 < endOffset; ++index1)
                {
                    uint index3 = (uint)((bytes[index1] & 240) >> 4);
                    chArray[index2++] = HexConverter.AlphabetUpperInvariant[index3];
                    uint index4 = bytes[index1] & 15U;
                    chArray[index2++] = HexConverter.AlphabetUpperInvariant[index4];
                }
                text = new string(chArray);
            }
            return text;
        }
    }
}
