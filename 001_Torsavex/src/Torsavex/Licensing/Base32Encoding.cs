using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// The library's Base32: the alphabet A-Z, 2-7, with the bits of each byte packed from the lowest.
    /// </summary>
    internal sealed class Base32Encoding
    {
        public byte[] Decode(String input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            byte[] array = new byte[input.Length * 5 / 8];

            if (input.Length < 3)
            {
                if (input.Length == 2)
                {
                    array[0] = (byte)(CharToValue(input[0]) | CharToValue(input[1]) << 5);
                }
                else if (input.Length == 1)
                {
                    array[0] = (byte)CharToValue(input[0]);
                }

                return array;
            }

            int buffer = CharToValue(input[0]) | CharToValue(input[1]) << 5;
            int bitCount = 10;
            int index = 2;
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = (byte)buffer;
                buffer >>= 8;
                bitCount -= 8;
                for (; bitCount < 8 && index < input.Length; bitCount += 5)
                {
                    buffer |= CharToValue(input[index++]) << bitCount;
                }
            }

            return array;
        }

        private static int CharToValue(char input)
        {
            int num = input;
            if (num >= 65 && num <= 90)
            {
                return num - 65;
            }

            if (num >= 50 && num <= 55)
            {
                return num - 24;
            }

            if (num >= 97 && num <= 122)
            {
                return num - 97;
            }

            throw new ArgumentException("The text is not Base32.", "input");
        }
    }
}
