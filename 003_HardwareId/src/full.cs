/*
 * Shared helpers plus XML serializers and a license data holder. Utilities covers in-place XOR
 * masking, random bytes, null and empty checks, string hashing through qqdebwaf, XElement reads
 * with null or default on absence, and file-system retries. Each serializer takes one owner object
 * in its constructor and moves that object's fields to or from XML: vedbmswr reads with an
 * XmlReader and vedbmsws writes with an XmlWriter. LicenseData holds license values and creates
 * its collections when it is constructed, so the collection getters return non-null lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using Org.BouncyCastle.Security;

#pragma warning disable
internal static class Utilities
{
    /// <summary>
    /// XORs data[offset..offset+count) in place, with the key repeating from key[0] at the offset.
    /// For example, with a 3-byte key and count 5, the bytes get key[0], key[1], key[2], key[0],
    /// key[1]. Running it again with the same key restores the data. An empty key throws
    /// DivideByZeroException from the modulo, and offset+count beyond data.Length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static void XorWithKey(
        byte[] data,
        byte[] key,
        int offset,
        int count)
    {
        int keyLength = key.Length;
        for (int index = 0; index < count; index++)
            data[index + offset] ^= key[index % keyLength];
    }

    /// <summary>
    /// Each call fills the buffer from a new BouncyCastle SecureRandom. Length 0 returns an empty
    /// array and a negative length throws OverflowException.
    /// </summary>
    public static byte[] GenerateRandomBytes(int length)
    {
        byte[] buffer = new byte[length];
        new SecureRandom().NextBytes(buffer);
        return buffer;
    }

    /// <summary>
    /// Returns true for null or a zero-length array. It does the same as the generic IsNullOrEmpty
    /// below, limited to byte arrays.
    /// </summary>
    public static bool IsNullOrEmptyBytes(byte[] data)
    {
        int isPresent;
        if (data == null)
            isPresent = 0;
        else
            isPresent = 1;

        return ((isPresent == 0) || (data.Length == 0));
    }

    public static bool IsNullOrEmpty<T>(this T[] items)
    {
        int isPresent;
        if (items == null)
            isPresent = 0;
        else
            isPresent = 1;

        return ((isPresent == 0) || (items.Length == 0));
    }

    /// <summary>
    /// Builds an int seed from the characters of the text. Null or empty text always gives the
    /// fixed value 19218983.
    /// </summary>
    public static int ComputeSeed(string text)
    {
        int hasText;
        if (string.IsNullOrEmpty(text))
            hasText = 0;
        else
            hasText = 1;

        if (hasText == 0)
            return 19218983;

        int result = 0;
        int shift = 0;
        for (int index = 0; index < text.Length; index++)
        {
            int character = text[index];
            // By C# precedence, shifts bind before ^, and ^ binds before |, so this is (c <<
            // shift) | ((c >> shift) ^ constant), XORed into result. At shift 0 both shifts leave
            // the character unchanged.
            result ^= character << shift |
                character >> shift ^ 1160882098;
            // The shift count cycles 0..31. The third character uses shift 2, and character 33
            // goes back to shift 0.
            shift = (shift + 1) % 32;
        }

        return result;
    }

    /// <summary>
    /// Seeds qqdebwaf from ComputeSeed of the same text, feeds it the full UTF-8 bytes, and formats
    /// qgoarwpz through qqdebvzv. Null text passes ComputeSeed but then throws
    /// ArgumentNullException in Encoding.UTF8.GetBytes.
    /// </summary>
    public static string HashToString(string text)
    {
        qqdebwaf hasher = new qqdebwaf(ComputeSeed(text));
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        hasher.yonmprms(bytes, 0, bytes.Length);
        return new qqdebvzv().tixqiepq(hasher.qgoarwpz);
    }

    /// <summary>
    /// Hashes the same way as HashToString but returns the Guid from yonmprmt, so equal text always
    /// yields an equal Guid.
    /// </summary>
    public static Guid HashToGuid(string text)
    {
        qqdebwaf hasher = new qqdebwaf(ComputeSeed(text));
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        hasher.yonmprms(bytes, 0, bytes.Length);
        return hasher.yonmprmt();
    }

    /// <summary>
    /// Empty strings return true because the loop never runs, and so do null strings and strings
    /// made only of whitespace.
    /// </summary>
    public static bool IsNullOrWhiteSpace(string text)
    {
        if (text == null)
            return true;

        for (int index = 0; index < text.Length; index++)
        {
            if (!char.IsWhiteSpace(text[index]))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Removes every character the platform rejects in file names by splitting on them and joining
    /// the pieces, then trims trailing dots. Where ':' and '?' are invalid, "a:b?.txt." becomes
    /// "ab.txt". Null name throws NullReferenceException.
    /// </summary>
    public static string ToSafeFileName(string name)
    {
        char[] invalidChars = Path.GetInvalidFileNameChars();
        return string.Join(
                   string.Empty,
                   name.Split(
                       invalidChars,
                       StringSplitOptions.RemoveEmptyEntries)).
               TrimEnd('.');
    }

    internal static object CreateInstance(Type type)
    {
        return CreateInstance(type, null);
    }

    /// <summary>
    /// A null type throws ArgumentNullException with an empty parameter name. With null arguments,
    /// Activator uses the parameterless constructor, and it throws if no constructor matches.
    /// </summary>
    internal static object CreateInstance(Type type,
                                          object[] arguments)
    {
        int hasType;
        if (type == (Type)null)
            hasType = 0;
        else
            hasType = 1;

        if (hasType == 0)
            throw new ArgumentNullException(
                string.Empty);
        return Activator.CreateInstance(type, arguments);
    }

    internal static Attribute GetAttribute(Type type,
                                           Type attributeType,
                                           bool inherit = false)
    {
        return Attribute.GetCustomAttribute(type, attributeType, inherit);
    }

    /// <summary>
    /// Returns null when the child element is absent, so callers can tell a missing element from an
    /// empty one, which returns "".
    /// </summary>
    public static string GetElementValue(this XElement parent,
                                         string name)
    {
        XElement element = parent.Element(name);
        int isMissing;
        if (element != null)
            isMissing = 0;
        else
            isMissing = 1;

        if (isMissing == 0)
            return element.Value;

        return null;
    }

    /// <summary>
    /// Decodes the child element's text as Base64. Invalid Base64 throws FormatException, which is
    /// not caught here.
    /// </summary>
    public static byte[] GetElementBytes(this XElement parent,
                                         string name)
    {
        XElement element = parent.Element(name);
        int isMissing;
        if (element != null)
            isMissing = 0;
        else
            isMissing = 1;

        if (isMissing == 0)
            return GetBase64Value(element);

        return null;
    }

    public static byte[] GetBase64Value(this XElement element)
    {
        string text = element.Value;
        int isMissing;
        if (text != null)
            isMissing = 0;
        else
            isMissing = 1;

        if (isMissing == 0)
            return Convert.FromBase64String(text);

        return null;
    }

    public static string GetAttributeValue(this XElement element,
                                           string name)
    {
        XAttribute attribute = element.Attribute(name);
        int isMissing;
        if (attribute != (XAttribute)null)
            isMissing = 0;
        else
            isMissing = 1;

        if (isMissing == 0)
            return attribute.Value;

        return null;
    }

    /// <summary>
    /// Returns null when the attribute is missing and also when XmlConvert rejects the text,
    /// because every exception is swallowed.
    /// </summary>
    public static int? GetAttributeInt(this XElement element,
                                       string name)
    {
        XAttribute attribute = element.Attribute(name);
        try
        {
            int isMissing;
            if (attribute != (XAttribute)null)
                isMissing = 0;
            else
                isMissing = 1;

            if (isMissing == 0)
                return XmlConvert.ToInt32(attribute.Value);
        }
        catch (Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// RoundtripKind keeps the DateTimeKind given by a 'Z' or offset suffix. The null provider
    /// means the current culture. Any parse failure yields null instead of an exception.
    /// </summary>
    public static DateTime? GetAttributeDateTime(this XElement element,
                                                 string name)
    {
        XAttribute attribute = element.Attribute(name);
        try
        {
            int isMissing;
            if (attribute != (XAttribute)null)
                isMissing = 0;
            else
                isMissing = 1;

            if (isMissing == 0)
                return DateTime.Parse(
                    attribute.Value,
                    null,
                    DateTimeStyles.
                    RoundtripKind);
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static string FormatDateTime(DateTime value)
    {
        return XmlConvert.ToString(value, string.Empty);
    }

    /// <summary>
    /// Null or empty paths and existing directories are left alone. Despite its name, exists is 0
    /// when the directory is present.
    /// </summary>
    public static void EnsureDirectory(string path)
    {
        int hasPath;
        if (string.IsNullOrEmpty(path))
            hasPath = 0;
        else
            hasPath = 1;

        if (hasPath == 0)
            return;
        int exists;
        if (Directory.Exists(path))
            exists = 0;
        else
            exists = 1;

        if (exists == 0)
            return;
        Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Up to five attempts, sleeping 100 ms after each failure. After a successful delete the next
    /// pass finds the file gone and returns true. If all five attempts throw, it returns false.
    /// </summary>
    public static bool TryDeleteFile(string path)
    {
        int attempts = 5;
        Exception lastError = null;
        while (attempts-- > 0)
            try
            {
                int fileExists;
                if (!File.Exists(path))
                    fileExists = 0;
                else
                    fileExists = 1;

                if (fileExists == 0)
                    return true;
                File.Delete(path);
            }
            catch (Exception error)
            {
                lastError = error;
                System.Threading.Thread.Sleep(100);
            }

        return lastError == null;
    }
}

/// <summary>
/// Maps the owner's ydyaegvf to the Id attribute and ydyaegvg to the Name element.
/// </summary>
internal sealed class IdentitySerializer : qqdebwdl, qqdebwal
{
    private readonly qqdebwce target;
    public IdentitySerializer(qqdebwce owner) : base(owner)
    {
        target = owner;
    }

    /// <summary>
    /// Reads to the end of the reader and only looks at element nodes. A source that is not an
    /// XmlReader is ignored.
    /// </summary>
    public void vedbmswr(object source)
    {
        XmlReader reader = source as XmlReader;
        if (reader == null)
            return;

        while (reader.Read())
        {
            if (reader.NodeType != XmlNodeType.Element)
                continue;

            if (reader.Name == "Operands")
            {
                for (int index = 0; index < reader.AttributeCount; index++)
                {
                    reader.MoveToAttribute(index);
                    // Only attributes for which the inherited wgxehunw returns false are examined,
                    // and only an "Id" attribute on an "Operands" element sets ydyaegvf.
                    if (!wgxehunw(reader) && reader.Name == "Id")
                        target.ydyaegvf = reader.Value;
                }
            }
            else if (reader.Name == "Name")
            {
                target.ydyaegvg = wgxehunx(reader);
            }
        }
    }

    /// <summary>
    /// The Id attribute is written before the Name element because XmlWriter throws
    /// InvalidOperationException if an attribute follows element content. Null or whitespace values
    /// are left out.
    /// </summary>
    public void vedbmsws(object destination)
    {
        XmlWriter writer = destination as XmlWriter;

        int isPresent;
        if (writer == null)
            isPresent = 0;
        else
            isPresent = 1;

        if (isPresent == 0)
            return;
        if (!Utilities.IsNullOrWhiteSpace(target.ydyaegvf))
            writer.WriteAttributeString("Id",
                                        target.ydyaegvf);
        if (!Utilities.IsNullOrWhiteSpace(target.ydyaegvg))
            writer.WriteElementString("Name",
                                      target.ydyaegvg);
    }
}

internal sealed class OptionsSerializer : qqdebwdl, qqdebwal
{
    private readonly qqdebwcf target;
    public OptionsSerializer(qqdebwcf owner) : base(owner)
    {
        target = owner;
    }

    /// <summary>
    /// Only attributes of "Options" elements are read, and those the inherited wgxehunw flags are
    /// skipped.
    /// </summary>
    public void vedbmswr(object source)
    {
        XmlReader reader = source as XmlReader;
        if (reader == null)
            return;

        while (reader.Read())
        {
            if (reader.NodeType != XmlNodeType.Element)
                continue;

            if (reader.Name != "Options")
                continue;

            for (int index = 0; index < reader.AttributeCount; index++)
            {
                reader.MoveToAttribute(index);
                if (wgxehunw(reader))
                    continue;

                string name = reader.Name;
                if (name == "DELETEUNTIL")
                    target.tiomqdqu = reader.Value;
                else if (name == "DELETEUNREGUNTIL")
                    target.tiomqdqv = reader.Value;
                else if (name == "NAGSCREEN")
                    target.tiomqdqv = reader.Value;
            }
        }
    }

    /// <summary>
    /// Writes attributes only, so the caller must have an element start tag open on the writer.
    /// Null or whitespace values are left out.
    /// </summary>
    public void vedbmsws(object destination)
    {
        XmlWriter writer = destination as XmlWriter;

        int isPresent;
        if (writer == null)
            isPresent = 0;
        else
            isPresent = 1;

        if (isPresent == 0)
            return;
        if (!Utilities.
                IsNullOrWhiteSpace(target.
                                   tiomqdqu))
            writer.WriteAttributeString(
                "DELETEUNTIL",
                target.tiomqdqu);
        if (!Utilities.IsNullOrWhiteSpace(target.tiomqdqv))
            writer.WriteAttributeString(
                "NAGSCREEN",
                target.tiomqdqv);
    }
}

internal sealed class PermissionSerializer : qqdebwdl, qqdebwal
{
    private readonly qqdebwcg target;
    public PermissionSerializer(qqdebwcg owner) : base(owner)
    {
        target = owner;
    }

    /// <summary>
    /// Attributes of "Permission" are passed through wgxehunw but are not stored. "Perm" text goes
    /// to xgbgcisv. Non-blank "Key" text is Base64-decoded into xgbgcisw and throws FormatException
    /// if invalid.
    /// </summary>
    public void vedbmswr(object source)
    {
        XmlReader reader = source as XmlReader;
        if (reader == null)
            return;

        while (reader.Read())
        {
            if (reader.NodeType != XmlNodeType.Element)
                continue;

            if (reader.Name == "Permission")
            {
                for (int index = 0; index < reader.AttributeCount; index++)
                {
                    reader.MoveToAttribute(index);
                    wgxehunw(reader);
                }
            }
            else if (reader.Name == "Perm")
            {
                target.xgbgcisv = wgxehunx(reader);
            }
            else if (reader.Name == "Key")
            {
                string keyText = wgxehunx(reader);
                if (!Utilities.IsNullOrWhiteSpace(keyText))
                {
                    target.xgbgcisw =
                        Convert.FromBase64String(keyText);
                }
            }
        }
    }

    /// <summary>
    /// Writes the Perm element, then the Key element as Base64 only when the key is non-null and
    /// non-empty.
    /// </summary>
    public void vedbmsws(object destination)
    {
        XmlWriter writer = destination as XmlWriter;

        int isPresent;
        if (writer == null)
            isPresent = 0;
        else
            isPresent = 1;

        if (isPresent == 0)
            return;
        if (!Utilities.IsNullOrWhiteSpace(target.xgbgcisv))
            writer.WriteElementString("Perm",
                                      target.xgbgcisv);
        // hasKey is 0 when a key is present, so the block below runs only for a non-null key.
        int hasKey;
        if (target.xgbgcisw != null)
            hasKey = 0;
        else
            hasKey = 1;

        if (hasKey == 0)
        {
            int isNotEmpty;
            if (target.xgbgcisw.Length != 0)
                isNotEmpty = 0;
            else
                isNotEmpty = 1;

            if (isNotEmpty == 0)
                writer.WriteElementString(
                    "Key",
                    Convert.ToBase64String(
                        target.xgbgcisw));
        }
    }
}

/// <summary>
/// Most fields default to null, except customerName, which is set to "". The collections and
/// hardwareIds are created by Initialize before either constructor returns.
/// </summary>
internal sealed class LicenseData : qqdebwak
{
    private string customerName;
    private DateTime? updateUntil;
    private DateTime? subscriptionUntil;
    private DateTime? softExpire;
    private string productName;
    private int? numberSeats;
    private string licenseKey;
    private qqdebwbe tagProperties;
    private qqdebwbu timeProtection;
    private ICollection<string> guids;
    private ICollection<string> features;
    private ICollection<qqdebwac> clauses;
    private ICollection<qqdebwad> permissions;
    private qqdebwcz hardwareIds;
    /// <summary>
    /// Captured once at construction in UTC.
    /// </summary>
    private DateTime createdUtc = DateTime.UtcNow;

    public LicenseData()
    {
        licenseKey = string.Empty;

        // Initialize must run in every constructor, because the collection properties have no
        // setters and callers add to the lists they return.
        Initialize();
    }

    internal LicenseData(string key)
    {
        licenseKey = key;
        Initialize();
    }

    private void Initialize()
    {
        customerName = string.Empty;
        guids = new List<string>();
        features = new List<string>();
        clauses = new List<qqdebwac>();
        permissions = new List<qqdebwad>();
        // qqdebwcz receives this instance as its owner and is exposed through HWID.
        hardwareIds = new qqdebwcz(this);
    }

    /// <summary>
    /// The finalizer only clears the key reference, and ReleaseKey ignores its disposing flag.
    /// </summary>
    ~LicenseData()
    {
        ReleaseKey(false);
    }

    private void ReleaseKey(bool disposing)
    {
        licenseKey = null;
    }

    public string LicenseKey
    {
        get { return licenseKey; }
    }

    public string CUSTOMERNAME
    {
        get { return customerName; }

        set { customerName = value; }
    }

    public string PRODUCTNAME
    {
        get { return productName; }

        set { productName = value; }
    }

    public int? NUMBERSEATS
    {
        get { return numberSeats; }

        set { numberSeats = value; }
    }

    public DateTime? UPDATEUNTIL
    {
        get { return updateUntil; }

        set { updateUntil = value; }
    }

    public DateTime? SUBSCRIPTIONUNTIL
    {
        get { return subscriptionUntil; }

        set { subscriptionUntil = value; }
    }

    public DateTime? SOFTEXPIRE
    {
        get { return softExpire; }

        set { softExpire = value; }
    }

    public qqdebwbe TAGPROPERTIES
    {
        get { return tagProperties; }
        set { tagProperties = value; }
    }

    public qqdebwbu TIMEPROTECTION
    {
        get { return timeProtection; }
        set { timeProtection = value; }
    }

    /// <summary>
    /// This getter and the next three hand out the live list, so changes by a caller are kept in
    /// this object.
    /// </summary>
    public ICollection<string> GUIDS
    {
        get { return guids; }
    }

    public ICollection<string> FEATURES
    {
        get { return features; }
    }

    public ICollection<qqdebwac> CLAUSES
    {
        get { return clauses; }
    }

    public ICollection<qqdebwad> PERMISSIONS
    {
        get { return permissions; }
    }

    /// <summary>
    /// Exposes the qqdebwcz instance through its ICollection&lt;qqdebwcb&gt; interface, so it is
    /// the same object on every call.
    /// </summary>
    public ICollection<qqdebwcb> HWID
    {
        get { return hardwareIds; }
    }
}
