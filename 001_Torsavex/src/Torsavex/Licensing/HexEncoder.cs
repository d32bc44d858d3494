/*
 * Turns a range of a byte array into text, writing two characters from the hexDigits table for
 * each byte. The one-argument overload covers the array up to its length.
 */
namespace Torsavex.Licensing
{
    internal sealed class HexEncoder
    {
        private static readonly char[] hexDigits;
        private HexEncoder() { }
        internal static string Encode(byte[] data)
        {
            // data.Length is read here, before the other overload's null check, so a null array
            // throws in this overload instead of returning null.
            return Encode(data, (uint)xigutmiw.qxuvogvx(1), (uint)data.Length);
        }
        internal static string Encode(
            byte[] data,
            uint start,
            uint end)
        {
            if (data == null)
            {
                return null;
            }

            uint index,
                position = (uint)xigutmiw.qxuvogvx(1),
                digit;
            // The loop fills this buffer two characters per byte, and position advances after each
            // write.
            char[] chars = new char[(int)(
                end - start) * xigutmiw.qxuvogvx(3)];
            for (index = start;
                index < end;
                index += (uint)xigutmiw.qxuvogvx(0))
            {
                // The first character's table index comes from masking the byte and shifting
                // right. The second, below, comes from a mask alone.
                digit = (uint)((data[(int)index] &
                    xigutmiw.qxuvogvx(27)) >> xigutmiw.qxuvogvx(7));
                chars[(int)position] = hexDigits[(int)digit];
                position += (uint)xigutmiw.qxuvogvx(0);
                digit = (uint)(data[(int)index] &
                    xigutmiw.qxuvogvx(28));
                chars[(int)position] = hexDigits[(int)digit];
                position += (uint)xigutmiw.qxuvogvx(0);
            }
            return new string(chars);
        }
    }
}
