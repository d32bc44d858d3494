/*
 * Converts between unsigned integers and text written in a caller-supplied alphabet, where a
 * character's position in the alphabet is its digit value and the alphabet's length is the radix.
 * Parsing reads the most significant digit first, and TryParseInt reuses the ulong parser.
 */
using System;

static class NumericStringHelper
{
    public static string ComposeIntText(int value, string alphabet)
    {
        return (string)Dispatcher2.Invoke("\uE23A", new object[] { value, alphabet });
    }
    public static string ComposeULongText(ulong value, string alphabet)
    {
        return (string)Dispatcher2.Invoke("\uE23B", new object[] { value, alphabet });
    }
    public static bool TryParseInt(string text, string alphabet, out int value)
    {
        // The out value is reset to 0 so that a failed parse leaves 0 behind.
        value = 0;
        ulong parsed;
        if (!TryParseULong(text, alphabet, out parsed))
        {
            return false;
        }
        value = (int)parsed;
        return true;
    }
    /// <summary>
    /// Digits are accumulated left to right: with alphabet "0123456789ABCDEF", "1F" gives 0*16+1 =
    /// 1, then 1*16+15 = 31. Empty text returns true with 0.
    /// </summary>
    public static bool TryParseULong(string text, string alphabet, out ulong value)
    {
        // A one-character alphabet gives radix 1, so every accepted text parses to 0.
        ulong radix = (ulong)alphabet.Length;
        value = 0;
        for (int i = 0; i < text.Length; i++)
        {
            // A character repeated in the alphabet takes the index of its first occurrence.
            int digit = alphabet.IndexOf(text[i]);
            if (digit < 0)
            {
                // On failure, value keeps the partial result built so far, so callers must check
                // the return value.
                return false;
            }
            try
            {
                // Checked arithmetic turns ulong overflow into an exception, which is caught below
                // and reported as false.
                value = checked(value * radix);
                value = checked(value + (uint)digit);
            }
            catch (OverflowException)
            {
                return false;
            }
        }
        return true;
    }
}
