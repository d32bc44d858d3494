/*
 * A helper class that cannot be instantiated and that renders bytes as upper-case hexadecimal
 * text, two characters per byte with the high nibble first.
 */
using System.Security.Cryptography;
namespace Torsavex.Licensing
{
    internal sealed class Constants
    {
        private Constants(){}
        internal static string ByteArrayToHexString(byte[] bytes)
        {
            return ByteArrayToHexString(bytes, 0, (uint)bytes.Length);
        }
        internal static string ByteArrayToHexString(byte[] bytes, uint offset, uint length)
        {
            string result = null;
            if(bytes != null)
            {
                // The loop runs from offset up to length, so length acts as an end position, and
                // it fills (length - offset) * 2 characters. For example, bytes {0x1F, 0xA0} with
                // 0 and 2 give "1FA0", and null bytes give null.
                uint byteVal, pos = offset, resultPos = 0;
                char[] symbols = new char[(length - offset) * 2];
                while(pos < length)
                {
                    byteVal = (uint)((bytes[pos] & 0xf0) >> 4);
                    symbols[resultPos++] = hexArray[byteVal];
                    byteVal = (uint)(bytes[pos] & 0x0f);
                    symbols[resultPos++] = hexArray[byteVal];
                    ++pos;
                }
                result = new string(symbols);
            }
            return result;
        }

        private static readonly char[] hexArray = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
    }
}
