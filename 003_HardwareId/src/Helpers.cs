/*
 * Static helpers used across the program: hex and byte-order conversion for binary readers and
 * writers, repeating-key XOR, random bytes, string hashing to text or a Guid, reflection helpers
 * for creating instances and reading an assembly's public key, XML element and attribute readers,
 * and file-system housekeeping. The class has no static fields, so the methods share no state and
 * can be called in any order. The XML readers are extension methods on XElement that return null
 * when an element or attribute is missing.
 */
using System;
using System.IO;
using Org.BouncyCastle.Crypto.Digests;

internal static class Helpers
{
    /// <summary>
    /// Each byte becomes two characters, high nibble first, so 0xAF gives "af" or "AF" and the
    /// result is twice the array length; a null array gives an empty string.
    /// </summary>
    internal static string ToHex(byte[] data, bool upperCase)
    {
        if ((data == null ? 0 : 1) == 0)
        {
            return string.Empty;
        }

        var chars = new char[data.Length * 2];
        int position = 0;
        for (int index = 0; index < data.Length; index++)
        {
            byte value = data[index];
            chars[position++] = ToHexDigit(value >> 4, upperCase);
            chars[position++] = ToHexDigit(value & 15, upperCase);
        }

        return new string(chars);
    }

    private static char ToHexDigit(int value, bool upperCase)
    {
        if (0 <= value && value <= 9)
            return (char)(value + 48);
        // Values 10 to 15 map onto letters counted from 'A' (65) or 'a' (97), so 12 gives 'C' or
        // 'c'.
        return (char)(value - 10 + (upperCase ? 65 : 97));
    }

    public static byte[] ReadReversed(BinaryReader reader, int count)
    {
        // ReadBytes returns fewer bytes at the end of the stream instead of throwing, so the
        // length check turns a short read into an exception. The bytes come back in the reverse of
        // their stored order.
        byte[] temp = reader.ReadBytes(count);
        if (temp.Length != count)
            throw new InvalidOperationException(StringCipher.Decode("42â66â64â91â95â66â88â1â1â78â81â93â91â82â88â106â114â...", 57949));
        System.Array.Reverse(temp);
        return temp;
    }

    public static void WriteReversed(BinaryWriter writer, byte[] data)
    {
        // Reverses a clone, so the caller's array keeps its order; this writes bytes in the order
        // that ReadReversed expects to read back.
        byte[] copy = (byte[])data.Clone();
        System.Array.Reverse(copy);
        writer.Write(copy);
    }

    /// <summary>
    /// XORs count bytes of data in place, starting at offset and cycling through the key: with a
    /// 3-byte key, the byte at offset+4 uses key[1]. Running it twice with the same key restores
    /// the data. An empty key makes the modulo throw DivideByZeroException when count is above
    /// zero.
    /// </summary>
    public static void XorWithKey(byte[] data, byte[] key, int offset, int count)
    {
        int keyLength = key.Length;
        for (int index = 0; index < count; index++)
        {
            data[index + offset] ^= key[index % keyLength];
        }
    }

    public static byte[] GenerateRandomBytes(int count)
    {
        byte[] bytes = new byte[count];
        var random = new Org.BouncyCastle.Security.SecureRandom();
        random.NextBytes(bytes);
        return bytes;
    }

    public static bool IsNullOrEmpty(byte[] data)
    {
        return data == null || data.Length == 0;
    }

    public static bool IsNullOrEmptyArray<T>(this T[] items)
    {
        return items == null || items.Length == 0;
    }

    /// <summary>
    /// Null and empty text share one fixed result, so they hash alike.
    /// </summary>
    public static int ComputeHashCode(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return 19218983;
        }

        int hash = 0;
        int shift = 0;
        for (int index = 0; index < text.Length; index++)
        {
            int character = text[index];
            // Shifts bind tighter than ^, which binds tighter than |, so each character folds in
            // as (c << shift) | ((c >> shift) ^ constant). The shift steps through 0 to 31 and
            // wraps back to 0 at the 33rd character.
            hash ^= character << shift | character >> shift ^ 1160882098;
            shift = (shift + 1) % 32;
        }

        return hash;
    }

    public static string ComputeHashString(string text)
    {
        // The text's integer hash seeds a SeededHash, which then receives the text's UTF-8 bytes.
        // Null text gets past ComputeHashCode, but Encoding.GetBytes then throws
        // ArgumentNullException.
        SeededHash hash = new SeededHash(ComputeHashCode(text));
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        hash.Append(bytes, 0, bytes.Length);
        return new DigestEncoder().Encode(hash.Digest);
    }

    public static Guid ComputeHashGuid(string text)
    {
        // Uses the same seed and input as ComputeHashString; only the output form differs.
        SeededHash hash = new SeededHash(ComputeHashCode(text));
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        hash.Append(bytes, 0, bytes.Length);
        return hash.ToGuid();
    }

    /// <summary>
    /// Returns true for null, empty and all-whitespace text; the first non-whitespace character
    /// ends the scan with false.
    /// </summary>
    public static bool IsNullOrWhiteSpace(string text)
    {
        if (text != null)
        {
            for (int index = 0; index < text.Length; index++)
            {
                if (!Char.IsWhiteSpace(text[index]))
                {
                    return false;
                }
            }
        }

        return true;
    }

    public static string ToSafeFileName(string name)
    {
        char[] invalidChars = Path.GetInvalidFileNameChars();
        // Splitting on invalid file-name characters and dropping empty pieces removes those
        // characters. A run of them becomes one fixed separator between the kept pieces, and
        // leading or trailing runs leave no separator. Trailing periods are then trimmed.
        return string.Join(StringCipher.Decode("34â51â50", 58584), name.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries)).TrimEnd('.');
    }

    internal static object CreateInstance(Type type)
    {
        return CreateInstance(type, null);
    }

    /// <summary>
    /// A null type throws ArgumentNullException before Activator is reached. A null argument array
    /// selects the parameterless constructor.
    /// </summary>
    internal static object CreateInstance(Type type, object[] arguments)
    {
        int state;
        if (type == null)
        {
            state = 0;
        }
        else {
            state = 1;
        }

        if (state == 0)
            throw new ArgumentNullException(StringCipher.Decode("107â102â106â108â82â100â122â116â88â88â107â100â123â95â37â...", 61506));
        return Activator.CreateInstance(type, arguments);
    }

    internal static Attribute GetAttribute(Type type, Type attributeType, bool inherit = false)
    {
        return Attribute.GetCustomAttribute(type, attributeType, inherit);
    }

    internal static byte[] GetPublicKey(Type type)
    {
        if (type == null)
            throw new ArgumentNullException(StringCipher.Decode("70â74â73â67â78â99â117â120â103â123â73â92â64â90â96â12â5â7â...", 62282));
        return GetPublicKey(type.Assembly);
    }

    /// <summary>
    /// Returns the key only when it is at least 160 bytes long, and null otherwise, including when
    /// the assembly has no key. 160 is what RsaPublicKeyBlob.Build produces for a 4-byte exponent
    /// and a 128-byte modulus: 32 header and exponent bytes plus 128.
    /// </summary>
    internal static byte[] GetPublicKey(System.Reflection.Assembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(StringCipher.Decode("101â66â114â105â115â6â123â66â109â82â116â14â69â7â7â67â...", 61887));
        byte[] publicKey = assembly.GetName().GetPublicKey();
        if ((!IsFullPublicKey(publicKey) ? 0 : 1) == 0)
        {
            return null;
        }

        return publicKey;
    }

    private static bool IsFullPublicKey(byte[] publicKey)
    {
        if (publicKey == null)
        {
            return false;
        }

        return publicKey.Length >= 160;
    }

    /// <summary>
    /// Reads the first child element with that name and returns its text, or null when there is no
    /// such child.
    /// </summary>
    public static string GetElementValue(this System.Xml.Linq.XElement element, string name)
    {
        System.Xml.Linq.XElement child = element.Element(name);
        int state;
        if (child != null)
        {
            state = 0;
        }
        else
            state = 1;
        if (state == 0)
        {
            return child.Value;
        }

        return null;
    }

    public static byte[] GetElementBytes(this System.Xml.Linq.XElement element, string name)
    {
        System.Xml.Linq.XElement child = element.Element(name);
        int state;
        if (child != null)
        {
            state = 0;
        }
        else
            state = 1;
        if (state == 0)
        {
            return GetBytes(child);
        }

        return null;
    }

    /// <summary>
    /// Decodes the element's text as Base64. Text that is not valid Base64 raises FormatException,
    /// which is not caught here.
    /// </summary>
    public static byte[] GetBytes(this System.Xml.Linq.XElement element)
    {
        string value = element.Value;
        int state;
        if (value != null)
        {
            state = 0;
        }
        else
            state = 1;
        if (state == 0)
        {
            return System.Convert.FromBase64String(value);
        }

        return null;
    }

    public static string GetAttributeValue(this System.Xml.Linq.XElement element, string name)
    {
        System.Xml.Linq.XAttribute attribute = element.Attribute(name);
        int state;
        if (attribute != null)
        {
            state = 0;
        }
        else
            state = 1;
        if (state == 0)
        {
            return attribute.Value;
        }

        return null;
    }

    /// <summary>
    /// A missing attribute, or a value XmlConvert cannot parse as a 32-bit integer (including
    /// overflow), yields null, because every exception is swallowed.
    /// </summary>
    public static int? GetAttributeInt32(this System.Xml.Linq.XElement element, string name)
    {
        System.Xml.Linq.XAttribute attribute = element.Attribute(name);
        try
        {
            int state;
            if (attribute != null)
            {
                state = 0;
            }
            else
                state = 1;
            if (state == 0)
            {
                return System.Xml.XmlConvert.ToInt32(attribute.Value);
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static DateTime? GetAttributeDateTime(this System.Xml.Linq.XElement element, string name)
    {
        System.Xml.Linq.XAttribute attribute = element.Attribute(name);
        try
        {
            int state;
            if (attribute != null)
            {
                state = 0;
            }
            else
                state = 1;
            if (state == 0)
            {
                // RoundtripKind keeps the Kind implied by the text, so a trailing Z gives a UTC
                // value and text with no zone gives Unspecified. The null provider means the
                // current culture's formats apply.
                return DateTime.Parse(attribute.Value, null, System.Globalization.DateTimeStyles.RoundtripKind);
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static string FormatDateTime(DateTime value)
    {
        // Formats with a fixed custom pattern through XmlConvert, which formats independently of
        // the current culture.
        return System.Xml.XmlConvert.ToString(value, StringCipher.Decode("123â69â64â88â80â87â126â106â33â38â59â125â127â85â...", 58047));
    }

    /// <summary>
    /// Returns the 32-byte SHA-256 digest of the text's UTF-8 encoding.
    /// </summary>
    public static byte[] ComputeSha256(string text)
    {
        var digest = new Sha256Digest();
        byte[] result = new byte[digest.GetDigestSize()];
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        digest.BlockUpdate(bytes, 0, bytes.Length);
        digest.DoFinal(result, 0);
        return result;
    }

    /// <summary>
    /// Null or empty paths are ignored; CreateDirectory also creates any missing parent
    /// directories.
    /// </summary>
    public static void EnsureDirectory(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        if (Directory.Exists(path))
        {
            return;
        }

        Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Makes up to five passes, sleeping 100 ms after each failure. A pass that finds no file
    /// returns true, so a successful Delete is confirmed by the next pass: if two deletes fail and
    /// the third succeeds, the fourth pass returns true. If all five passes are used up, the result
    /// is true only when no attempt threw.
    /// </summary>
    public static bool TryDeleteFile(string path)
    {
        int attempts = 5;
        Exception lastError = null;
        while (attempts-- > 0)
        {
            try
            {
                if ((!File.Exists(path) ? 0 : 1) == 0)
                {
                    return true;
                }

                File.Delete(path);
            }
            catch (Exception ex)
            {
                lastError = ex;
                System.Threading.Thread.Sleep(100);
            }
        }

        return lastError == null;
    }
}
