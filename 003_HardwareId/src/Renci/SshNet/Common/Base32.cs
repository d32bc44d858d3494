/*
 * Converts bytes to and from a 32-character text form: 'A' to 'Z' stand for 0 to 25 and '2' to '7'
 * for 26 to 31, and Decode also accepts lowercase letters. Encode takes each byte's bits from the
 * low end first, in 5-bit groups, and writes one character per group with no padding. Decode
 * reverses this by collecting 5-bit values in an int buffer and taking bytes from its low end.
 * ToValue throws ArgumentException for any other character, so IsValid can screen a string before
 * Decode.
 */
using System;
using System.Text;

namespace Renci.SshNet.Common
{
    /// <summary>
    /// Base32 Implementation
    /// </summary>
    internal sealed class Base32 : ISystemCodeSpace
    {
        public static bool IsValid(string code)
        {
            if (code == null)
                throw new ArgumentNullException(nameof(code));

            for (var i = 0; i < code.Length; i++)
            {
                if (!IsValidChar(code[i]))
                    return false;
            }

            return true;
        }

        public string Encode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            var builder = new StringBuilder();
            // highBit minus 5 is the bit in data[index] where the next group starts, and above 8
            // the group runs into the next byte; five bytes cycle it 5, 10, 7, 12, 9, 6, 11, 8 and
            // back to 5, giving eight characters.
            int highBit = 5;
            int index = 0;
            byte value;

            while (index < data.Length)
            {
                if (highBit > 8)
                {
                    value = (byte)(data[index++] >> (highBit - 5));
                    // The last byte has no next byte, so only its remaining bits are sent; {0xFF}
                    // gives '7' (low bits, 31) then 'H' (top bits, 7).
                    if (index != data.Length)
                        value = (byte)(((byte)(data[index] << (16 - highBit)) >> 3) | value);
                    highBit -= 3;
                }
                else if (highBit == 8)
                {
                    value = (byte)(data[index++] >> 3);
                    highBit = 5;
                }
                else
                {
                    value = (byte)((byte)(data[index] << (8 - highBit)) >> 3);
                    highBit += 5;
                }

                builder.Append(ToChar(value));
            }

            return builder.ToString();
        }

        public byte[] Decode(string code)
        {
            if (code == null)
                throw new ArgumentNullException(nameof(code));

            // The byte count is rounded down, so trailing bits that do not fill a byte are
            // dropped; "7H" gives 1 byte, 31 | 7 << 5 = 255.
            var bytes = new byte[code.Length * 5 / 8];

            // A single character gives one byte holding its value, even though the formula above
            // gives zero bytes.
            if (code.Length < 3)
            {
                if (code.Length == 2)
                    bytes[0] = (byte)(ToValue(code[0]) | ToValue(code[1]) << 5);
                else if (code.Length == 1)
                    return new byte[] { (byte)ToValue(code[0]) };
                return bytes;
            }

            int buffer = ToValue(code[0]) | ToValue(code[1]) << 5;
            int bitsInBuffer = 10;
            int charIndex = 2;

            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)buffer;
                buffer >>= 8;
                bitsInBuffer -= 8;
                // Refills until 8 bits are buffered or the input ends, so the last byte may hold
                // fewer real bits.
                for (; bitsInBuffer < 8 && charIndex < code.Length; bitsInBuffer += 5)
                    buffer |= ToValue(code[charIndex++]) << bitsInBuffer;
            }

            return bytes;
        }

        /// <summary>
        /// Determines whether the specified character is valid according to the code space.
        /// </summary>
        /// <param name="character">The specified character to validate.</param>
        /// <returns>
        ///	<c>true</c> if the specified character is valid according to the code space; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValid(char character)
        {
            return IsValidChar(character);
        }

        private static int ToValue(char character)
        {
            int value = character;
            if (value > 64 && value < 91)
                return value - 65;
            if (value < 56 && value > 49)
                return value - 24;
            if (value < 123 && value > 96)
                return value - 97;
            throw new ArgumentException("Cannot decode a character that is not in the character set");
        }

        private static char ToChar(byte value)
        {
            if (value < 26)
                return (char)(value + 65);
            if (value < 32)
                return (char)(value + 24);
            throw new ArgumentException("Value is out of the range of the character set");
        }

        private static bool IsValidChar(char character)
        {
            if (character < '[' && character > '@')
                return true;
            if (character < '8' && character > '1')
                return true;
            if (character < '{' && character > '`')
                return true;
            return false;
        }
    }
}
