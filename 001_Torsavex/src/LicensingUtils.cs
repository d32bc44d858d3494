/*
 * Static helpers for the licensing code: hex and reversed-byte conversion, repeating-key XOR,
 * string hashing that seeds the wohvulqi digest, pattern matching, XML readers, and builders that
 * copy exception, assembly, process and module details into wohvulsk objects. The methods share no
 * state and work only on their arguments. The hash and digest helpers encode input as UTF-8 before
 * feeding it in. The XML readers that take a name return null when the element or attribute is
 * absent, and the process builders swallow errors from properties that cannot be read.
 */
using System;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Torsavex.Licensing;

internal static class LicensingUtils
{
    /// <summary>
    /// Each byte becomes two characters, high nibble first, so {0xAF, 0x05} gives "AF05" or "af05";
    /// a null array gives an empty string rather than throwing.
    /// </summary>
    internal static string ToHexString(byte[] bytes, bool upperCase)
    {
        if (bytes == null) { return string.Empty; }
        int index = 0;
        char[] chars = new char[bytes.Length * 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            byte b = bytes[i];
            chars[index++] = LicensingUtils.GetHexChar(b >> 4, upperCase);
            chars[index++] = LicensingUtils.GetHexChar(b & 15, upperCase);
        }
        return new string(chars);
    }
    private static char GetHexChar(int value, bool upperCase)
    {
        // Values 0–9 map to digits; 10–15 map from 'A' (0x41) or 'a' (0x61), so 12 gives 'C' or
        // 'c'. Only 0–15 are meaningful here.
        if (0 <= value && value <= 9) { return (char)('0' + value); }
        return (char)(value - 10 + (upperCase ? 0x41 : 0x61));
    }
    public static byte[] ReadReversed(BinaryReader reader, int count)
    {
        // ReadBytes returns fewer bytes at end of stream instead of throwing, so the length check
        // turns a short read into an exception; the bytes are then flipped, {1,2,3} becoming
        // {3,2,1}.
        byte[] bytes = reader.ReadBytes(count);
        if (bytes.Length != count) { throw new InvalidOperationException(wohvumdg.wwilrnpc("", 63200)); }
        Array.Reverse(bytes); return bytes;
    }
    public static void WriteReversed(BinaryWriter writer, byte[] data)
    {
        // The clone keeps the caller's array in its original order; only the copy is reversed
        // before writing.
        byte[] bytes = (byte[])data.Clone();
        Array.Reverse(bytes); writer.Write(bytes);
    }
    /// <summary>
    /// The key repeats over the range: with key {0x0F, 0xF0} and count 3, bytes offset..offset+2
    /// are XORed with 0x0F, 0xF0, 0x0F. Applying the same call twice restores the data. An empty
    /// key with a positive count divides by zero, and offset+count must lie within data.
    /// </summary>
    public static void XorBytes(byte[] data, byte[] key, int offset, int count)
    {
        int keyLength = key.Length;
        for (int i = 0; i < count; i++)
        {
            data[i + offset] ^= key[i % keyLength];
        }
    }
    public static byte[] GetRandomBytes(int length)
    {
        byte[] bytes = new byte[length];
        new wohvulwn().NextBytes(bytes); return bytes;
    }
    public static bool IsNullOrEmpty(byte[] bytes) { return bytes == null || bytes.Length == 0; }
    public static bool IsNullOrEmptyArray<T>(this T[] array) { return array == null || array.Length == 0; }

    public static bool MatchesAny(List<string> patterns, string value, StringComparison comparison)
    {
        // An empty or null pattern list means no filter, so every value matches.
        if (patterns == null || patterns.Count == 0) { return true; }
        foreach (string pattern in patterns)
        {
            Regex regex = null;
            // A pattern is also compiled as a regex only when wohvulst.ffnwaurs accepts it; an
            // Ordinal comparison gives a case-sensitive regex, and any other comparison gives
            // IgnoreCase.
            if (wohvulst.ffnwaurs(pattern))
            {
                if (comparison == StringComparison.Ordinal) { regex = new wohvulst(pattern); }
                else { regex = new wohvulst(pattern, RegexOptions.IgnoreCase); }
            }
            // The literal comparison is tried first, so a pattern such as "a.b" matches the exact
            // text "a.b" even when it would also be read as a regex. A null value reaching IsMatch
            // throws.
            if (string.Equals(pattern, value, comparison)) { return true; }
            if (regex != null) { if (regex.IsMatch(value)) { return true; } }
        }
        return false;
    }
    public static int GetStringHash(string value)
    {
        // Null and empty input share one fixed hash instead of running the loop.
        if (string.IsNullOrEmpty(value)) { return 19218983; }
        int hash = 0;
        int shift = 0;
        for (int i = 0; i < value.Length; i++)
        {
            int ch = value[i];
            // By C# precedence this is (ch << shift) | ((ch >> shift) ^ 1160882098); the shift
            // grows by one per character and wraps after 31, so the same characters in another
            // order usually give another hash.
            hash ^= ch << shift | ch >> shift ^ 1160882098;
            shift = (shift + 1) % 32;
        }
        return hash;
    }
    public static string GetBase32Hash(string value)
    {
        // The digest is seeded from GetStringHash and then fed the UTF-8 bytes; unlike
        // GetStringHash, a null value throws at GetBytes.
        wohvulqi digest = new wohvulqi(LicensingUtils.GetStringHash(value));
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
        digest.hdnriwuj(bytes, 0, bytes.Length);
        return new Base32Encoding().Encode(digest.cyohkbss);
    }
    public static Guid GetStringGuid(string value)
    {
        // Same seeding and input as GetBase32Hash, but the result is taken from hdnriwuk as a Guid
        // instead of being Base32-encoded from cyohkbss.
        wohvulqi digest = new wohvulqi(LicensingUtils.GetStringHash(value));
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
        digest.hdnriwuj(bytes, 0, bytes.Length);
        return digest.hdnriwuk();
    }
    public static bool IsNullOrWhiteSpace(string value)
    {
        // Null counts as whitespace, as does "", while "  a" returns false on its third character.
        if (value != null)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (!char.IsWhiteSpace(value[i])) { return false; }
            }
        }
        return true;
    }

    public static string Truncate(string value, int maxLength)
    {
        if (value == null) { return null; }
        // Trimming happens before the length test, and the appended suffix is added after cutting,
        // so the result can be longer than maxLength. A negative maxLength makes Substring throw.
        value = value.Trim();
        if (value.Length > maxLength) { value = value.Substring(0, maxLength) + wohvumdg.wwilrnpc("", 58684); }
        return value;
    }
    public static string ToCamelCase(string value)
    {
        // Only a single leading capital is lowered: "Name" becomes "name", "A" becomes "a", while
        // "ID" and "name" come back unchanged.
        if (string.IsNullOrEmpty(value) || char.IsLower(value, 0)) { return value; }
        if (value.Length > 1 && char.IsUpper(value, 1)) { return value; }
        return char.ToLowerInvariant(value[0]).ToString() + value.Substring(1);
    }
    public static string ToFileName(string value)
    {
        char[] invalidChars = Path.GetInvalidFileNameChars();
        // Splitting on invalid characters with RemoveEmptyEntries removes them and collapses runs
        // of them into one separator; trailing dots are trimmed afterwards. A null value throws.
        return string.Join(wohvumdg.wwilrnpc("", 60771), value.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries)).TrimEnd(new char[] { '.' });
    }
    internal static object CreateInstance(Type type) { return LicensingUtils.CreateInstance(type, null); }
    internal static object CreateInstance(Type type, object[] args)
    {
        if (type == null) { throw new ArgumentNullException(wohvumdg.wwilrnpc("", 59145)); }
        // With null args Activator uses the parameterless constructor.
        return Activator.CreateInstance(type, args);
    }
    /// <summary>
    /// Returns null when the attribute is absent; more than one matching attribute makes
    /// GetCustomAttribute throw.
    /// </summary>
    internal static Attribute GetAttribute(Type type, Type attributeType, bool inherit = false) { return Attribute.GetCustomAttribute(type, attributeType, inherit); }

    internal static byte[] GetPublicKey(Type type)
    {
        if (type == null) { throw new ArgumentNullException(wohvumdg.wwilrnpc("", 59925)); }
        return LicensingUtils.GetPublicKey(type.Assembly);
    }
    internal static byte[] GetPublicKey(Assembly assembly)
    {
        if (assembly == null) { throw new ArgumentNullException(wohvumdg.wwilrnpc("", 60127)); }
        // Keys shorter than 160 bytes, including the empty key of an assembly without a strong
        // name, are reported as null.
        byte[] publicKey = assembly.GetName().GetPublicKey();
        if (!LicensingUtils.IsValidPublicKey(publicKey)) { return null; }
        return publicKey;
    }
    private static bool IsValidPublicKey(byte[] publicKey) { return publicKey != null && publicKey.Length >= 160; }
    public static string GetElementValue(this XElement element, string name) { XElement child = element.Element(name); if (child != null) { return child.Value; } return null; }
    public static byte[] GetElementBytes(this XElement element, string name) { XElement child = element.Element(name); if (child != null) { return child.GetBase64Value(); } return null; }
    /// <summary>
    /// Malformed Base64 throws FormatException here, unlike the numeric and date readers below,
    /// which swallow parse errors.
    /// </summary>
    public static byte[] GetBase64Value(this XElement element) { string value = element.Value; if (value != null) { return Convert.FromBase64String(value); } return null; }
    public static string GetAttributeValue(this XElement element, string name) { XAttribute attribute = element.Attribute(name); if (attribute != null) { return attribute.Value; } return null; }
    public static int? GetAttributeInt32(this XElement element, string name)
    {
        XAttribute attribute = element.Attribute(name);
        try
        {
            // A value that XmlConvert cannot parse is treated like a missing attribute, so both
            // give null.
            if (attribute != null) { return XmlConvert.ToInt32(attribute.Value); }
        }
        catch (Exception)
        { }
        return new int?();
    }
    /// <summary>
    /// RoundtripKind keeps the Kind implied by the text, so a trailing Z gives a UTC value instead
    /// of converting to local time.
    /// </summary>
    public static DateTime? GetAttributeDateTime(this XElement element, string name) { XAttribute attribute = element.Attribute(name); try { if (attribute != null) { return DateTime.Parse(attribute.Value, null, DateTimeStyles.RoundtripKind); } } catch (Exception) { } return new DateTime?(); }

    public static string ToXmlDateString(DateTime date)
    {
        return XmlConvert.ToString(date, wohvumdg.wwilrnpc("", 61643));
    }
    public static wohvulsk ExceptionToData(Exception exception, bool includeInner = true, bool includeStackTrace = true)
    {
        wohvulsk data = new wohvulsk();
        data.jdivnnrg(wohvumdg.wwilrnpc("", 59120), exception.Message);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 61960), exception.GetType().FullName);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 63102), exception.Source);
        if (includeStackTrace) data.jdivnnrg(wohvumdg.wwilrnpc("", 59674), LicensingUtils.SplitLines(exception.StackTrace));
        if (includeInner)
        {
            if (exception.InnerException != null)
            {
                // The inner chain is walked here and flattened into one list; each entry is built
                // with includeInner false so it does not repeat the rest of the chain beneath it.
                wohvulsj innerList = new wohvulsj();
                Exception inner = exception.InnerException;
                while (inner != null)
                {
                    innerList.Add(LicensingUtils.ExceptionToData(inner, false, true));
                    inner = inner.InnerException;
                }
                data.jdivnnrg(wohvumdg.wwilrnpc("", 63325), innerList);
            }
        }
        return data;
    }
    private static string[] SplitLines(string value)
    {
        // Null or empty stack traces yield null, and blank lines are dropped from the split.
        if (string.IsNullOrEmpty(value)) { return null; }
        return value.Split(new string[] { wohvumdg.wwilrnpc("", 61297), wohvumdg.wwilrnpc("", 57486) }, StringSplitOptions.RemoveEmptyEntries);
    }
    public static wohvulsk AssemblyToData(Assembly assembly)
    {
        wohvulsk data = new wohvulsk(); data.jdivnnrg(wohvumdg.wwilrnpc("", 58459), assembly.FullName);
        // Assemblies loaded from memory have an empty Location, so file version lookup is skipped;
        // lookup failures are ignored and the other fields are still written.
        if (!string.IsNullOrEmpty(assembly.Location))
        {
            try
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                data.jdivnnri(wohvumdg.wwilrnpc("", 61144), versionInfo.FileVersion);
            }
            catch (Exception) { }
        }
        data.jdivnnrg(wohvumdg.wwilrnpc("", 58833), assembly.IsFullyTrusted);
        return data;
    }
    public static wohvulsk ProcessToData(Process process, bool includeModules = false)
    {
        wohvulsk data = new wohvulsk();
        data.jdivnnrg(wohvumdg.wwilrnpc("", 62590), process.Id);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 59271), process.SessionId);
        data.jdivnnri(wohvumdg.wwilrnpc("", 57614), process.ProcessName);
        // MainModule and StartInfo can throw, for instance for another user's process or one that
        // has exited; one try covers both, so a MainModule failure also skips the StartInfo
        // fields.
        try
        {
            if (process.MainModule != null)
            {
                ProcessModule mainModule = process.MainModule;
                data.jdivnnri(wohvumdg.wwilrnpc("", 61971), mainModule.FileName);
                data.jdivnnri(wohvumdg.wwilrnpc("", 62535), mainModule.FileVersionInfo?.FileVersion);
            }
            if (process.StartInfo != null)
            {
                ProcessStartInfo startInfo = process.StartInfo;
                data.jdivnnri(wohvumdg.wwilrnpc("", 62303), startInfo.Arguments);
                data.jdivnnri(wohvumdg.wwilrnpc("", 61440), startInfo.UserName);
                data.jdivnnri(wohvumdg.wwilrnpc("", 63441), startInfo.WorkingDirectory);
            }
        }
        catch (Exception) { }
        data.jdivnnri(wohvumdg.wwilrnpc("", 59952), process.MainWindowTitle);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 60880), process.Responding);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 59180), process.HandleCount);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 62841), process.Threads.Count);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 57974), process.BasePriority);
        // PriorityClass, StartTime, exit details and processor times can throw for processes
        // without access or that have exited; a throw skips the remaining values in this block but
        // not the memory counters that follow.
        try
        {
            data.jdivnnrg(wohvumdg.wwilrnpc("", 61018), process.PriorityClass);
            data.jdivnnrg(wohvumdg.wwilrnpc("", 57427), process.StartTime);
            data.jdivnnrg(wohvumdg.wwilrnpc("", 58987), process.HasExited);
            // ExitCode and ExitTime are only read when the process has exited, since reading them
            // earlier throws.
            if (process.HasExited)
            {
                data.jdivnnrg(wohvumdg.wwilrnpc("", 63471), process.ExitCode);
                data.jdivnnrg(wohvumdg.wwilrnpc("", 59323), process.ExitTime);
            }
            data.jdivnnrg(wohvumdg.wwilrnpc("", 57940), process.TotalProcessorTime);
            data.jdivnnrg(wohvumdg.wwilrnpc("", 63524), process.UserProcessorTime);
        }
        catch (Exception) { }
        data.jdivnnrg(wohvumdg.wwilrnpc("", 60736), process.PrivateMemorySize64);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 62585), process.WorkingSet64);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 58484), process.PeakWorkingSet64);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 57373), process.PagedMemorySize64);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 58888), process.PeakPagedMemorySize64);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 57925), process.VirtualMemorySize64);
        data.jdivnnrg(wohvumdg.wwilrnpc("", 62589), process.PeakVirtualMemorySize64);
        if (includeModules)
        {
            if (process.Modules != null)
            {
                ProcessModuleCollection modules = process.Modules;
                wohvulsj moduleList = new wohvulsj();
                for (int i = 0; i < modules.Count; i++)
                {
                    ProcessModule module = modules[i];
                    // Each module has its own try, so one unreadable module is dropped without
                    // losing the others; the main module is skipped by a reference comparison with
                    // MainModule.
                    try
                    {
                        if (module != process.MainModule)
                        {
                            moduleList.Add(LicensingUtils.ModuleToData(module));
                        }
                    }
                    catch { }
                }
                data.jdivnnrg(wohvumdg.wwilrnpc("", 60998), moduleList);
            }
        }
        return data;
    }
    public static wohvulsk ModuleToData(ProcessModule module)
    {
        wohvulsk data = new wohvulsk();
        data.jdivnnrg(wohvumdg.wwilrnpc("", 58337), module.FileName);
        data.jdivnnri(wohvumdg.wwilrnpc("", 62462), module.FileVersionInfo?.FileVersion);
        // The base address is written as a prefix plus the pointer formatted with the given format
        // string.
        data.jdivnnri(wohvumdg.wwilrnpc("", 63207), wohvumdg.wwilrnpc("", 58578) + module.BaseAddress.ToString(wohvumdg.wwilrnpc("", 57974)));
        return data;
    }
    public static byte[] ComputeDigest(string value)
    {
        // The result buffer is sized from xqmvhoac before hashing; the input must be passed to
        // xqmvhoaf before xqmvhoag writes the final digest into the buffer at offset 0.
        wohvulyy digest = new wohvulyy(); byte[] result = new byte[digest.xqmvhoac()];
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
        digest.xqmvhoaf(bytes, 0, bytes.Length);
        digest.xqmvhoag(result, 0);
        return result;
    }
    public static void EnsureDirectory(string path)
    {
        if (string.IsNullOrEmpty(path)) { return; }
        // CreateDirectory also creates missing parent folders, so a nested path is built in one
        // call.
        if (Directory.Exists(path) == true)
        {
            return;
        }
        Directory.CreateDirectory(path);
    }
    public static bool TryDeleteFile(string path)
    {
        // Up to five attempts are made, 100 ms apart, to ride out files briefly locked by another
        // handle; a missing file counts as success.
        int attempts = 5;
        Exception lastError = null;
        while (attempts-- > 0)
        {
            try
            {
                if (File.Exists(path) == false) { return true; }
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
