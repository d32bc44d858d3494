/*
 * Converts numbers to and from strings in a positional system whose digits are the characters of a
 * caller-supplied alphabet, with the radix equal to the alphabet length. The int overloads
 * delegate to the ulong versions.
 */
using System;
using System.Text;

namespace Torsavex.Licensing
{
    internal static class kubsflqb
    {
        public static string wqbxoenu(int value, string alphabet)
        {
            // The int is cast to ulong without a range check, so -1 is encoded as ulong.MaxValue.
            return wqbxoenv((ulong)value, alphabet);
        }

        public static string wqbxoenv(ulong value, string alphabet)
        {
            var radix = (ulong)alphabet.Length;
            var stringBuilder = new StringBuilder();
            // The do-while loop emits at least one digit, so zero encodes as alphabet[0]. For
            // example, 5 with alphabet "01" gives remainders 1, 0, 1, each inserted at the front,
            // producing "101".
            do
            {
                var digit = value % radix;
                stringBuilder.Insert(0, alphabet[(int)digit].ToString());
                value = (value - digit) / radix;
            } while (value > 0);

            return stringBuilder.ToString();
        }

        public static bool wqbxoenw(string text, string alphabet, out int result)
        {
            result = 0;
            if (wqbxoenx(text, alphabet, out var value))
            {
                result = (int)value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parsing multiplies by the radix and adds each digit. With alphabet "01", "101" goes
        /// 0→1→2→5. Empty text succeeds with 0, while an unknown character or an overflow returns
        /// false.
        /// </summary>
        public static bool wqbxoenx(string text, string alphabet, out ulong result)
        {
            var index = 0;
            result = 0uL;
            var radix = (ulong)alphabet.Length;
            int digit;
            try
            {
                while (index < text.Length)
                {
                    digit = alphabet.IndexOf(text[index]);
                    if (digit < 0)
                    {
                        return false;
                    }

                    result = checked(result * radix);
                    result = checked(result + (ulong)digit);
                    index++;
                }

                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
    }
}
