/*
 * Converts between bytes and base-32 text over the alphabet A-Z followed by 2-7, and accepts
 * lowercase on input. Bits are packed least significant first: the first character holds the low
 * five bits of the first byte, and Encode and Decode mirror each other. So 0xFF encodes as "7H",
 * and "7H" decodes back to 0xFF. No padding characters are written or read.
 */
using System;

namespace HardwareId;

internal sealed class Base32Z : BaseEncoding
{
    public static bool IsValidBase32String(string str)
    {
        if (str == null)
            throw new ArgumentNullException(nameof(str));

        for (var cs = 0; cs < str.Length; cs++)
            if (!IsValidBase32Character(str[cs]))
                return false;

        return true;
    }

    public string Encode(byte[] bytes)
    {
        if (bytes == null)
            throw new ArgumentNullException(nameof(bytes));

        var data = new System.Text.StringBuilder();

        // n1 is the bit position in the current byte where the next 5-bit group ends. Past 8, the
        // group crosses into the next byte, and only the top bits of the current byte remain.
        var n1 = 5;
        var n2 = 0;

        while (n2 < bytes.Length)
        {
            byte temp;

            if (n1 > 8)
            {
                temp = (byte)(bytes[n2++] >> (n1 - 5));
                // On the last byte there is no next byte, so the final group keeps only the
                // leftover high bits.
                if (n2 != bytes.Length)
                    temp = (byte)(((byte)(bytes[n2] << (16 - n1)) >> 3) | temp);

                n1 -= 3;
            }
            else if (n1 == 8)
            {
                temp = (byte)(bytes[n2++] >> 3);
                n1 = 5;
            }
            else
            {
                temp = (byte)((byte)(bytes[n2] << (8 - n1)) >> 3);
                n1 += 5;
            }

            data.Append(GetBase32Char(temp));
        }

        return data.ToString();
    }

    public byte[] Decode(string str)
    {
        if (str == null)
            throw new ArgumentNullException(nameof(str));

        // Only whole bytes are produced, and trailing bits of the last character that do not fill
        // a byte are dropped.
        var buffer = new byte[str.Length * 5 / 8];

        switch (str.Length)
        {
            case >= 3:
                {
                    var num2 = GetBase32Value(str[0]) | (GetBase32Value(str[1]) << 5);
                    // num2 gathers bits with the oldest at the low end, num3 counts how many it
                    // holds, and num4 is the next character to read. Each pass takes one byte off
                    // the bottom and refills num2 to at least eight bits.
                    var num3 = 10;
                    var num4 = 2;

                    for (var index = 0; index < buffer.Length; index++)
                    {
                        buffer[index] = (byte)num2;
                        num2 >>= 8;
                        num3 -= 8;

                        for (; num3 < 8 && num4 < str.Length; num3 += 5)
                            num2 |= GetBase32Value(str[num4++]) << num3;
                    }

                    break;
                }

            case 2:
                buffer[0] = (byte)(GetBase32Value(str[0]) | (GetBase32Value(str[1]) << 5));
                break;
            case 1:
                buffer[0] = (byte)GetBase32Value(str[0]);
                break;
        }

        return buffer;
    }

    public bool IsValidCharacter(char c)
        => IsValidBase32Character(c);

    private static int GetBase32Value(char i)
    {
        var chNum = i;
        if (chNum >= 'A' && chNum <= 'Z')
        {
            return i - 65;
        }

        if (chNum >= '2' && chNum <= '7')
        {
            // '2' - 24 = 26, so the digits 2-7 map to values 26-31.
            return i - 24;
        }

        if (chNum >= 'a' && chNum <= 'z')
        {
            return i - 97;
        }

        throw new ArgumentException("");
    }

    private static char GetBase32Char(byte i)
    {
        if (i < 26)
        {
            return (char)(i + 65);
        }

        if (i < 32)
        {
            return (char)(i + 24);
        }

        throw new ArgumentException("");
    }

    private static bool IsValidBase32Character(char argument)
    {
        // Outside A-Z, only 2-7 and a-z are accepted.
        if (argument >= '[' || argument <= '@')
            return argument < '8' && argument > '1' || argument < '{' && argument > '`';

        return true;
    }
}
