/*
 * Stateless helpers for hex formatting, byte reversal for binary streams, repeating-key XOR,
 * random bytes, a string checksum that seeds the cjfovxjo hashes, and null and whitespace tests.
 * They also cover file-name cleanup, reflection for creating instances and reading assembly public
 * keys, XML element and attribute readers, SHA-256 through BouncyCastle, and retried file
 * deletion. No state is shared between methods. The internal links are HashString and HashToGuid
 * calling Checksum, and GetPublicKey(Type) delegating to the Assembly overload.
 * StrongNamePublicKey uses ReadReversed, WriteReversed and ToHex.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Security;

internal static class EncodingHelpers
{
    /// <summary>
    ///     Convert a byte array to its hex string representation
    /// </summary>
    /// <param name="bytes">
    /// </param>
    /// <param name="upperCase"></param>
    internal static string ToHex(byte[] bytes, bool upperCase)
    {
        // Null and empty input both give string.Empty rather than throwing.
        if (bytes == null || bytes.Length == 0)
        {
            return string.Empty;
        }

        // Each byte becomes exactly two characters, high nibble first; e.g. 0xAF gives "af", or
        // "AF" when upperCase is true.
        var array = new char[bytes.Length * 2];
        var i = 0;
        var num = 0;
        while (i < bytes.Length)
        {
            var b = bytes[i];
            array[num++] = HexDigit(b >> 4, upperCase);
            array[num++] = HexDigit(b & 15, upperCase);
            i++;
        }

        return new string(array);
    }

    private static char HexDigit(int value, bool upperCase)
    {
        // Values 0–9 map to '0'–'9' by adding 48; 10–15 map to letters by offset from 97 or 65, so
        // 12 gives 'c' or 'C'.
        if (0 <= value && value <= 9)
        {
            return (char)(value + 48);
        }

        return (char)(value - 10 + (upperCase ? 65 : 97));
    }

    /// <summary>
    ///     从二进制读取器中读取给定长度的字节，并按相反顺序返回。
    /// </summary>
    /// <param name="reader"> 读取器。 </param>
    /// <param name="length"> 字节长度。 </param>
    public static byte[] ReadReversed(BinaryReader reader, int length)
    {
        var array = reader.ReadBytes(length);
        // BinaryReader.ReadBytes returns a shorter array at end of stream instead of throwing, so
        // this check turns truncated input into an InvalidOperationException.
        if (array.Length != length)
        {
            throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 63580));
        }

        // Bytes read as 01 02 03 04 are returned as 04 03 02 01.
        Array.Reverse(array);
        return array;
    }

    /// <summary>
    ///     将字节缓冲区按相反顺序写入给定的编写器。
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="buffer"></param>
    public static void WriteReversed(BinaryWriter writer, byte[] buffer)
    {
        // The clone keeps the caller's array in its original order; only the copy is reversed and
        // written.
        var array = (byte[])buffer.Clone();
        Array.Reverse(array);
        writer.Write(array);
    }

    /// <summary>
    ///     XOR 加密/解密。 XOR 加密的数据可以通过
    ///     再次调用该方法解码。
    /// </summary>
    /// <param name="data">    </param>
    /// <param name="key">    </param>
    /// <param name="offset"> </param>
    /// <param name="count">  </param>
    public static void Xor(byte[] data, byte[] key, int offset, int count)
    {
        var keyLength = key.Length;
        for (var i = 0; i < count; i++)
        {
            // The key index restarts at zero at offset: with offset 5 and a 3-byte key, data[5..8]
            // use key[0], key[1], key[2], key[0]. A second identical call restores the data, and
            // an empty key throws DivideByZeroException once count is positive.
            data[i + offset] ^= key[i % keyLength];
        }
    }

    public static byte[] RandomBytes(int length)
    {
        var array = new byte[length];
        new SecureRandom().NextBytes(array);
        return array;
    }

    public static bool IsNullOrEmpty(byte[] bytes)
    {
        return bytes == null || bytes.Length == 0;
    }

    public static bool IsNullOrEmptyArray<T>(this T[] array)
    {
        return array == null || array.Length == 0;
    }

    /// <summary> 计算字符串的校验和。 </summary>
    /// <param name="text"></param>
    public static int Checksum(string text)
    {
        // Null or empty text returns this fixed seed; any non-empty text restarts from 0.
        var num = 19218983;
        if (!string.IsNullOrEmpty(text))
        {
            num = 0;
            var i = 0;
            var shift = 0;
            while (i < text.Length)
            {
                var num2 = text[i];
                // Precedence makes this (c << shift) | ((c >> shift) ^ 1160882098), XORed into the
                // total; for "A" at shift 0 the term is 65 | (65 ^ 1160882098) = 1160882163.
                num ^= (num2 << shift) | (num2 >> shift) ^ 1160882098;
                // The shift grows by one per character and wraps to 0 after 31.
                shift = (shift + 1) % 32;
                i++;
            }
        }

        return num;
    }

    /// <summary> 计算字符串的哈希值并返回其字符串形式。 </summary>
    /// <param name="text"></param>
    public static string HashString(string text)
    {
        // The same text seeds cjfovxjo through Checksum and is fed as UTF-8 bytes, so equal
        // strings give equal results; null text passes Checksum but Encoding.UTF8.GetBytes throws
        // ArgumentNullException.
        var hash = new cjfovxjo(Checksum(text));
        var bytes = Encoding.UTF8.GetBytes(text);
        hash.lwtjdumd(bytes, 0, bytes.Length);
        return new cjfovxja().qaxebwvd(hash.jvmwtohq);
    }

    /// <summary> 计算字符串的哈希值并返回 GUID </summary>
    public static Guid HashToGuid(string text)
    {
        var hash = new cjfovxjo(Checksum(text));
        var bytes = Encoding.UTF8.GetBytes(text);
        hash.lwtjdumd(bytes, 0, bytes.Length);
        // Seeding and input match HashString, but the result comes from lwtjdume instead of
        // formatting jvmwtohq.
        return hash.lwtjdume();
    }

    /// <summary> 测试字符串是否为 null 或仅包含空白字符。 </summary>
    /// <param name="text"></param>
    public static bool IsNullOrWhiteSpace(string text)
    {
        // Null and empty strings both fall through to true; only a non-whitespace character
        // returns false.
        if (text != null)
        {
            for (var i = 0; i < text.Length; i++)
            {
                if (!char.IsWhiteSpace(text[i]))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary> 从字符串中删除导致失败的非法字符 在路径中创建。 </summary>
    /// <param name="text"></param>
    public static string ToSafeFileName(string text)
    {
        var invalidFileNameChars = Path.GetInvalidFileNameChars();
        // Splitting on invalid file-name characters and dropping empty pieces removes those
        // characters and collapses each run into one separator; "a//b." gives pieces "a" and "b.",
        // and the trailing dot is trimmed.
        return string.Join(cjfovxsb.gtvsgygr("", 60311), text.Split(invalidFileNameChars, StringSplitOptions.RemoveEmptyEntries))
            .TrimEnd('.');
    }

    /// <summary> 从给定类型创建对象。 </summary>
    /// <param name="type"> </param>
    internal static object CreateInstance(Type type)
    {
        // A null argument array makes Activator.CreateInstance use the parameterless constructor.
        return CreateInstance(type, null);
    }

    /// <summary> 从给定类型创建对象。 </summary>
    /// <param name="type"> </param>
    /// <param name="args"> </param>
    internal static object CreateInstance(Type type, object[] args)
    {
        if (type == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 61940));
        }

        return Activator.CreateInstance(type, args);
    }

    /// <summary>
    ///     从给定类型中获取给定类型的特性。
    /// </summary>
    /// <param name="type"></param>
    /// <param name="attributeType"></param>
    /// <param name="inherit"></param>
    internal static Attribute GetAttribute(Type type, Type attributeType, bool inherit = false)
    {
        return Attribute.GetCustomAttribute(type, attributeType, inherit);
    }

    /// <summary>
    ///     GEt public key of assembly
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    internal static byte[] GetPublicKey(Type type)
    {
        if (type == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 58922));
        }

        return GetPublicKey(type.Assembly);
    }

    /// <summary>
    ///     GEt public key of assembly
    /// </summary>
    internal static byte[] GetPublicKey(Assembly assembly)
    {
        if (assembly == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 61410));
        }

        var array = assembly.GetName().GetPublicKey();
        // A key that is null or shorter than 160 bytes, including an empty array, is reported as
        // null.
        return !IsStrongNameKey(array) ? null : array;
    }

    private static bool IsStrongNameKey(byte[] key)
    {
        if (key == null)
        {
            return false;
        }

        // 160 bytes is what StrongNamePublicKey.Serialize produces for a 1024-bit modulus: 12
        // header bytes, 20 blob bytes and 128 modulus bytes.
        return key.Length >= 160;
    }

    public static string GetElementValue(this XElement element, string name)
    {
        var child = element.Element(name);
        // A missing child yields null rather than throwing, so absent and empty elements stay
        // distinguishable.
        return child != null ? child.Value : null;
    }

    public static byte[] GetElementBytes(this XElement element, string name)
    {
        var child = element.Element(name);
        return child != null ? GetBytes(child) : null;
    }

    public static byte[] GetBytes(this XElement element)
    {
        var value = element.Value;
        // An element with no text has an empty Value, giving an empty array; invalid Base64 throws
        // FormatException, unlike the attribute readers below, which return null.
        return value != null ? Convert.FromBase64String(value) : null;
    }

    public static string GetAttributeValue(this XElement element, string name)
    {
        var attribute = element.Attribute(name);
        return attribute != null ? attribute.Value : null;
    }

    public static int? GetAttributeInt(this XElement element, string name)
    {
        var attribute = element.Attribute(name);
        try
        {
            if (attribute != null)
            {
                // XmlConvert parses independent of culture, so "42" gives 42, while "4.2" or an
                // out-of-range value throws and ends as null below.
                return XmlConvert.ToInt32(attribute.Value);
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static DateTime? GetAttributeDate(this XElement element, string name)
    {
        var attribute = element.Attribute(name);
        try
        {
            if (attribute != null)
            {
                // RoundtripKind keeps the kind the text implies, so a trailing "Z" yields a UTC
                // value; with a null provider the current culture applies, and any parse failure
                // returns null.
                return DateTime.Parse(attribute.Value, null, DateTimeStyles.RoundtripKind);
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static string FormatDate(DateTime date)
    {
        return XmlConvert.ToString(date, cjfovxsb.gtvsgygr("", 61831));
    }

    public static byte[] Sha256(string text)
    {
        var digest = new Sha256Digest();
        // The SHA-256 digest is 32 bytes, so the result always has that length; null text throws
        // from GetBytes.
        var result = new byte[digest.GetDigestSize()];
        var bytes = Encoding.UTF8.GetBytes(text);
        digest.BlockUpdate(bytes, 0, bytes.Length);
        digest.DoFinal(result, 0);
        return result;
    }

    public static void EnsureDirectory(string path)
    {
        // A null or empty path does nothing, and an existing directory is left untouched.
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

    public static bool TryDeleteFile(string path)
    {
        var attempts = 5;
        Exception lastError = null;
        // At most five passes run; after a delete without error the loop continues, and the next
        // pass returns true once File.Exists reports the file gone.
        while (attempts-- > 0)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return true;
                }

                File.Delete(path);
            }
            catch (Exception ex)
            {
                lastError = ex;
                // Each failure waits 100 ms before the next pass, so five failures take about half
                // a second.
                Thread.Sleep(100);
            }
        }

        // Reached only when all five passes ran without returning; true only if no pass threw.
        return lastError == null;
    }
}
