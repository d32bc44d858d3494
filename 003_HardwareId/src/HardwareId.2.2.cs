/*
 * Provides the shared low-level helpers, with each part working on its own data. StatusMessages
 * maps small integer codes to looked-up text. StrongNamePublicKey parses a public-key blob into a
 * byte-reversed modulus and exponent and rebuilds the same layout with Build, using
 * CommonHelpers.ReadReversed and WriteReversed for the byte order. CommonHelpers also covers hex
 * output, XOR, random bytes, seeded hashing, SHA-256, reading an assembly's key, XML value
 * extraction and file-system retries. WildcardRegex turns a wildcard pattern into a regex, and
 * ContextXmlHandler moves two values of a shared context object to and from XML.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Security;

internal static class StatusMessages
{
    /// <summary>
    /// Codes 0 through 13 each return their own looked-up text; any other code, negatives included,
    /// returns an empty string.
    /// </summary>
    public static string Get(int code)
    {
        switch (code)
        {
            case 0:
                return vnydalay.kaikkoud("", 63112);
            case 1:
                return vnydalay.kaikkoud("", 60547);
            case 2:
                return vnydalay.kaikkoud("", 60072);
            case 3:
                return vnydalay.kaikkoud("", 60531);
            case 4:
                return vnydalay.kaikkoud("", 62497);
            case 5:
                return vnydalay.kaikkoud("", 58906);
            case 6:
                return vnydalay.kaikkoud("", 59726);
            case 7:
                return vnydalay.kaikkoud("", 58997);
            case 8:
                return vnydalay.kaikkoud("", 60198);
            case 9:
                return vnydalay.kaikkoud("", 60882);
            case 10:
                return vnydalay.kaikkoud("", 62916);
            case 11:
                return vnydalay.kaikkoud("", 57799);
            case 12:
                return vnydalay.kaikkoud("", 62650);
            case 13:
                return vnydalay.kaikkoud("", 59054);
            default:
                return string.Empty;
        }
    }
}

internal sealed class StrongNamePublicKey
{
    private const uint RsaSignAlgorithm = 9216u;
    private const uint RsaMagic = 826364754u;

    /// <summary>
    /// The two header values are kept only so ToArray can write them back; the modulus and exponent
    /// are stored in reversed order.
    /// </summary>
    private uint _signatureAlgorithm;
    private uint _hashAlgorithm;
    private byte[] _modulus;
    private byte[] _exponent;

    public byte[] Modulus
    {
        get { return _modulus; }
    }

    public byte[] Exponent
    {
        get { return _exponent; }
    }

    /// <summary>
    /// Leaves every field null or zero, so calling ToArray on such an instance throws
    /// ArgumentException from Build, because 0 is not RsaSignAlgorithm.
    /// </summary>
    public StrongNamePublicKey()
    {
    }

    /// <summary>
    /// Parses at once; a layout mismatch or data that ends too soon surfaces as
    /// InvalidOperationException.
    /// </summary>
    public StrongNamePublicKey(byte[] data)
    {
        Read(new BinaryReader(new MemoryStream(data)));
    }

    private void Read(BinaryReader reader)
    {
        try
        {
            _signatureAlgorithm = reader.ReadUInt32();
            _hashAlgorithm = reader.ReadUInt32();
            // The stored length is skipped rather than checked; Build recomputes it from the
            // modulus length.
            reader.ReadInt32();
            if (reader.ReadByte() != 6)
            {
                throw new InvalidOperationException(vnydalay.kaikkoud("", 61035));
            }
            if (reader.ReadByte() != 2)
            {
                throw new InvalidOperationException(vnydalay.kaikkoud("", 63526));
            }
            reader.ReadUInt16();
            if (reader.ReadUInt32() != RsaSignAlgorithm)
            {
                throw new InvalidOperationException(vnydalay.kaikkoud("", 57606));
            }
            if (reader.ReadUInt32() != RsaMagic)
            {
                throw new InvalidOperationException(vnydalay.kaikkoud("", 58044));
            }
            // The bit length sets how many modulus bytes are read, for example 1024 bits gives 128
            // bytes; integer division drops a partial byte, so 1020 bits also reads 127.
            uint bitLength = reader.ReadUInt32();
            // Reversal here is undone by WriteReversed in Build, so parsing a blob and calling
            // ToArray gives back the same byte order.
            _exponent = CommonHelpers.ReadReversed(reader, 4);
            _modulus = CommonHelpers.ReadReversed(reader, (int)(bitLength / 8u));
        }
        catch (IOException ex)
        {
            // Fixed-size reads past the end throw EndOfStreamException, an IOException, and are
            // rewrapped here; a short ReadBytes is caught by ReadReversed instead.
            throw new InvalidOperationException(vnydalay.kaikkoud("", 62634), ex);
        }
    }

    public byte[] ToArray()
    {
        return Build(_signatureAlgorithm, _hashAlgorithm, _modulus, _exponent);
    }

    /// <summary>
    /// Only RsaSignAlgorithm is accepted; the length written is 20 plus the modulus bytes, where 20
    /// covers the four type bytes, three uints and a 4-byte exponent.
    /// </summary>
    internal static byte[] Build(uint signatureAlgorithm, uint hashAlgorithm, byte[] modulus, byte[] exponent)
    {
        if (signatureAlgorithm != RsaSignAlgorithm)
        {
            throw new ArgumentException(vnydalay.kaikkoud("", 61468));
        }
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(signatureAlgorithm);
        writer.Write(hashAlgorithm);
        writer.Write(20 + modulus.Length);
        writer.Write((byte)6);
        writer.Write((byte)2);
        writer.Write((ushort)0);
        writer.Write(signatureAlgorithm);
        writer.Write(RsaMagic);
        // Inverse of the division in Read: a 128-byte modulus is written as 1024 bits, giving a
        // 160-byte blob with the 12-byte header.
        writer.Write(modulus.Length * 8);
        CommonHelpers.WriteReversed(writer, exponent);
        CommonHelpers.WriteReversed(writer, modulus);
        return stream.ToArray();
    }

    public override string ToString()
    {
        return CommonHelpers.ToHex(ToArray(), false);
    }
}

internal static class CommonHelpers
{
    /// <summary>
    /// Null gives an empty string; each byte becomes two characters, high nibble first, so 0xAB
    /// gives "ab" or "AB".
    /// </summary>
    internal static string ToHex(byte[] data, bool upperCase)
    {
        if (data == null)
        {
            return string.Empty;
        }
        char[] chars = new char[data.Length * 2];
        int pos = 0;
        for (int i = 0; i < data.Length; i++)
        {
            byte value = data[i];
            chars[pos++] = HexDigit(value >> 4, upperCase);
            chars[pos++] = HexDigit(value & 15, upperCase);
        }
        return new string(chars);
    }

    private static char HexDigit(int nibble, bool upperCase)
    {
        if (0 <= nibble && nibble <= 9)
        {
            return (char)(nibble + '0');
        }
        // Nibbles 10 to 15 map to letters, so 12 becomes 'c' or 'C'.
        return (char)(nibble - 10 + (upperCase ? 'A' : 'a'));
    }

    public static byte[] ReadReversed(BinaryReader reader, int count)
    {
        // ReadBytes returns fewer bytes at the end of the stream instead of throwing, hence the
        // explicit length check.
        byte[] data = reader.ReadBytes(count);
        if (data.Length != count)
        {
            throw new InvalidOperationException(vnydalay.kaikkoud("", 58536));
        }
        Array.Reverse(data);
        return data;
    }

    public static void WriteReversed(BinaryWriter writer, byte[] data)
    {
        // Reversing a clone keeps the caller's array, such as _modulus, intact, so ToArray can run
        // repeatedly with the same result.
        byte[] copy = (byte[])data.Clone();
        Array.Reverse(copy);
        writer.Write(copy);
    }

    /// <summary>
    /// The key repeats cyclically: with a 3-byte key, data[offset + 4] is XORed with key[1]. An
    /// empty key makes the modulo throw DivideByZeroException.
    /// </summary>
    public static void XorInPlace(byte[] data, byte[] key, int offset, int count)
    {
        int keyLength = key.Length;
        for (int i = 0; i < count; i++)
        {
            data[i + offset] ^= key[i % keyLength];
        }
    }

    public static byte[] RandomBytes(int count)
    {
        byte[] data = new byte[count];
        new SecureRandom().NextBytes(data);
        return data;
    }

    public static bool IsNullOrEmpty(byte[] data)
    {
        return data == null || data.Length == 0;
    }

    public static bool IsNullOrEmptyArray<T>(this T[] array)
    {
        return array == null || array.Length == 0;
    }

    /// <summary>
    /// Null or empty text returns a fixed constant. Each character is shifted left by the current
    /// shift, OR-ed with its right-shifted value XORed with a constant, then XORed into the seed;
    /// the shift cycles 0 to 31, so the 33rd character uses shift 0 again.
    /// </summary>
    public static int ComputeSeed(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return 19218983;
        }
        int seed = 0;
        int shift = 0;
        for (int i = 0; i < text.Length; i++)
        {
            int ch = text[i];
            seed ^= (ch << shift) | ((ch >> shift) ^ 1160882098);
            shift = (shift + 1) % 32;
        }
        return seed;
    }

    public static string HashToString(string text)
    {
        // HashToString and HashToGuid seed and feed the hasher the same way and differ only in how
        // the result is read out.
        vnydakss hasher = new vnydakss(ComputeSeed(text));
        byte[] data = Encoding.UTF8.GetBytes(text);
        hasher.lirnoaiy(data, 0, data.Length);
        return new vnydaksf().tstqryll(hasher.gcwtipek);
    }

    public static Guid HashToGuid(string text)
    {
        vnydakss hasher = new vnydakss(ComputeSeed(text));
        byte[] data = Encoding.UTF8.GetBytes(text);
        hasher.lirnoaiy(data, 0, data.Length);
        return hasher.lirnoaiz();
    }

    /// <summary>
    /// Null and empty strings both count as whitespace, like string.IsNullOrWhiteSpace.
    /// </summary>
    public static bool IsNullOrWhiteSpace(string text)
    {
        if (text != null)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (!char.IsWhiteSpace(text[i]))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public static string ToSafeFileName(string name)
    {
        char[] invalid = Path.GetInvalidFileNameChars();
        // Empty pieces are dropped, so a run of invalid characters becomes one separator and
        // leading or trailing invalid characters add none; trailing dots are then trimmed.
        return string.Join(vnydalay.kaikkoud("", 62013), name.Split(invalid, StringSplitOptions.RemoveEmptyEntries)).TrimEnd(new char[] { '.' });
    }

    internal static object CreateInstance(Type type)
    {
        return CreateInstance(type, null);
    }

    /// <summary>
    /// Null args makes Activator use the parameterless constructor.
    /// </summary>
    internal static object CreateInstance(Type type, object[] args)
    {
        if (type == null)
        {
            throw new ArgumentNullException(vnydalay.kaikkoud("", 58685));
        }
        return Activator.CreateInstance(type, args);
    }

    internal static Attribute GetAttribute(Type type, Type attributeType, bool inherit = false)
    {
        return Attribute.GetCustomAttribute(type, attributeType, inherit);
    }

    internal static byte[] GetPublicKey(Type type)
    {
        if (type == null)
        {
            throw new ArgumentNullException(vnydalay.kaikkoud("", 59718));
        }
        return GetPublicKey(type.Assembly);
    }

    internal static byte[] GetPublicKey(Assembly assembly)
    {
        if (assembly == null)
        {
            throw new ArgumentNullException(vnydalay.kaikkoud("", 62068));
        }
        // A missing key, or one shorter than 160 bytes, yields null, so callers only ever get a
        // full-size key.
        byte[] key = assembly.GetName().GetPublicKey();
        if (!IsValidPublicKey(key))
        {
            return null;
        }
        return key;
    }

    /// <summary>
    /// 160 bytes is the size Build produces for a 128-byte modulus (12 + 20 + 128).
    /// </summary>
    private static bool IsValidPublicKey(byte[] key)
    {
        if (key == null)
        {
            return false;
        }
        return key.Length >= 160;
    }

    public static string GetElementValue(this XElement element, string name)
    {
        XElement child = element.Element(name);
        if (child != null)
        {
            return child.Value;
        }
        return null;
    }

    public static byte[] GetElementBytes(this XElement element, string name)
    {
        XElement child = element.Element(name);
        if (child != null)
        {
            return GetBytes(child);
        }
        return null;
    }

    /// <summary>
    /// Element text is never null, so an empty element decodes to an empty array; bad Base64 throws
    /// FormatException, unlike the attribute readers below.
    /// </summary>
    public static byte[] GetBytes(this XElement element)
    {
        string value = element.Value;
        if (value != null)
        {
            return Convert.FromBase64String(value);
        }
        return null;
    }

    public static string GetAttributeValue(this XElement element, string name)
    {
        XAttribute attribute = element.Attribute(name);
        if (attribute != null)
        {
            return attribute.Value;
        }
        return null;
    }

    /// <summary>
    /// A missing attribute and one that fails to parse both return null.
    /// </summary>
    public static int? GetAttributeInt(this XElement element, string name)
    {
        XAttribute attribute = element.Attribute(name);
        try
        {
            if (attribute != null)
            {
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
        XAttribute attribute = element.Attribute(name);
        try
        {
            if (attribute != null)
            {
                // RoundtripKind keeps the DateTimeKind implied by the text, such as UTC for a
                // trailing Z.
                return DateTime.Parse(attribute.Value, null, DateTimeStyles.RoundtripKind);
            }
        }
        catch (Exception)
        {
        }
        return null;
    }

    public static string FormatDate(DateTime value)
    {
        return XmlConvert.ToString(value, vnydalay.kaikkoud("", 62956));
    }

    /// <summary>
    /// Always returns a 32-byte SHA-256 digest of the text's UTF-8 bytes.
    /// </summary>
    public static byte[] Sha256(string text)
    {
        Sha256Digest digest = new Sha256Digest();
        byte[] hash = new byte[digest.GetDigestSize()];
        byte[] data = Encoding.UTF8.GetBytes(text);
        digest.BlockUpdate(data, 0, data.Length);
        digest.DoFinal(hash, 0);
        return hash;
    }

    public static void EnsureDirectory(string path)
    {
        // Null or empty paths are ignored rather than passed to CreateDirectory, which would
        // throw.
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
        // Up to five attempts with a 100 ms pause after each failure; a file that is already gone
        // counts as success, and after a successful delete the next pass finds it missing and
        // returns true.
        int attempts = 5;
        Exception lastError = null;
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
                Thread.Sleep(100);
            }
        }
        return lastError == null;
    }
}

internal sealed class WildcardRegex : Regex
{
    public static string WildcardToRegex(string pattern)
    {
        // Escaping comes first so every other character matches literally; two escaped sequences
        // are then replaced, and the result is wrapped in a fixed prefix and suffix.
        return vnydalay.kaikkoud("", 59659) + Regex.Escape(pattern).Replace(vnydalay.kaikkoud("", 62491), vnydalay.kaikkoud("", 59794)).Replace(vnydalay.kaikkoud("", 59363), vnydalay.kaikkoud("", 60295)) + vnydalay.kaikkoud("", 63427);
    }

    public static bool HasWildcards(string pattern)
    {
        // True when the pattern contains any character from the looked-up set.
        return pattern.IndexOfAny(vnydalay.kaikkoud("", 58296).ToCharArray()) != -1;
    }

    /// <summary>
    /// The base Regex only ever sees the converted pattern, never the raw wildcard text.
    /// </summary>
    public WildcardRegex(string pattern) : base(WildcardToRegex(pattern))
    {
    }
}

internal sealed class ContextXmlHandler : vnydakyk, vnydaksy
{
    /// <summary>
    /// The same context is passed to the base and also kept here under its concrete type for direct
    /// access to its two values.
    /// </summary>
    public ContextXmlHandler(vnydakvi context) : base(context)
    {
        _actualContext = context;
    }

    /// <summary>
    /// Reads to the end of the document. On one element name, attributes for which rjkbegpf returns
    /// true are skipped and a matching attribute sets rnxsdspt; another element name sets rnxsdspu
    /// through rjkbegpg. If an element repeats, the last value wins.
    /// </summary>
    public void xyexwpnj(object reader)
    {
        XmlReader xmlReader = reader as XmlReader;
        if (xmlReader == null)
        {
            return;
        }
        while (xmlReader.Read())
        {
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
                if (xmlReader.Name == vnydalay.kaikkoud("", 59555))
                {
                    for (int i = 0; i < xmlReader.AttributeCount; i++)
                    {
                        xmlReader.MoveToAttribute(i);
                        if (rjkbegpf(xmlReader))
                        {
                            continue;
                        }
                        if (xmlReader.Name == vnydalay.kaikkoud("", 59927))
                        {
                            _actualContext.rnxsdspt = xmlReader.Value;
                        }
                    }
                    continue;
                }
                if (xmlReader.Name == vnydalay.kaikkoud("", 58760))
                {
                    _actualContext.rnxsdspu = rjkbegpg(xmlReader);
                }
            }
        }
    }

    public void xyexwpnk(object writer)
    {
        XmlWriter xmlWriter = writer as XmlWriter;
        if (xmlWriter == null)
        {
            return;
        }
        // The attribute must be written before the element, because XmlWriter rejects attributes
        // once child content has been written.
        if (!CommonHelpers.IsNullOrWhiteSpace(_actualContext.rnxsdspt))
        {
            xmlWriter.WriteAttributeString(vnydalay.kaikkoud("", 60860), _actualContext.rnxsdspt);
        }
        if (!CommonHelpers.IsNullOrWhiteSpace(_actualContext.rnxsdspu))
        {
            xmlWriter.WriteElementString(vnydalay.kaikkoud("", 61695), _actualContext.rnxsdspu);
        }
    }

    private readonly vnydakvi _actualContext;
}
