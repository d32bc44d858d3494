/*
 * Builds license-style key strings from characters of Alphabet and checks them again. A key has
 * one character per data byte, then four characters holding an integer XORed with a checksum, then
 * two characters per extra byte, then five check characters taken from a hash of those parts.
 * CreateKey writes this layout, and VerifyKey rebuilds the same hash buffer to compare the check
 * characters. ReadValue and ReadExtraData pull the integer and the extra bytes back out of a key.
 * ComputeHardwareHash folds selected hardware strings into a 16-byte value, and KeyValidator turns
 * any exception from its check call into false.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Net.Http;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
internal static class LicenseKeyEncoder
{
    static readonly string Alphabet;
    static readonly int[] SubstitutionTable;
    public static string CreateKey(int value, byte[] data, byte[] extraData)
    {
        StringBuilder result = new StringBuilder();
        int tableLength = SubstitutionTable.Length;
        int alphabetLength = Alphabet.Length;
        if (extraData == null)
        {
            extraData = new byte[0];
        }
        byte[] buffer = new byte[data.Length + 4 + extraData.Length];
        int index = 0;
        for (; index < data.Length; index++)
        {
            int current = data[index];
            // SubstitutionTable has four entries, so current % 4 picks the mask; for example, byte
            // 6 gives 6 % 4 = 2 and selects 0x33333333.
            int mask = SubstitutionTable[current % tableLength];
            // In C#, & binds tighter than ^ and >> binds tighter than &, so each part is current
            // XORed with one byte of the mask: (mask >> 8) & 0xFF for part1, and so on.
            int part0 = current ^ mask & 0xFF;
            int part1 = current ^ mask >> 8 & 0xFF;
            int part2 = current ^ mask >> 16 & 0xFF;
            int part3 = current ^ mask >> 24 & 0xFF;
            int charIndex = (byte)((part0 | part1) ^ (part2 | part3)) % alphabetLength;
            char encoded = Alphabet[charIndex];
            result.Append(encoded);
            // The hash buffer holds the low byte of each emitted character rather than the raw
            // data byte, so VerifyKey can rebuild the same buffer from the characters it expects.
            buffer[index] = (byte)(encoded & 0xFF);
        }
        // The checksum is the 20 low bits of the first four buffer bytes read as a little- or
        // big-endian Int32, depending on the platform's BitConverter. It needs at least four data
        // bytes; with fewer, ToInt32 throws.
        int checksum = BitConverter.ToInt32(buffer, 0) & 0xFFFFF;
        // XORing with the checksum ties the stored value to the key's leading characters, and
        // ReadValue undoes it with the same checksum. Padding with Alphabet[0] fills the field out
        // to four characters.
        string valueText = xcjfowbh.dsvwniso(value ^ checksum, Alphabet).PadLeft(4, Alphabet[0]);
        for (int i = 0; i < 4; i++)
        {
            char valueChar = valueText[i];
            buffer[index + i] = (byte)(valueChar & 0xFF);
            result.Append(valueChar);
        }
        for (int i = 0; i < extraData.Length; i++)
        {
            byte extraByte = extraData[i];
            buffer[index + 4 + i] = extraByte;
            String extraText = xcjfowbh.dsvwniso(extraByte, Alphabet).PadLeft(2, Alphabet[0]);
            result.Append(extraText);
        }
        // The hasher seed must match the one in VerifyKey and HashValues, or the check characters
        // will not line up.
        xcjfowbu hasher = new xcjfowbu(531495873);
        byte[] hash = hasher.nlwtjdun(buffer, 0, buffer.Length);
        // Hash bytes 0, 4, 9, 13 and 15 become the five trailing check characters, in the same
        // order VerifyKey reads from key[keyLength - 5] to key[keyLength - 1].
        result.Append(Alphabet[hash[0] % alphabetLength]);
        result.Append(Alphabet[hash[4] % alphabetLength]);
        result.Append(Alphabet[hash[9] % alphabetLength]);
        result.Append(Alphabet[hash[13] % alphabetLength]);
        result.Append(Alphabet[hash[15] % alphabetLength]);
        return result.ToString();
    }
    public static int ReadValue(string key)
    {
        key = key.Replace(xcjfowkc.mpsvpjxl("", 62807), string.Empty);
        // The 25-character minimum is 16 data characters, 4 value characters and 5 check
        // characters.
        if (key.Length < 25)
        {
            return -1;
        }
        // The checksum is taken from the key's first four characters, just as CreateKey takes it
        // from its buffer, so the XOR can be reversed.
        byte[] header = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            header[i] = (byte)(key[i] & 0xFF);
        }
        int checksum = BitConverter.ToInt32(header, 0) & 0xFFFFF;
        // Offset 16 is where the value field starts when the data had 16 bytes. If the field does
        // not parse, the result is -1.
        if (xcjfowbh.dsvwnisq(key.Substring(16, 4), Alphabet, out int encodedValue))
        {
            return encodedValue ^ checksum;
        }

        return -1;
    }
    public static byte[] ReadExtraData(string key)
    {
        key = key.Replace(xcjfowkc.mpsvpjxl("", 57961), string.Empty);
        // The extra data sits between the 20-character prefix and the 5 check characters, and each
        // byte takes two characters. A missing or odd-length section gives an empty array.
        int extraLength = key.Length - 25;
        if (extraLength <= 0 || extraLength % 2 != 0)
        {
            return new byte[0];
        }
        byte[] extraData = new byte[extraLength / 2];
        string extraText = key.Substring(20, extraLength);
        for (int i = 0; i < extraText.Length; i += 2)
        {
            // A pair that fails to parse leaves that byte at zero instead of aborting.
            if (xcjfowbh.dsvwnisq(extraText.Substring(i, 2), Alphabet, out int parsed))
            {
                extraData[i / 2] = (byte)parsed;
            }
        }
        return extraData;
    }
    public static bool VerifyKey(string key, byte[] data, byte[] extraData)
    {
        key = key.Replace(xcjfowkc.mpsvpjxl("", 58641), string.Empty);
        if (key.Length < 25)
        {
            return false;
        }
        if (extraData == null)
        {
            extraData = new byte[0];
        }
        int tableLength = SubstitutionTable.Length;
        int alphabetLength = Alphabet.Length;
        // The buffer mirrors CreateKey's buffer: expected data characters, the four value
        // characters copied from the key, and the caller's extraData. The extra-data section of
        // the key is never parsed here; the caller must supply those bytes.
        byte[] buffer = new byte[data.Length + 4 + extraData.Length];
        int index = 0;
        for (; index < data.Length; index++)
        {
            int current = data[index];
            int mask = SubstitutionTable[current % tableLength];
            int part0 = current ^ mask & 0xFF;
            int part1 = current ^ mask >> 8 & 0xFF;
            int part2 = current ^ mask >> 16 & 0xFF;
            int part3 = current ^ mask >> 24 & 0xFF;
            int charIndex = (byte)((part0 | part1) ^ (part2 | part3)) % alphabetLength;
            char expected = Alphabet[charIndex];
            // A mismatch in any data position rejects the key before any hashing is done.
            if (expected != key[index])
            {
                return false;
            }
            buffer[index] = (byte)(expected & 0xFF);
        }
        for (int i = 0; i < 4; i++)
        {
            buffer[index + i] = (byte)(key[index + i] & 0xFF);
        }
        for (int i = 0; i < extraData.Length; i++)
        {
            buffer[index + 4 + i] = extraData[i];
        }
        xcjfowbu hasher = new xcjfowbu(531495873);
        byte[] hash = hasher.nlwtjdun(buffer, 0, buffer.Length);
        int keyLength = key.Length;
        if (Alphabet[hash[0] % alphabetLength] != key[keyLength - 5])
        {
            return false;
        }
        if (Alphabet[hash[4] % alphabetLength] != key[keyLength - 4])
        {
            return false;
        }
        if (Alphabet[hash[9] % alphabetLength] != key[keyLength - 3])
        {
            return false;
        }
        if (Alphabet[hash[13] % alphabetLength] != key[keyLength - 2])
        {
            return false;
        }
        if (Alphabet[hash[15] % alphabetLength] != key[keyLength - 1])
        {
            return false;
        }
        return true;
    }
    public static string FormatKey(string key, int groupSize)
    {
        if (key == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 60652));
        }
        if (groupSize < 0)
        {
            throw new ArgumentOutOfRangeException(xcjfowkc.mpsvpjxl("", 59386), xcjfowkc.mpsvpjxl("", 59321));
        }
        if (groupSize == 0)
        {
            return key;
        }
        StringBuilder result = new StringBuilder();
        int position = 0;
        int length = key.Length;
        // Groups are cut every groupSize characters and joined with '-'. For example, "ABCDEFG"
        // with size 3 gives "ABC", then "DEF", then the shorter tail "G", so the result is
        // "ABC-DEF-G".
        for (; position < length; position += groupSize)
        {
            if (position != 0)
            {
                result.Append('-');
            }
            if (position + groupSize < length)
            {
                result.Append(key.Substring(position, groupSize));
            }
            else
            {
                result.Append(key.Substring(position, length - position));
            }
        }
        return result.ToString();
    }
    public static byte[] ComputeHardwareHash(xcjfowcu hardwareInfo, int components, byte[] salt)
    {
        // Each bit of components selects one hardware property in a fixed order. For example,
        // components = 5 (bits 1 and 4) adds wyptfgfu and then the entries of wyptfgga. A selected
        // property that is empty throws InvalidOperationException.
        List<string> values = new List<string>();
        if ((components & 1) == 1)
        {
            string first = hardwareInfo.wyptfgfu;
            if (first.Length == 0)
            {
                throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 60024));
            }
            values.Add(first);
        }
        if ((components & 2) == 2)
        {
            string[] second = hardwareInfo.wyptfgfz;
            if (second.Length == 0)
            {
                throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 58657));
            }
            values.AddRange(second);
        }
        if ((components & 4) == 4)
        {
            string[] third = hardwareInfo.wyptfgga;
            if (third.Length == 0)
            {
                throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 62403));
            }
            values.AddRange(third);
        }
        if ((components & 8) == 8)
        {
            string fourth = hardwareInfo.wyptfggb;
            if (fourth.Length == 0)
            {
                throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 58587));
            }
            values.Add(fourth);
        }
        if ((components & 16) == 16)
        {
            string fifth = hardwareInfo.wyptfggc;
            if (fifth.Length == 0)
            {
                throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 61267));
            }
            values.Add(fifth);
        }
        if ((components & 32) == 32)
        {
            string sixth = hardwareInfo.wyptfgfm;
            if (sixth.Length == 0)
            {
                throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 61206));
            }
            values.Add(sixth);
        }
        return HashValues(values.ToArray(), salt);
    }
    static byte[] HashValues(string[] values, byte[] salt)
    {
        // The accumulator starts as 16 zero bytes, so an empty values array returns all zeros.
        byte[] result = new byte[16], hash = null;
        if (salt == null)
            salt = new byte[0];

        xcjfowbu hasher = new xcjfowbu(531495873);

        for (int i = 0; i < values.Length; i++)
        {
            string value = values[i];
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            // The salt is prepended to each value's UTF-8 bytes before hashing, and each hash is
            // XORed into the accumulator.
            bytes = Concat(salt, bytes);
            hash = hasher.nlwtjdun(bytes, 0, bytes.Length);
            result = XorInto(result, hash);
        }
        return result;
    }
    /// <summary>
    /// Modifies target in place and returns the same array. source must be at least as long as
    /// target.
    /// </summary>
    static byte[] XorInto(byte[] target, byte[] source)
    {
        for (int i = 0; i < target.Length; i++)
        {
            target[i] ^= source[i];
        }
        return target;
    }
    static byte[] Concat(byte[] first, byte[] second)
    {
        byte[] result = new byte[first.Length + second.Length];
        first.CopyTo(result, 0);
        second.CopyTo(result, first.Length);
        return result;
    }
    static LicenseKeyEncoder()
    {
        Alphabet = xcjfowkc.mpsvpjxl("", 63087);
        SubstitutionTable = new int[] { 0x11111111, 0x22222222, 0x33333333, 0x44444444 };
    }
}
internal sealed class KeyValidator
{
    private xcjfowcu hardwareInfo;
    public KeyValidator(xcjfowcu info)
    {
        if (info == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 63519));
        }
        hardwareInfo = info;
    }
    public bool Validate(string key)
    {
        try
        {
            return xcjfowbt.rhrqstfa(key);
        }
        catch (Exception)
        {
        }
        return false;
    }
}
