/*
 * Groups static helpers for the licensing code: hex and byte-array conversion, wildcard matching
 * and stable hashing of text, reflection lookups, reading typed values from XML, diagnostic
 * snapshots, digests and URI joining. The class holds no fields, so its methods can be called in
 * any order and from any thread without sharing state. The diagnostic methods build InfoRecord
 * trees and nest child records for inner exceptions and process modules. Labels, messages and
 * format strings come from StringTable by number. FromHex and the XML attribute readers return
 * null on bad input, while the reflection helpers and ReadReversed throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Helper routines shared by the licensing classes.
    /// </summary>
    internal static class Utilities
    {
        #region Hex

        /// <summary>
        /// Produces two characters per byte, high nibble first, so a null array gives an empty
        /// string rather than an exception. For example, byte 0xAF gives "AF" with upperCase set
        /// and "af" otherwise.
        /// </summary>
        internal static string ToHex(byte[] data, bool upperCase)
        {
            if (data == null)
                return string.Empty;

            char[] chars = new char[data.Length * 2];
            int pos = 0;
            for (int i = 0; i < data.Length; i++)
            {
                byte b = data[i];
                chars[pos++] = HexDigit(b >> 4, upperCase);
                chars[pos++] = HexDigit(b & 15, upperCase);
            }
            return new string(chars);
        }

        private static char HexDigit(int value, bool upperCase)
        {
            // Values 0 to 9 map to digits. Values 10 to 15 map to letters by offset, so 10 becomes
            // 'A' or 'a'. Callers only pass 0 to 15.
            if (value >= 0 && value <= 9)
                return (char)(value + '0');

            return (char)(value - 10 + (upperCase ? 'A' : 'a'));
        }

        /// <summary>
        /// Returns null instead of throwing for odd length, any non-hex character or a null string.
        /// The catch turns the NullReferenceException from hex.Length into null. For example, "1f"
        /// gives high 1 and low 15, so the result is the single byte 31.
        /// </summary>
        internal static byte[] FromHex(string hex)
        {
            try
            {
                if (hex.Length % 2 != 0)
                    return null;

                byte[] result = new byte[hex.Length / 2];
                for (int i = 0; i < hex.Length; i += 2)
                {
                    int high = HexValue(hex[i]);
                    int low = HexValue(hex[i + 1]);
                    if (high < 0 || low < 0)
                        return null;

                    result[i / 2] = (byte)(high << 4 | low);
                }
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Accepts either letter case and returns -1 as a sentinel that FromHex checks before
        /// combining nibbles.
        /// </summary>
        private static int HexValue(char c)
        {
            if (c >= '0' && c <= '9')
                return c - '0';

            if (c >= 'a' && c <= 'f')
                return 10 + c - 'a';

            if (c >= 'A' && c <= 'F')
                return 10 + c - 'A';

            return -1;
        }

        /// <summary>
        /// Formats each byte with a format string from StringTable and concatenates the results.
        /// Unlike ToHex, a null array throws here.
        /// </summary>
        public static string ToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
                sb.Append(data[i].ToString(StringTable.Get("", 60404)));

            return sb.ToString();
        }

        #endregion Hex

        #region Bytes

        /// <summary>
        /// Throws when the stream ends before count bytes are read, so callers never receive a
        /// short array. The bytes are returned in reverse order of how they appear in the stream.
        /// </summary>
        public static byte[] ReadReversed(BinaryReader reader, int count)
        {
            byte[] data = reader.ReadBytes(count);
            if (data.Length != count)
                throw new InvalidOperationException(StringTable.Get("", 60612));

            Array.Reverse(data);
            return data;
        }

        public static void WriteReversed(BinaryWriter writer, byte[] data)
        {
            // Reverses a clone so the caller's array keeps its original order. WriteReversed
            // followed by ReadReversed of the same length gives back the original bytes.
            byte[] copy = (byte[])data.Clone();
            Array.Reverse(copy);
            writer.Write(copy);
        }

        /// <summary>
        /// XORs count bytes of target starting at offset, repeating the key cyclically. For
        /// example, count 5 with a two-byte key uses key indices 0, 1, 0, 1, 0. The caller must
        /// keep offset + count within target. Applying the same call twice restores the data.
        /// </summary>
        public static void Xor(byte[] target, byte[] key, int offset, int count)
        {
            int keyLength = key.Length;
            for (int i = 0; i < count; i++)
                target[i + offset] ^= key[i % keyLength];
        }

        public static byte[] RandomBytes(int count)
        {
            byte[] data = new byte[count];
            new RandomGenerator().NextBytes(data);
            return data;
        }

        public static bool IsNullOrEmpty(byte[] data)
        {
            return data == null || data.Length == 0;
        }

        /// <summary>
        /// The generic extension covers arrays of any element type. For a byte[] argument, the
        /// non-generic overload above is chosen.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this T[] array)
        {
            return array == null || array.Length == 0;
        }

        #endregion Bytes

        #region Text

        /// <summary>
        /// An empty or null pattern list matches everything. Each pattern is first compared exactly
        /// using the given comparison. Patterns that WildcardRegex recognises are also tried as
        /// regexes. Ordinal gives a case-sensitive regex, and every other comparison value gives
        /// IgnoreCase. The first pattern that matches ends the loop with true.
        /// </summary>
        public static bool MatchesAny(List<string> patterns, string value, StringComparison comparison)
        {
            if (patterns == null || patterns.Count == 0)
                return true;

            foreach (string pattern in patterns)
            {
                Regex regex = null;
                if (WildcardRegex.IsWildcard(pattern))
                {
                    if (comparison == StringComparison.Ordinal)
                        regex = new WildcardRegex(pattern);
                    else
                        regex = new WildcardRegex(pattern, RegexOptions.IgnoreCase);
                }

                // The exact comparison runs before the regex, so a literal pattern equal to the
                // value matches even when its wildcard form would not.
                if (string.Equals(pattern, value, comparison))
                    return true;

                if (regex != null && regex.IsMatch(value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Computes a hash that depends only on the characters, not on the runtime's per-process
        /// string hashing, so results can be stored and compared across runs. Null and empty text
        /// share one fixed value.
        /// </summary>
        public static int GetStableHashCode(string text)
        {
            if (string.IsNullOrEmpty(text))
                return 19218983;

            int hash = 0;
            int shift = 0;
            for (int i = 0; i < text.Length; i++)
            {
                int ch = text[i];
                // Each character is shifted left and right by the current shift and mixed with a
                // fixed constant before being XORed into the hash.
                hash ^= (ch << shift) | ((ch >> shift) ^ 1160882098);
                // The shift cycles through 0 to 31, so the 33rd character uses shift 0 again.
                shift = (shift + 1) % 32;
            }
            return hash;
        }

        /// <summary>
        /// Seeds the hasher with the stable hash and then feeds it the UTF-8 bytes. Equal strings
        /// therefore always map to the same Guid.
        /// </summary>
        public static Guid HashToGuid(string text)
        {
            GuidHash hasher = new GuidHash(GetStableHashCode(text));
            byte[] data = Encoding.UTF8.GetBytes(text);
            hasher.Update(data, 0, data.Length);
            return hasher.ToGuid();
        }

        /// <summary>
        /// Returns true for null, empty, or text made only of whitespace characters.
        /// </summary>
        public static bool IsNullOrWhiteSpace(string text)
        {
            if (text == null)
                return true;

            for (int i = 0; i < text.Length; i++)
            {
                if (!char.IsWhiteSpace(text[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Trims the text before measuring it, and a cut result gets a StringTable suffix appended.
        /// The returned string can therefore be longer than maxLength by that suffix. For example,
        /// "  abcdefghij " with maxLength 4 becomes "abcd" plus the suffix.
        /// </summary>
        public static string Truncate(string text, int maxLength)
        {
            if (text == null)
                return null;

            text = text.Trim();
            if (text.Length > maxLength)
                text = text.Substring(0, maxLength) + StringTable.Get("", 60919);

            return text;
        }

        public static string ToSafeFileName(string name)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            // Splitting on invalid characters with RemoveEmptyEntries collapses a run of them into
            // one separator. For example, "a<>b" becomes "a", separator, "b". Trailing dots are
            // then trimmed from the result.
            return string.Join(StringTable.Get("", 57917), name.Split(invalid, StringSplitOptions.RemoveEmptyEntries)).TrimEnd('.');
        }

        public static string FormatDateTime(DateTime value)
        {
            // Formats the value with XmlConvert using a format string taken from StringTable.
            return XmlConvert.ToString(value, StringTable.Get("", 59455));
        }

        #endregion Text

        #region Reflection

        internal static object CreateInstance(Type type)
        {
            return CreateInstance(type, null);
        }

        /// <summary>
        /// A null args array makes Activator use the parameterless constructor. A null type is
        /// rejected before Activator is reached.
        /// </summary>
        internal static object CreateInstance(Type type, object[] args)
        {
            if (type == null)
                throw new ArgumentNullException(StringTable.Get("", 61135));

            return Activator.CreateInstance(type, args);
        }

        internal static Attribute GetAttribute(Type type, Type attributeType, bool inherit = false)
        {
            return Attribute.GetCustomAttribute(type, attributeType, inherit);
        }

        internal static byte[] GetPublicKey(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(StringTable.Get("", 60102));

            return GetPublicKey(type.Assembly);
        }

        /// <summary>
        /// Returns the assembly's public key only when it is at least 160 bytes. Unsigned
        /// assemblies and shorter keys both yield null.
        /// </summary>
        internal static byte[] GetPublicKey(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(StringTable.Get("", 62664));

            byte[] key = assembly.GetName().GetPublicKey();
            if (IsFullPublicKey(key))
                return key;

            return null;
        }

        private static bool IsFullPublicKey(byte[] key)
        {
            if (key == null)
                return false;

            return key.Length >= 160;
        }

        #endregion Reflection

        #region Xml

        public static string GetElementValue(this XElement element, string name)
        {
            XElement child = element.Element(name);
            if (child != null)
                return child.Value;

            return null;
        }

        /// <summary>
        /// Returns null when the child element is absent. A child whose text is not valid Base64
        /// makes GetBytes throw a FormatException.
        /// </summary>
        public static byte[] GetElementBytes(this XElement element, string name)
        {
            XElement child = element.Element(name);
            if (child != null)
                return GetBytes(child);

            return null;
        }

        public static byte[] GetBytes(this XElement element)
        {
            string value = element.Value;
            if (value != null)
                return Convert.FromBase64String(value);

            return null;
        }

        public static string GetAttributeValue(this XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            if (attribute != null)
                return attribute.Value;

            return null;
        }

        /// <summary>
        /// Returns null both when the attribute is missing and when its value is not a valid XML
        /// integer, so callers cannot tell these cases apart.
        /// </summary>
        public static int? GetAttributeInt32(this XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            try
            {
                if (attribute != null)
                    return XmlConvert.ToInt32(attribute.Value);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// RoundtripKind keeps the Utc, Local or Unspecified kind that the text encodes. Unparsable
        /// text yields null.
        /// </summary>
        public static DateTime? GetAttributeDateTime(this XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            try
            {
                if (attribute != null)
                    return DateTime.Parse(attribute.Value, null, DateTimeStyles.RoundtripKind);
            }
            catch (Exception)
            {
            }
            return null;
        }

        #endregion Xml

        #region Diagnostics

        /// <summary>
        /// Flattens the chain of inner exceptions into one list instead of nesting it. For a chain
        /// A, B, C, A's record holds a list of [B, C]. Because each inner record is built with
        /// includeInner false, B does not repeat C. Stack traces are stored as arrays of lines.
        /// </summary>
        public static InfoRecord DescribeException(Exception exception, bool includeInner = true, bool includeStackTrace = true)
        {
            InfoRecord record = new InfoRecord();
            record.Add(StringTable.Get("", 62879), exception.Message);
            record.Add(StringTable.Get("", 62526), exception.GetType().FullName);
            record.Add(StringTable.Get("", 60555), exception.Source);

            if (includeStackTrace)
                record.Add(StringTable.Get("", 59312), SplitLines(exception.StackTrace));

            if (includeInner && exception.InnerException != null)
            {
                List<InfoNode> inner = new List<InfoNode>();
                for (Exception x = exception.InnerException; x != null; x = x.InnerException)
                    inner.Add(DescribeException(x, false, true));

                record.Add(StringTable.Get("", 60363), inner.ToArray());
            }
            return record;
        }

        /// <summary>
        /// Splits on two StringTable separators and drops empty entries. Empty or null text gives
        /// null instead of an empty array.
        /// </summary>
        private static string[] SplitLines(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            return text.Split(new string[] { StringTable.Get("", 58909), StringTable.Get("", 60311) }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static InfoRecord DescribeAssembly(Assembly assembly)
        {
            InfoRecord record = new InfoRecord();
            record.Add(StringTable.Get("", 62818), assembly.FullName);

            // Assemblies loaded from memory have an empty Location, so the file version is skipped
            // for them. A failed version lookup is also ignored and leaves the field out.
            if (!string.IsNullOrEmpty(assembly.Location))
            {
                try
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(assembly.Location);
                    record.AddText(StringTable.Get("", 59497), info.FileVersion);
                }
                catch (Exception)
                {
                }
            }

            record.Add(StringTable.Get("", 57370), assembly.IsFullyTrusted);
            return record;
        }

        /// <summary>
        /// Properties read outside the try block are assumed not to throw. The group inside it can
        /// fail for an exited or inaccessible process. The first failure skips the remaining
        /// entries of that group but keeps everything recorded so far.
        /// </summary>
        public static InfoRecord DescribeProcess(Process process, bool includeModules = false)
        {
            InfoRecord record = new InfoRecord();
            record.Add(StringTable.Get("", 60023), process.Id);
            record.Add(StringTable.Get("", 62658), process.SessionId);
            record.AddText(StringTable.Get("", 57671), process.ProcessName);

            if (process.MainModule != null)
            {
                ProcessModule mainModule = process.MainModule;
                record.AddText(StringTable.Get("", 60490), mainModule.FileName);
                record.AddText(StringTable.Get("", 59243), mainModule.FileVersionInfo?.FileVersion);
            }

            if (process.StartInfo != null)
            {
                ProcessStartInfo startInfo = process.StartInfo;
                record.AddText(StringTable.Get("", 59882), startInfo.Arguments);
                record.AddText(StringTable.Get("", 58002), startInfo.UserName);
                record.AddText(StringTable.Get("", 62244), startInfo.WorkingDirectory);
            }

            record.AddText(StringTable.Get("", 61578), process.MainWindowTitle);
            record.Add(StringTable.Get("", 63437), process.Responding);
            record.Add(StringTable.Get("", 61149), process.HandleCount);
            record.Add(StringTable.Get("", 63117), process.Threads.Count);
            record.Add(StringTable.Get("", 62846), process.BasePriority);

            try
            {
                record.Add(StringTable.Get("", 61824), process.PriorityClass);
                record.Add(StringTable.Get("", 62543), process.StartTime);
                record.Add(StringTable.Get("", 57700), process.HasExited);
                // ExitCode and ExitTime are only valid after the process has exited, so they are
                // read only when HasExited is true.
                if (process.HasExited)
                {
                    record.Add(StringTable.Get("", 58253), process.ExitCode);
                    record.Add(StringTable.Get("", 57387), process.ExitTime);
                }
                record.Add(StringTable.Get("", 61514), process.TotalProcessorTime);
                record.Add(StringTable.Get("", 62147), process.UserProcessorTime);
            }
            catch (Exception)
            {
            }

            record.Add(StringTable.Get("", 58693), process.PrivateMemorySize64);
            record.Add(StringTable.Get("", 61857), process.WorkingSet64);
            record.Add(StringTable.Get("", 61040), process.PeakWorkingSet64);
            record.Add(StringTable.Get("", 58524), process.PagedMemorySize64);
            record.Add(StringTable.Get("", 57381), process.PeakPagedMemorySize64);
            record.Add(StringTable.Get("", 60725), process.VirtualMemorySize64);
            record.Add(StringTable.Get("", 59568), process.PeakVirtualMemorySize64);

            // The main module is already described above, so it is excluded from the list. Each
            // module is wrapped separately so that one unreadable module drops only itself.
            if (includeModules && process.Modules != null)
            {
                ProcessModuleCollection modules = process.Modules;
                List<InfoNode> moduleList = new List<InfoNode>();
                for (int i = 0; i < modules.Count; i++)
                {
                    ProcessModule module = modules[i];
                    try
                    {
                        if (module != process.MainModule)
                            moduleList.Add(DescribeModule(module));
                    }
                    catch
                    {
                    }
                }
                record.Add(StringTable.Get("", 61075), moduleList);
            }
            return record;
        }

        public static InfoRecord DescribeModule(ProcessModule module)
        {
            InfoRecord record = new InfoRecord();
            record.Add(StringTable.Get("", 57430), module.FileName);
            record.AddText(StringTable.Get("", 60979), module.FileVersionInfo?.FileVersion);
            // The base address is formatted with a StringTable format and given a StringTable
            // prefix.
            record.AddText(StringTable.Get("", 63361), string.Concat(StringTable.Get("", 61534), module.BaseAddress.ToString(StringTable.Get("", 61828))));
            return record;
        }

        #endregion Diagnostics

        #region Digest

        /// <summary>
        /// Copies bytes 22 to 31 of the digest into a 10-byte result. This requires a digest of at
        /// least 32 bytes.
        /// </summary>
        public static byte[] ComputeShortHash(string text)
        {
            byte[] digest = ComputeDigest(text);
            byte[] result = new byte[10];
            Array.Copy(digest, 22, result, 0, result.Length);
            return result;
        }

        /// <summary>
        /// Sizes the output buffer from the digest itself and hashes the UTF-8 bytes of the text in
        /// a single update.
        /// </summary>
        public static byte[] ComputeDigest(string text)
        {
            Digest digest = new Digest();
            byte[] result = new byte[digest.GetDigestSize()];
            byte[] data = Encoding.UTF8.GetBytes(text);
            digest.BlockUpdate(data, 0, data.Length);
            digest.DoFinal(result, 0);
            return result;
        }

        #endregion Digest

        #region Uri

        /// <summary>
        /// Joins each non-empty segment to the URL built so far, trimming trailing slashes on the
        /// left and leading slashes on the right at each join. Null or empty segments are skipped,
        /// and with no segments the base's absolute URI is returned unchanged.
        /// </summary>
        public static Uri Combine(Uri baseUri, params string[] segments)
        {
            string url = baseUri.AbsoluteUri;
            foreach (string segment in segments)
            {
                if (!string.IsNullOrEmpty(segment))
                    url = string.Format(StringTable.Get("", 62960), url.TrimEnd('/'), segment.TrimStart('/'));
            }
            return new Uri(url);
        }

        #endregion Uri
    }
}
