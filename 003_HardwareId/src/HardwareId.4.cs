/*
 * Converts between bytes and text in three encodings (Ascii85, Base32 and Base16) and converts
 * integers to and from digit strings over any alphabet. Each encoding class pairs an Encode and a
 * Decode method with character validators, and leans on private static helpers that map single
 * values to characters and back. None of them keeps state between calls; the only shared data is
 * the read-only table of powers of 85. Null input throws ArgumentNullException, and malformed text
 * fails during decoding with an exception.
 */
using System;
using System.Text;

/// <summary>
/// Packs each 4 bytes into a big-endian uint and writes it as five base-85 digits, each offset by
/// 33 into '!'..'u'; a trailing group of 1-3 bytes is written as one more character than it has
/// bytes.
/// </summary>
internal sealed class Ascii85Encoding : xcjfowbj
{
    /// <summary>
    /// Checks each character on its own, so a string that passes can still fail Decode, for example
    /// with a 'z' inside a group or a single leftover character.
    /// </summary>
    public static bool IsValidString(String input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 59543));
        }
        for (int i = 0; i < input.Length; i++)
        {
            if (!IsAscii85Char(input[i]))
            {
                return false;
            }
        }

        return true;
    }
    public String Encode(byte[] input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 61550));
        }
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(input.Length * 5 / 4);
        int num = 0;
        uint num2 = 0u;
        byte[] array = input;
        for (int i = 0; i < array.Length; i++)
        {
            byte b = array[i];
            // The first byte of a group lands in bits 24-31, so bytes 01 02 03 04 build
            // 0x01020304; num counts the bytes held so far.
            num2 |= (uint)(b << 24 - num * 8);
            num++;
            if (num != 4)
                continue;
            // The 'z' shortcut applies only to a full group of four zero bytes; zero bytes in a
            // trailing partial group go through EncodeBlock.
            if (num2 == 0)
            {
                stringBuilder.Append('z');
            }
            else
            {
                EncodeBlock(stringBuilder, num2, 0);
            }
            num = 0;
            num2 = 0u;
        }

        if (num > 0)
        {
            // The unfilled low bytes stay zero, and padding 4-num drops that many digits, so 1, 2
            // or 3 leftover bytes give 2, 3 or 4 characters.
            EncodeBlock(stringBuilder, num2, 4 - num);
        }

        return stringBuilder.ToString();
    }
    public byte[] Decode(String input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 62809));
        }
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(input.Length * 4 / 5))
        {
            int num = 0;
            uint num2 = 0u;
            for (int i = 0; i < input.Length; i++)
            {
                char c = input[i];
                // 'z' counts only at a group boundary, where num2 is still 0, so four zero bytes
                // are written; a 'z' inside a group reaches the range check and throws
                // FormatException.
                if (c == 'z' && num == 0)
                {
                    DecodeBlock(memoryStream, num2, 0);
                }
                else
                {
                    if (c < '!' || c > 'u')
                    {
                        throw new FormatException(xcjfowkc.mpsvpjxl("", 57685));
                    }
                    try
                    {
                        // Each digit is weighted by its position from the most significant end;
                        // the sum is checked because five digits can exceed uint.MaxValue (85^5 is
                        // larger than 2^32), as with "uuuuu".
                        num2 = checked(num2 + PowersOf85[num] * (c - 33u));
                    }
                    catch (OverflowException innerException)
                    {
                        throw new FormatException(xcjfowkc.mpsvpjxl("", 58757), innerException);
                    }

                    num++;
                    if (num == 5)
                    {
                        DecodeBlock(memoryStream, num2, 0);
                        num = 0;
                        num2 = 0u;
                    }
                }
            }

            // One leftover character cannot carry a whole byte, so it is rejected.
            if (num == 1)
            {
                throw new FormatException(xcjfowkc.mpsvpjxl("", 57801));
            }
            if (num > 1)
            {
                // Missing digits are filled with 84, the largest digit, so the bytes kept after
                // dropping the low ones match the encoded ones; two leftover characters get three
                // fillers and yield one byte.
                for (int j = num; j < 5; j++)
                {
                    try
                    {
                        num2 = checked(num2 + 84u * PowersOf85[j]);
                    }
                    catch (OverflowException innerException2)
                    {
                        throw new FormatException(xcjfowkc.mpsvpjxl("", 61492), innerException2);
                    }
                }

                DecodeBlock(memoryStream, num2, 5 - num);
            }

            return memoryStream.ToArray();
        }
    }
    public Boolean IsValidChar(char input)
    {
        return IsAscii85Char(input);
    }
    private static bool IsAscii85Char(char input)
    {
        return input >= '!' && input <= 'u' || input == 'z';
    }
    private static void EncodeBlock(System.Text.StringBuilder output, uint block, Int32 padding)
    {
        char[] array = new char[5];
        // Digits are filled from the right, so the most significant digit ends up first in the
        // output.
        for (int i = 4; i >= 0; i--)
        {
            array[i] = (char)((ulong)(block % 85u) + 33uL);
            block /= 85u;
        }
        if (padding != 0)
        {
            // Keeps only the leading 5-padding digits, which is how a short final group gets
            // shorter text.
            System.Array.Resize<char>(ref array, 5 - padding);
        }

        output.Append(array);
    }
    /// <summary>
    /// Writes the block big-endian; padding (0-3) is the number of low-order bytes left out.
    /// </summary>
    private static void DecodeBlock(System.IO.Stream output, uint block, Int32 padding)
    {
        output.WriteByte((byte)(block >> 24));
        if (padding == 3)
        {
            return;
        }

        output.WriteByte((byte)(block >> 16 & 255u));
        if (padding == 2)
        {
            return;
        }

        output.WriteByte((byte)(block >> 8 & 255u));
        if (padding == 1)
        {
            return;
        }

        output.WriteByte((byte)(block & 255u));
    }
    /// <summary>
    /// Holds 85^4 down to 85^0, indexed by a digit's position within its five-character group.
    /// </summary>
    private static readonly uint[] PowersOf85 = new uint[]
	{
		52200625u,
		614125u,
		7225u,
		85u,
		1u
	};
}

/// <summary>
/// Maps 5 bits to each character, A-Z for 0-25 and 2-7 for 26-31, taking bits from the least
/// significant end of each byte first; no '=' padding is written, and Decode also accepts lowercase
/// letters.
/// </summary>
internal sealed class Base32Encoding : xcjfowbj
{
    public static bool IsValidString(String input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 57776));
        }
        int i = 0;
        for (; i < input.Length; i++)
        {
            if (!IsBase32Char(input[i]))
            {
                return false;
            }
        }

        return true;
    }
    public String Encode(byte[] input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 62216));
        }

        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

        // num is 5 plus the number of bits of the current byte already used, which marks where the
        // next 5-bit group ends; a single byte 0xFF encodes as "7H".
        int num = 5;
        int num2 = 0;
        while (num2 < input.Length)
        {
            byte b;
            // The group crosses a byte boundary: the top bits of the current byte form its low
            // part, and the low bits of the next byte, if there is one, are shifted in above them.
            if (num > 8)
            {
                b = (byte)(input[num2++] >> num - 5);
                if (num2 != input.Length)
                {
                    b = (byte)((byte)(input[num2] << 16 - num) >> 3 | b);
                }
                num -= 3;
            }
            else if (num == 8)
            {
                // The group is exactly the top five bits, which finishes this byte, so the next
                // group starts at bit 0 of the following byte.
                b = (byte)(input[num2++] >> 3);
                num = 5;
            }
            else
            {
                // Shifting left drops the bits already used and the cast cuts off the rest, so >>3
                // leaves the five bits starting at offset num-5.
                b = (byte)((byte)(input[num2] << 8 - num) >> 3);
                num += 5;
            }
            stringBuilder.Append(ValueToChar(b));
        }

        return stringBuilder.ToString();
    }
    public byte[] Decode(String input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 59179));
        }

        // Rounds down, so leftover bits short of a full byte are dropped; 2 characters carry 10
        // bits and give 1 byte.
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

        // buffer holds unread bits, lowest first, and bitCount says how many; each pass emits the
        // low 8 bits, then adds 5 bits per character until at least 8 are held or the input ends.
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
    public Boolean IsValidChar(char input)
    {
        return IsBase32Char(input);
    }
    private static int CharToValue(char input)
    {
        // Lowercase letters decode to the same values as uppercase ones; '2' (50) minus 24 gives
        // 26.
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

        throw new ArgumentException(xcjfowkc.mpsvpjxl("", 61517));
    }
    private static char ValueToChar(byte input)
    {
        // Values 26-31 map to '2'-'7'; Encode only passes 5-bit values, so the throw is never
        // reached from there.
        if (input < 26)
        {
            return (char)(65 + input);
        }

        if (input < 32)
        {
            return (char)(24 + input);
        }

        throw new ArgumentException(xcjfowkc.mpsvpjxl("", 57718));
    }
    private static bool IsBase32Char(char input)
    {
        if (input >= 'A' && input <= 'Z')
        {
            return true;
        }

        if (input >= '2' && input <= '7')
        {
            return true;
        }

        if (input >= 'a' && input <= 'z')
        {
            return true;
        }

        return false;
    }
}

/// <summary>
/// Writes and reads positional numbers where alphabet[i] is digit i and the base is the alphabet's
/// length.
/// </summary>
internal static class BaseConverter
{
    public static string ToBaseString(int value, string alphabet)
    {
        // Casting a negative int to ulong sign-extends it, so -1 is written as
        // 18446744073709551615.
        return ToBaseString((ulong)value, alphabet);
    }
    public static string ToBaseString(ulong value, string alphabet)
    {
        ulong num = (ulong)alphabet.Length;
        StringBuilder stringBuilder = new StringBuilder();
        // The loop runs at least once, so 0 becomes alphabet[0]; 10 with "01" inserts 0, 1, 0, 1
        // at the front, giving "1010".
        while (true)
        {
            ulong num2 = value % num;
            stringBuilder.Insert(0, alphabet[(int)num2].ToString());
            value = (value - num2) / num;
            if (value <= 0uL)
            {
                break;
            }
        }

        return stringBuilder.ToString();
    }
    public static bool TryParse(string input, string alphabet, out int result)
    {
        ulong num;
        if (TryParse(input, alphabet, out num))
        {
            // No range check is made before narrowing to int.
            result = (int)num;
            return true;
        }

        result = 0;
        return false;
    }
    /// <summary>
    /// Accumulates digits most significant first (result = result*base + digit); empty input
    /// returns true with 0, and a character repeated in the alphabet takes its first index.
    /// </summary>
    public static bool TryParse(string input, string alphabet, out ulong result)
    {
        ulong num = (ulong)alphabet.Length;
        result = 0uL;
        for (int i = 0; i < input.Length; i++)
        {
            int num2 = alphabet.IndexOf(input[i]);
            if (num2 < 0)
            {
                // On a false return, result keeps whatever value had been built before the failing
                // character.
                return false;
            }

            try
            {
                result = checked(result * num);
                result = checked(result + (ulong)num2);
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        return true;
    }
}

/// <summary>
/// Conversion class for base16 encoding.
/// </summary>
internal sealed class Base16Encoding : xcjfowbj
{
    /// <summary>
    /// Any exception from Decode, such as ArgumentNullException for null or ArgumentException for a
    /// non-hex character, gives false with result left null.
    /// </summary>
    public static bool TryDecode(string input, out byte[] result)
    {
        result = null;
        try
        {
            var b16 = new Base16Encoding();
            result = b16.Decode(input);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Converts the given base16 string into a byte array using the default encoding table.
    /// </summary>
    /// <param name="input">Encoded values.</param>
    /// <returns>Decoded bytes.</returns>
    public byte[] Decode(String input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 58175));
        }

        // An odd-length string is left-padded with '0', so "ABC" becomes "0ABC" and decodes to
        // {0x0A, 0xBC}.
        Int32 num = (input.Length + 1) / 2;
        if (input.Length % 2 != 0)
        {
            input = input.PadLeft(num * 2, '0');
        }

        byte[] array = new byte[num];

        for (int i = 0; i < input.Length; i += 2)
        {
            int num2 = HexCharToValue(input[i]);
            int num3 = HexCharToValue(input[i + 1]);

            // The first character of each pair is the high nibble.
            array[i / 2] = (byte)(num2 << 4 | num3);
        }

        return array;
    }

    /// <summary>
    /// Converts the given byte array into a base16 string using the default encoding table.
    /// </summary>
    /// <param name="input">Bytes to encode.</param>
    /// <returns>Encoded string.</returns>
    public String Encode(byte[] input)
    {
        if (input == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 58311));
        }

        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(input.Length * 2);

        for (int i = 0; i < input.Length; i++)
        {
            byte b = input[i];
            // The high nibble is written first, and letters come out uppercase.
            stringBuilder.Append(ValueToHexChar((byte)(b >> 4)));
            stringBuilder.Append(ValueToHexChar((byte)(b & 0x0F)));
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Checks if the given character is valid in a base16 string using the default encoding table.
    /// </summary>
    /// <param name="input">Character to check.</param>
    /// <returns>True if valid, false if not.</returns>
    public Boolean IsValidChar(Char input)
    {
        return IsHexChar(input);
    }

    private static int HexCharToValue(char input)
    {
        // Both cases decode alike: 'A' (65) minus 55 and 'a' (97) minus 87 both give 10.
        int num = input;
        if (num >= 48 && num <= 57)
        {
            return num - 48;
        }

        if (num >= 65 && num <= 70)
        {
            return num - 55;
        }

        if (num >= 97 && num <= 102)
        {
            return num - 87;
        }

        throw new ArgumentException(xcjfowkc.mpsvpjxl("", 63629));
    }

    private static char ValueToHexChar(byte input)
    {
        if (input < 10)
        {
            return (char)(input + 48);
        }

        // Encode passes only nibbles 0-15, so values 10-15 become 'A'-'F'.
        return (char)(input + 55);
    }

    private static bool IsHexChar(char input)
    {
        if (input >= 'A' && input <= 'F')
        {
            return true;
        }

        if (input >= '0' && input <= '9')
        {
            return true;
        }

        if (input >= 'a' && input <= 'f')
        {
            return true;
        }

        return false;
    }
}
