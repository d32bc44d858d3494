/*
 * Static helpers for the licensing code: hex and Base64 conversion, reversed byte-order binary
 * reads and writes, repeating-key XOR, hashing and GUID derivation, pattern matching, and
 * reflection lookups. XML extension methods read optional elements and attributes, returning null
 * when they are absent or their attribute text fails to parse. The Describe methods fill kubsflpv
 * objects with keyed entries about an exception, assembly, process or module, using keys from
 * kubsflzz.faodgjsb. Exceptions and process modules are described by calling the single-object
 * describers once per item. The methods hold no state of their own, so they can be called in any
 * order.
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
    static class Utils
    {
        /// <summary>
        /// Each byte becomes two characters, high nibble first, so 0xAB gives "AB" or "ab"; a null
        /// array gives an empty string rather than throwing.
        /// </summary>
        internal static string ToHexString(byte[] data, bool upperCase)
        {
            if (null == data) { return string.Empty; }

            char[] chars = new char[data.Length * 2];
            int pos = 0;
            for (int i = 0; i < data.Length; i++)
            {
                byte value = data[i];
                chars[pos++] = ToHexChar(value >> 4, upperCase);
                chars[pos++] = ToHexChar(value & 0xF, upperCase);
            }
            return new string(chars);
        }
        /// <summary>
        /// Digits 0 to 9 map to '0' to '9' and 10 to 15 map to letters by offset from 'A' or 'a',
        /// so 11 gives 11 - 10 + 'A' = 'B'.
        /// </summary>
        static char ToHexChar(int value, bool upperCase) =>
            (char)(((0 <= value) && (value <= 9)) ? ('0' + value) : (value - 0xA + ((upperCase) ? 'A' : 'a')));
        /// <summary>
        /// Returns null instead of throwing for odd length, any non-hex character (a "0x" prefix
        /// included) or a null string, whose NullReferenceException the catch absorbs; an empty
        /// string gives an empty array.
        /// </summary>
        internal static byte[] FromHexString(string hex)
        {
            try
            {
                if (0 != hex.Length % 2) { return null; }
                byte[] result = new byte[hex.Length / 2];
                for (int i = 0; i < hex.Length; i += 2)
                {
                    int high = HexValue(hex[i]);
                    if (high < 0) { return null; }
                    int low = HexValue(hex[i + 1]);
                    if (low < 0) { return null; }
                    // The first character of each pair is the high nibble, so "A1" gives (10 << 4)
                    // + 1 = 161.
                    result[i / 2] = (byte)((high << 4) + low);
                }
                return result;
            }
            catch { return null; }
        }
        /// <summary>
        /// Accepts both cases and returns -1 for anything else, which the caller treats as invalid
        /// input.
        /// </summary>
        static int HexValue(char c)
        {
            if(('0' <= c) && (c <= '9')) { return c - '0'; }
            if(('a' <= c) && (c <= 'f')) { return 0xA + c - 'a'; }
            if(('A' <= c) && (c <= 'F')) { return 0xA + c - 'A'; }
            return -1;
        }
        /// <summary>
        /// Throws when the stream ends early, so the caller never gets a short array, then reverses
        /// the bytes to flip their byte order.
        /// </summary>
        public static byte[] ReadReversedBytes(BinaryReader reader, int count)
        {
            byte[] bytes = reader.ReadBytes(count);
            if (bytes.Length != count) { throw new InvalidOperationException("Unable to read the required number of bytes."); }
            Array.Reverse(bytes);
            return bytes;

        }
        public static void WriteReversedBytes(BinaryWriter writer, byte[] data)
        {
            // Reverses a clone so the caller's array keeps its order.
            byte[] copy = (byte[])data.Clone();
            Array.Reverse(copy);
            writer.Write(copy);
        }
        /// <summary>
        /// The key repeats cyclically over the range, so a 2-byte key over 5 bytes uses key indexes
        /// 0,1,0,1,0; an empty key makes the modulo throw DivideByZeroException, and offset + count
        /// past the end throws IndexOutOfRangeException.
        /// </summary>
        public static void XorBytes(byte[] data, byte[] key, int offset, int count)
        {
            int keyLength = key.Length;
            for (int i = 0; i < count; i++)
            {
                data[i + offset] ^= key[i % keyLength];
            }
        }
        public static byte[] RandomBytes(int length)
        {
            byte[] bytes = new byte[length];
            // The bytes come from kubsfltk's NextBytes.
            new kubsfltk().NextBytes(bytes);
            return bytes;
        }
        public static bool IsNullOrEmpty(byte[] data) => (null == data) || (0 == data.Length);
        public static bool IsNullOrEmptyArray<T>(this T[] array) => (null == array) || (0 == array.Length);
        /// <summary>
        /// A null or empty pattern list counts as matching everything. Each pattern is tried as an
        /// exact string match under the given comparison, and also as a regex when
        /// kubsflqo.vsfyccsy accepts it.
        /// </summary>
        public static bool MatchesAny(List<string> patterns, string value, StringComparison comparison)
        {
            if ((null == patterns) || (0 == patterns.Count)) { return true; }
            foreach (string pattern in patterns)
            {
                Regex regex = null;
                if (kubsflqo.vsfyccsy(pattern))
                {
                    // Every comparison except Ordinal, OrdinalIgnoreCase and the culture kinds
                    // included, builds the regex case-insensitively.
                    if (comparison != StringComparison.Ordinal)
                    {
                        regex = new kubsflqo(pattern, RegexOptions.IgnoreCase);
                    }
                    else
                    {
                        regex = new kubsflqo(pattern);
                    }
                }
                if (string.Equals(pattern, value, comparison)) { return true; }
                if (!(null == regex) && regex.IsMatch(value)) { return true; }
            }
            return false;
        }
        /// <summary>
        /// Null or empty input gives the fixed seed 19218983. Otherwise each character is folded in
        /// with a shift that cycles through 0 to 31.
        /// </summary>
        public static int GetHashSeed(string value)
        {
            if (string.IsNullOrEmpty(value)) { return 19218983; }
            int hash = 0;
            int shift = 0;
            for (int i = 0; i < value.Length; i++)
            {
                int c = value[i];
                // Because ^ binds tighter than | in C#, this is (c << shift) | ((c >> shift) ^
                // 0x4531A7B2); for "A" (65) at shift 0 that is 65 | 0x4531A7F3 = 0x4531A7F3.
                hash ^= (c << shift) | (c >> shift) ^ 0x4531A7B2;
                shift = (shift + 1) % 32;
            }
            return hash;
        }
        /// <summary>
        /// Seeds kubsflqd with GetHashSeed of the string, feeds it the UTF-8 bytes and returns its
        /// guovecsz result; a null value passes the seed step but Encoding.UTF8.GetBytes then
        /// throws ArgumentNullException.
        /// </summary>
        public static System.Guid GetGuid(string value)
        {
            kubsflqd generator = new kubsflqd(GetHashSeed(value));
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            generator.guovecsy(bytes, 0, bytes.Length);
            return generator.guovecsz();
        }
        /// <summary>
        /// An empty string counts as whitespace and gives true, the same as null.
        /// </summary>
        public static bool IsNullOrWhiteSpace(string value)
        {
            if (null == value) { return true; }
            for (int i = 0; i < value.Length; i++)
            {
                if (!char.IsWhiteSpace(value[i])) { return false; }
            }
            return true;
        }
        /// <summary>
        /// Trims before measuring, and the "..." suffix is added beyond maxLength, so ("  abcdef ",
        /// 3) gives "abc...", six characters; a negative maxLength makes Substring throw.
        /// </summary>
        public static string Truncate(string value, int maxLength)
        {
            if (null == value) { return null; }
            value = value.Trim();
            if (value.Length > maxLength) { value = value.Substring(0, maxLength) + "..."; }
            return value;
        }
        /// <summary>
        /// Splitting on invalid characters and joining the pieces deletes those characters, and
        /// trailing dots are then trimmed, so "a:b." gives "ab"; a null name throws.
        /// </summary>
        public static string ToSafeFileName(string name)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            return string.Join("", name.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries)).TrimEnd('.');
        }
        internal static object CreateInstance(Type type) => CreateInstance(type,null);
        /// <summary>
        /// A null args array makes Activator use the parameterless constructor.
        /// </summary>
        internal static object CreateInstance(Type type, object[] args)
        {
            if (null == type) { throw new ArgumentNullException("Type"); }
            return Activator.CreateInstance(type, args);
        }
        internal static Attribute GetAttribute
            (Type type, Type attributeType, bool inherit = false)
        { return Attribute.GetCustomAttribute(type, attributeType, inherit); }
        internal static byte[] GetPublicKey(Type type)
        {
            if (null == type) { throw new ArgumentNullException("Class"); }
            return GetPublicKey(type.Assembly);
        }
        /// <summary>
        /// Returns null both when the assembly has no public key (an unsigned assembly gives an
        /// empty array) and when the key is shorter than 160 bytes.
        /// </summary>
        internal static byte[] GetPublicKey(Assembly assembly)
        {
            if (null == assembly) { throw new ArgumentNullException("Assembly"); }
            byte[] publicKey = assembly.GetName().GetPublicKey();
            if (IsValidPublicKey(publicKey)) { return publicKey; }
            return null;
        }
        static bool IsValidPublicKey(byte[] publicKey)
        {
            if (null == publicKey) { return false; }
            return publicKey.Length >= 160;
        }
        public static string GetElementValue(this XElement element, string name)
        {
            XElement child = element.Element(name);
            if (null != child) { return child.Value; }
            return null;
        }
        public static byte[] GetElementBytes(this XElement element, string name)
        {
            XElement child = element.Element(name);
            if (null != child) { return GetBytes(child); }
            return null;
        }
        /// <summary>
        /// XElement.Value is never null, so an empty element gives an empty array, while text that
        /// is not valid Base64 throws FormatException to the caller.
        /// </summary>
        public static byte[] GetBytes(this XElement element)
        {
            string value = element.Value;
            if (null != value) { return Convert.FromBase64String(value); }
            return null;
        }
        public static string GetAttributeValue(this XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            if (null != attribute) { return attribute.Value; }
            return null;
        }
        /// <summary>
        /// XmlConvert parses independently of culture; a missing attribute and text that fails to
        /// parse or overflows both give null.
        /// </summary>
        public static int? GetAttributeInt(this XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            try
            {
                if (null != attribute) { return XmlConvert.ToInt32(attribute.Value); }
            }
            catch (Exception) { }
            return null;
        }
        public static DateTime? GetAttributeDateTime(this XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            try
            {
                // A null provider uses the current culture, and RoundtripKind keeps a trailing 'Z'
                // as Utc and an offset as the matching local time.
                if (null != attribute) { return DateTime.Parse(attribute.Value, null, DateTimeStyles.RoundtripKind); }
            }
            catch (Exception) { }
            return null;
        }
        public static string ToXmlDateString(DateTime value)
        {
            return XmlConvert.ToString(value, kubsflzz.faodgjsb("", 59143));
        }
        /// <summary>
        /// Inner exceptions are gathered into one flat list by walking the InnerException chain,
        /// and each is described with includeInner false, so entries never nest.
        /// </summary>
        public static kubsflpv DescribeException(Exception exception, bool includeInner = true, bool includeStackTrace = true)
        {
            kubsflpv info = new kubsflpv();
            info.xnquphlg(kubsflzz.faodgjsb("", 60294), exception.Message);
            info.xnquphlg(kubsflzz.faodgjsb("", 63371), exception.GetType().FullName);
            info.xnquphlg(kubsflzz.faodgjsb("", 60917), exception.Source);
            if (includeStackTrace)
            {
                info.xnquphlg(kubsflzz.faodgjsb("", 58214), SplitLines(exception.StackTrace));
            }
            if (includeInner && null != exception.InnerException)
            {
                List<kubsflps> innerList = new List<kubsflps>();
                for (Exception current = exception.InnerException; null != current; current = current.InnerException)
                {
                    innerList.Add(DescribeException(current, false, true));
                }
                info.xnquphlg(kubsflzz.faodgjsb("", 61808), innerList.ToArray());
            }
            return info;
        }
        static string[] SplitLines(string text)
        {
            // Null or empty text gives null rather than an empty array, and blank lines are
            // dropped from the split.
            if (string.IsNullOrEmpty(text)) { return null; }
            return text.Split(new string[] { kubsflzz.faodgjsb("", 58490), kubsflzz.faodgjsb("", 59950) }, StringSplitOptions.RemoveEmptyEntries);
        }
        public static kubsflpv DescribeAssembly(Assembly assembly)
        {
            kubsflpv info = new kubsflpv();
            info.xnquphlg(kubsflzz.faodgjsb("", 60541), assembly.FullName);
            // Location is empty for assemblies loaded from bytes or generated dynamically, so the
            // file version is skipped for them; a failure while reading version info is swallowed
            // and the remaining entries are still added.
            if (!string.IsNullOrEmpty(assembly.Location))
            {
                try
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                    info.xnquphli(kubsflzz.faodgjsb("", 60189), versionInfo.FileVersion);
                }
                catch (Exception) { }
            }
            info.xnquphlg(kubsflzz.faodgjsb("", 61515), assembly.IsFullyTrusted);
            return info;
        }
        public static kubsflpv DescribeProcess(Process process, bool includeModules = false)
        {
            kubsflpv info = new kubsflpv();
            info.xnquphlg(kubsflzz.faodgjsb("", 60083), process.Id);
            info.xnquphli(kubsflzz.faodgjsb("", 60195), process.ProcessName);
            info.xnquphlg(kubsflzz.faodgjsb("", 63242), process.SessionId);
            if (null != process.MainModule)
            {
                ProcessModule mainModule = process.MainModule;
                info.xnquphli(kubsflzz.faodgjsb("", 61499), mainModule.FileName);
                info.xnquphli(kubsflzz.faodgjsb("", 63376), mainModule.FileVersionInfo?.FileVersion);
            }
            if (null != process.StartInfo)
            {
                ProcessStartInfo startInfo = process.StartInfo;
                info.xnquphli(kubsflzz.faodgjsb("", 63062), startInfo.Arguments);
                info.xnquphli(kubsflzz.faodgjsb("", 59097), startInfo.UserName);
                info.xnquphli(kubsflzz.faodgjsb("", 58500), startInfo.WorkingDirectory);
            }
            info.xnquphli(kubsflzz.faodgjsb("", 63304), process.MainWindowTitle);
            info.xnquphlg(kubsflzz.faodgjsb("", 60587), process.Responding);
            info.xnquphlg(kubsflzz.faodgjsb("", 57732), process.HandleCount);
            info.xnquphlg(kubsflzz.faodgjsb("", 62780), process.Threads.Count);
            info.xnquphlg(kubsflzz.faodgjsb("", 57544), process.BasePriority);
            // These properties can throw, for example when access to another process is refused.
            // One failure skips the rest of this block, but the memory figures after it are still
            // recorded.
            try
            {
                info.xnquphlg(kubsflzz.faodgjsb("", 61558), process.PriorityClass);
                info.xnquphlg(kubsflzz.faodgjsb("", 63039), process.StartTime);
                info.xnquphlg(kubsflzz.faodgjsb("", 57712), process.HasExited);
                // ExitCode and ExitTime are read only after exit because they throw while the
                // process is running.
                if (process.HasExited)
                {
                    info.xnquphlg(kubsflzz.faodgjsb("", 62594), process.ExitCode);
                    info.xnquphlg(kubsflzz.faodgjsb("", 62428), process.ExitTime);
                }
                info.xnquphlg(kubsflzz.faodgjsb("", 58530), process.TotalProcessorTime);
                info.xnquphlg(kubsflzz.faodgjsb("", 57777), process.UserProcessorTime);
            }
            catch (Exception) { }
            info.xnquphlg(kubsflzz.faodgjsb("", 57464), process.PrivateMemorySize64);
            info.xnquphlg(kubsflzz.faodgjsb("", 59091), process.WorkingSet64);
            info.xnquphlg(kubsflzz.faodgjsb("", 57881), process.PeakWorkingSet64);
            info.xnquphlg(kubsflzz.faodgjsb("", 60414), process.PagedMemorySize64);
            info.xnquphlg(kubsflzz.faodgjsb("", 58718), process.PeakPagedMemorySize64);
            info.xnquphlg(kubsflzz.faodgjsb("", 57726), process.VirtualMemorySize64);
            info.xnquphlg(kubsflzz.faodgjsb("", 62042), process.PeakVirtualMemorySize64);
            // Each module except the main one, which is already described above, gets its own
            // entry. A module that throws while being described is left out and the rest are kept.
            if (includeModules && null != process.Modules)
            {
                ProcessModuleCollection modules = process.Modules;
                List<kubsflps> moduleList = new List<kubsflps>();
                for (int i = 0; i < modules.Count; i++)
                {
                    ProcessModule module = modules[i];
                    try
                    {
                        if (module != process.MainModule)
                        {
                            moduleList.Add(DescribeModule(module));
                        }
                    }
                    catch { }
                }
                info.xnquphlg(kubsflzz.faodgjsb("", 63223), moduleList);
            }
            return info;
        }
        public static kubsflpv DescribeModule(ProcessModule module)
        {
            kubsflpv info = new kubsflpv();
            info.xnquphlg(kubsflzz.faodgjsb("", 60287), module.FileName);
            info.xnquphli(kubsflzz.faodgjsb("", 58889), module.FileVersionInfo?.FileVersion);
            // The base address is formatted with a format string from kubsflzz.faodgjsb and
            // prefixed with another looked-up string.
            info.xnquphli(kubsflzz.faodgjsb("", 59329), string.Concat(kubsflzz.faodgjsb("", 61852), module.BaseAddress.ToString(kubsflzz.faodgjsb("", 62769))));
            return info;
        }
        /// <summary>
        /// Returns bytes 22 to 31 of the full digest, which needs a digest of at least 32 bytes or
        /// Array.Copy throws.
        /// </summary>
        public static byte[] GetShortHash(string value)
        {
            byte[] hash = ComputeHash(value);
            byte[] result = new byte[10];
            Array.Copy(hash, 22, result, 0, result.Length);
            return result;
        }
        /// <summary>
        /// The output buffer is sized from sebwjipl, the UTF-8 bytes are fed with qxvoridd, and
        /// sebwjipm writes the result into the buffer starting at index 0.
        /// </summary>
        public static byte[] ComputeHash(string value)
        {
            kubsflvr digest = new kubsflvr();
            byte[] hash = new byte[digest.sebwjipl()];
            byte[] data = Encoding.UTF8.GetBytes(value);
            digest.qxvoridd(data, 0, data.Length);
            digest.sebwjipm(hash, 0);
            return hash;
        }
        /// <summary>
        /// Appends each byte's formatted text with no separator; a null array throws.
        /// </summary>
        public static string FormatBytes(byte[] data)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                builder.Append(data[i].ToString(kubsflzz.faodgjsb("", 61296)));
            }
            return builder.ToString();
        }
        /// <summary>
        /// Null and empty segments are skipped, and the slashes at each join are trimmed before the
        /// format string combines the parts, so doubled slashes are not carried over.
        /// </summary>
        public static Uri CombineUri(Uri baseUri, params string[] segments)
        {
            string uri = baseUri.AbsoluteUri;
            string[] parts = segments;
            for (int i = 0; i < parts.Length; i++)
            {
                string segment = parts[i];
                if (!string.IsNullOrEmpty(segment))
                {
                    uri = string.Format(kubsflzz.faodgjsb("", 60717), uri.TrimEnd('/'), segment.TrimStart('/'));
                }
            }
            return new Uri(uri);
        }
    }
}
