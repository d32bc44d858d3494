/*
 * Writes an integer as a positional numeral whose digits are the characters of a given set, with
 * the set's length as the radix. It also parses such numerals back, and each Decode returns false
 * rather than throwing when a character is not in the set or the value overflows ulong.
 */
using System;

namespace HardwareId;

internal static class Base32Constants
{
    public static string? Encode(int input, string charSet)
        => Encode((ulong)input, charSet);

    public static string? Encode(ulong input, string charSet)
    {
        var num = (ulong)charSet.Length;
        var builder = new System.Text.StringBuilder();

        // The do-while writes at least one digit, so zero becomes charSet[0]. Each digit is
        // inserted in front, so the most significant comes first: 5 with "01" gives "101".
        do
        {
            var ch = charSet[(int)(input % num)];
            builder.Insert(0, ch.ToString());
            input = (input - (input % num)) / num;
        } while (input > 0UL);

        return builder.ToString();
    }

    public static bool Decode(string str, string charset, out int result)
    {
        result = 0;

        if (!Decode(str, charset, out ulong result2))
            return false;

        result = (int)result2;
        return true;
    }

    public static bool Decode(string str, string charset, out ulong result)
    {
        result = 0ul;

        var charcount = (ulong)charset.Length;
        var index1 = 0;

        while (index1 < str.Length)
        {
            // IndexOf takes the first match, so a set with repeated characters decodes them as the
            // lower digit. An empty string returns true with 0.
            var num = charset.IndexOf(str[index1]);
            if (num < 0)
                return false;

            try
            {
                result = checked(result * charcount);
                result = checked(result + (uint)num);
            }
            catch (OverflowException)
            {
                return false;
            }

            ++index1;
        }

        return true;
    }
}
