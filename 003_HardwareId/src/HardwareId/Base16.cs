/*
 * Converts between byte arrays and hexadecimal text, two characters per byte with the high nibble
 * first. Decode reads the string in pairs through Base16BA. Encode splits each byte into nibbles
 * through Base16BS and always writes uppercase. FromBase16String wraps Decode so that bad input
 * returns false instead of throwing.
 */
using System;

namespace HardwareId;

internal sealed class Base16 : BaseEncoding
{
    /// <summary>
    /// Any exception from Decode returns false with data still null, whether the string is null or
    /// holds a character outside 0-9, A-F and a-f.
    /// </summary>
    public static bool FromBase16String(string base16String, out byte[]? data)
    {
        var result = false;
        data = null;

        try
        {
            var decode = new Base16();
            data = decode.Decode(base16String);
            result = true;
        }
        catch (Exception)
        {
            return false;
        }

        return result;
    }

    public byte[] Decode(string baData)
    {
        if (baData == null)
            throw new ArgumentNullException(nameof(baData));

        // The size (length + 1) / 2 already counts the '0' that pads odd-length input on the left,
        // so "ABC" becomes "0ABC" and decodes to {0x0A, 0xBC}.
        var baResult = new byte[(baData.Length + 1) / 2];

        if (baData.Length % 2 != 0)
            baData = baData.PadLeft(baResult.Length * 2, '0');

        int n1;
        for (n1 = 0; n1 < baData.Length; n1 += 2)
        {
            var index = Base16BA(baData[n1]);
            var n3 = Base16BA(baData[n1 + 1]);
            baResult[n1 / 2] = (byte)((index << 4) | n3);
        }

        return baResult;
    }

    public string Encode(byte[] baData)
    {
        if (baData == null)
            throw new ArgumentNullException(nameof(baData));

        var stringBuilder = new System.Text.StringBuilder(baData.Length * 2);

        for (var index = 0; index < baData.Length; ++index)
        {
            var num = baData[index];
            stringBuilder.Append(Base16BS((byte)(num >> 4)));
            stringBuilder.Append(Base16BS((byte)(num & 15)));
        }

        return stringBuilder.ToString();
    }

    public bool IsValidCharacter(char c)
        => IsValidBase16Character(c);

    /// <summary>
    /// Maps a hex digit to 0-15 by character code: 'A' - 55 = 10, '0' - 48 = 0 and 'a' - 87 = 10.
    /// Any other character throws.
    /// </summary>
    private static int Base16BA(char paramChar)
    {
        var num1 = paramChar;
        if (num1 >= 'A' && num1 <= 'F')
        {
            return num1 - 55;
        }

        if (num1 >= '0' && num1 <= '9')
        {
            return num1 - 48;
        }

        if (num1 >= 'a' && num1 <= 'f')
        {
            return num1 - 87;
        }

        throw new ArgumentException("");
    }

    private static char Base16BS(byte paramByte)
    {
        if (paramByte >= 10)
        {
            return (char)(paramByte + 55);
        }

        return (char)(paramByte + 48);
    }

    private static bool IsValidBase16Character(char argument)
    {
        // The bounds are exclusive, so the three ranges are A-F, 0-9 and a-f.
        return argument < 'G' && argument > '@'
               || argument < ':' && argument > '/'
               || argument < 'g' && argument > '`';
    }
}
