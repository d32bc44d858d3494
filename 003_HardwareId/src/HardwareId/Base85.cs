/*
 * Converts between bytes and Ascii85-style text. Each 4-byte group is read as a big-endian 32-bit
 * number and written as five base-85 digits offset from '!', and a full group of zero bytes is
 * shortened to 'z'. A trailing group of n bytes becomes n + 1 characters. Decode reverses this by
 * padding the short group with the highest digit and keeping only n bytes.
 */
using System;

namespace HardwareId;

internal sealed class Base85 : BaseEncoding
{
    public static bool IsValidBase85String(string value)
    {
        if (value == null)
            throw new ArgumentNullException(nameof(value));

        for (int i = 0; i < value.Length; i++)
            if (!IsValidBase85Character(value[i]))
                return false;

        return true;
    }

    public string Encode(byte[] baData)
    {
        if (baData == null)
            throw new ArgumentNullException(nameof(baData));

        var ret = new System.Text.StringBuilder(baData.Length * 5 / 4);

        var n1 = 0;
        uint block = 0;
        foreach (var d in baData)
        {
            // The first byte of a group lands in bits 24-31, so four bytes form one big-endian
            // value.
            block |= (uint)d << (24 - (n1 * 8));
            n1++;
            if (n1 == 4)
            {
                if (block == 0)
                    ret.Append('z');
                else
                    Mask35(ret, block, 0);

                n1 = 0;
                block = 0;
            }
        }

        // The missing bytes stay zero. For example, one leftover byte drops three of the five
        // digits and leaves two characters, and the 'z' shortcut does not apply here.
        if (n1 > 0)
            Mask35(ret, block, 4 - n1);

        return ret.ToString();
    }

    public byte[] Decode(string value)
    {
        if (value == null)
            throw new ArgumentNullException(nameof(value));

        using var ms = new System.IO.MemoryStream(value.Length * 4 / 5);

        var n1 = 0;
        uint block = 0;

        foreach (var c in value)
        {
            // 'z' counts only at the start of a group, where block is still 0, so it writes four
            // zero bytes.
            if (c == 'z' && n1 == 0)
            {
                Mask53(ms, block, 0);
                continue;
            }

            if (c < '!' || c > 'u')
                throw new FormatException();

            try
            {
                // ByteBlocks holds 85^4 down to 85^0, so each digit adds its place value. A group
                // above 2^32 - 1 overflows and is reported as a FormatException.
                block = checked(block + (uint)(ByteBlocks[n1] * (long)(c - 33)));
            }
            catch (OverflowException exception)
            {
                throw new FormatException("", exception);
            }

            n1++;
            if (n1 == 5)
            {
                Mask53(ms, block, 0);
                n1 = 0;
                block = 0;
            }
        }

        // A single character carries fewer than eight bits, so it cannot stand for a byte.
        if (n1 == 1)
            throw new FormatException();

        if (n1 > 1)
        {
            // Padding with digit 84 ('u') rounds the value up, so dropping the low bytes restores
            // the encoded ones.
            for (var n2 = n1; n2 < 5; n2++)
                try
                {
                    block = checked(block + 84 * ByteBlocks[n2]);
                }
                catch (OverflowException exception)
                {
                    throw new FormatException("", exception);
                }

            Mask53(ms, block, 5 - n1);
        }

        return ms.ToArray();
    }

    public bool IsValidCharacter(char c)
        => IsValidBase85Character(c);

    private static readonly uint[] ByteBlocks = { 52200625, 614125, 7225, 85, 1 };

    private static bool IsValidBase85Character(char argument)
    {
        return argument >= '!' && argument <= 'u' || argument == 'z';
    }

    private static void Mask35(System.Text.StringBuilder builder, uint argument, int padding)
    {
        var transfer = new char[5];

        for (var index = 4; index >= 0; index--)
        {
            transfer[index] = (char)(argument % 85 + 33);
            argument /= 85;
        }

        if (padding != 0)
            Array.Resize(ref transfer, 5 - padding);

        builder.Append(transfer);
    }

    /// <summary>
    /// n1 is the number of trailing bytes to skip: 0 writes all four, and 3 writes only the top
    /// byte.
    /// </summary>
    private static void Mask53(System.IO.Stream subject, uint argument, int n1)
    {
        subject.WriteByte((byte)(argument >> 24));
        if (n1 == 3)
            return;

        subject.WriteByte((byte)((argument >> 16) & 255));
        if (n1 == 2)
            return;

        subject.WriteByte((byte)((argument >> 8) & 255));
        if (n1 == 1)
            return;

        subject.WriteByte((byte)(argument & 255));
    }
}
