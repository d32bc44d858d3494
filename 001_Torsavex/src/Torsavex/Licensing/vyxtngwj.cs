/*
 * Converts between byte arrays and strings in two ways: a direct mapping of each byte to the char
 * with the same code, and ASCII encoding.
 */
using System;

namespace Torsavex.Licensing
{
    internal abstract class vyxtngwj
    {
        public static string arhctdbj(byte[] aByte)
        {
            char[] cs = new char[aByte.Length];
            for (int i = 0; i < cs.Length; ++i)
            {
                // Every byte 0 to 255 maps to the char with that code, so the result always has
                // the same length as the input.
                cs[i] = Convert.ToChar(aByte[i]);
            }
            return new string(cs);
        }

        public static byte[] arhctdbk(string aString)
        {
            byte[] bs = new byte[aString.Length];
            for (int i = 0; i < bs.Length; ++i)
            {
                // Throws OverflowException for any char above 255, so only strings in that range
                // convert.
                bs[i] = Convert.ToByte(aString[i]);
            }
            return bs;
        }

        public static string arhctdbl(byte[] aBytes)
        {
            // Encoding.ASCII turns bytes above 127 into '?' when decoding, and chars above 127
            // into '?' bytes when encoding, so those values do not survive a round trip.
            return System.Text.Encoding.ASCII.GetString(aBytes, 0, aBytes.Length);
        }

        public static byte[] arhctdbm(string aString)
        {
            return System.Text.Encoding.ASCII.GetBytes(aString);
        }

    }
}
