/*
 * Static helpers for hex text, reversed-byte binary IO, XOR masking and random bytes, string
 * matching and hashing, reading XML values, diagnostic snapshots, and file-system tasks. The class
 * has no fields, so its methods share no state and can be called in any order. ComputeHashCode
 * seeds the kqvrbsvz hasher in both ComputeHashString and ComputeHashGuid, so the two hashes
 * depend on both that seed and the UTF-8 bytes. GetExceptionInfo, GetAssemblyInfo, GetProcessInfo
 * and GetModuleInfo each fill a new kqvrbsyj through eitduwdg or eitduwdi calls. GetExceptionInfo
 * calls itself for inner exceptions, and GetProcessInfo calls GetModuleInfo for the loaded
 * modules.
 */
using Torsavex.Licensing;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

internal static class Utils
{
    #region *** Hex Encoding ***

    /// <summary>
    /// Writes two characters per byte, high nibble first, so 0x3C gives "3C" or "3c". A null array
    /// gives an empty string rather than an exception.
    /// </summary>
    internal static string ToHexString(byte[] bytes, bool upperCase)
    {
        if (bytes == null)
            return string.Empty;

        char[] chars = new char[bytes.Length * 2];
        int index = 0;
        for (int i = 0; i < bytes.Length; i++)
        {
            byte value = bytes[i];
            // The shift takes the high nibble and the mask takes the low nibble, so each value
            // passed to GetHexDigit is in the range 0 to 15.
            chars[index++] = GetHexDigit(value >> 4, upperCase);
            chars[index++] = GetHexDigit(value & 15, upperCase);
        }
        return new string(chars);
    }

    private static char GetHexDigit(int value, bool upperCase)
    {
        // Uses ASCII offsets: 0 to 9 map onto '0' to '9', and 10 to 15 map onto 'A' to 'F' or 'a'
        // to 'f'. For example, 12 becomes 12 - 10 + 65, which is 'C'.
        if (0 <= value && value <= 9)
            return (char)(value + 48);

        return (char)(value - 10 + (upperCase ? 65 : 97));
    }

    #endregion

    #region *** Binary IO ***

    /// <summary>
    /// Returns exactly count bytes with their order reversed, for fields stored with the opposite
    /// byte order to the one the caller needs.
    /// </summary>
    public static byte[] ReadReversedBytes(BinaryReader reader, int count)
    {
        byte[] bytes = reader.ReadBytes(count);
        // BinaryReader.ReadBytes returns fewer bytes at end of stream instead of throwing, so a
        // short read is turned into an exception here.
        if (bytes.Length != count)
            throw new InvalidOperationException(kqvrbtji.mlcgwrkg("OADgBoDOugK8AMCgAL8H7gG8B/8RwAOgwNgLsTD1JIkn", 62420));

        Array.Reverse(bytes);
        return bytes;
    }

    public static void WriteReversedBytes(BinaryWriter writer, byte[] bytes)
    {
        // Reverses a clone so that the caller's array keeps its original order.
        byte[] reversed = (byte[])bytes.Clone();
        Array.Reverse(reversed);
        writer.Write(reversed);
    }

    #endregion

    #region *** Cryptography ***

    /// <summary>
    /// XORs count bytes of data in place, starting at offset. The key index restarts at zero for
    /// each call and wraps, so a 4-byte key covers bytes 0, 1, 2, 3, 0, 1 and so on. An empty key
    /// makes the modulo throw DivideByZeroException, and offset + count must not exceed
    /// data.Length.
    /// </summary>
    public static void XorBytes(byte[] data, byte[] key, int offset, int count)
    {
        int keyLength = key.Length;
        for (int i = 0; i < count; i++)
        {
            data[i + offset] ^= key[i % keyLength];
        }
    }

    public static byte[] GetRandomBytes(int count)
    {
        byte[] bytes = new byte[count];
        // A new kqvrbtcp is created on every call to fill the buffer.
        new kqvrbtcp().NextBytes(bytes);
        return bytes;
    }

    public static bool IsNullOrEmpty(byte[] bytes)
    {
        return bytes == null || bytes.Length == 0;
    }

    /// <summary>
    /// A generic extension form for any array type. A plain byte[] argument binds to the
    /// non-generic overload above.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this T[] array)
    {
        return array == null || array.Length == 0;
    }

    #endregion

    #region *** String Utilities ***

    /// <summary>
    /// Check if any string in a list matches the specified string.
    /// </summary>
    /// <param name="patterns">List containing strings and/or regular expressions or wildcards</param>
    /// <param name="value">String comparions is done based on this string</param>
    /// <param name="comparison">String comparison method</param>
    /// <returns>True if the list is empty or at least one the strings in the specified list matches the specified string</returns>
    public static bool MatchesAny(List<string> patterns, string value, StringComparison comparison)
    {
        // An empty or null pattern list counts as a match, so an unset filter lets every value
        // pass.
        if (patterns == null || patterns.Count == 0)
            return true;

        foreach (string pattern in patterns)
        {
            Regex regex = null;
            // A regex is built only when kqvrbsys.xjerydsz accepts the pattern. It is built anew
            // for each pattern on every call.
            if (kqvrbsys.xjerydsz(pattern))
            {
                // Only Ordinal keeps the regex case-sensitive. Every other StringComparison value
                // adds IgnoreCase.
                if (comparison == StringComparison.Ordinal)
                    regex = new kqvrbsys(pattern);
                else
                    regex = new kqvrbsys(pattern, RegexOptions.IgnoreCase);
            }

            // Exact equality under the given comparison is tested first, so a literal pattern
            // matches itself even if it would not match as a regex.
            if (string.Equals(pattern, value, comparison))
                return true;

            if (regex != null && regex.IsMatch(value))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Compute a 32-bit hash code of a string
    /// </summary>
    /// <param name="value">The string to compute the hash code of</param>
    /// <returns>A 32-bit integer hash code</returns>
    public static int ComputeHashCode(string value)
    {
        // Null and empty strings both return the same fixed constant instead of being hashed.
        if (string.IsNullOrEmpty(value))
            return 19218983;

        int hash = 0;
        int shift = 0;
        for (int i = 0; i < value.Length; i++)
        {
            int character = value[i];
            // C# precedence makes this (c << shift) | ((c >> shift) ^ constant). Each character is
            // folded into the running hash with XOR.
            hash ^= character << shift | character >> shift ^ 1160882098;
            // The shift cycles from 0 to 31 and then wraps back to 0, so positions 32 apart use
            // the same shift.
            shift = (shift + 1) % 32;
        }
        return hash;
    }


    /// <summary>
    /// Seeds kqvrbsvz with ComputeHashCode, feeds it the UTF-8 bytes, and Base32-encodes xpvlliko.
    /// A null value throws from Encoding.UTF8.GetBytes.
    /// </summary>
    public static string ComputeHashString(string value)
    {
        kqvrbsvz hasher = new kqvrbsvz(ComputeHashCode(value));
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        hasher.agdxykjj(bytes, 0, bytes.Length);
        return new Torsavex.Licensing.Base32Encoding().Encode(hasher.xpvlliko);
    }

    /// <summary>
    /// Compute a 16-byte representation of a string
    /// </summary>
    /// <param name="value">The string to compute the hash code of</param>
    /// <returns>A UGUID version of the hash code</returns>
    public static Guid ComputeHashGuid(string value)
    {
        // Same seeding and input as ComputeHashString, but agdxykjk returns the result as a Guid.
        // Equal strings therefore always give equal Guids.
        kqvrbsvz hasher = new kqvrbsvz(ComputeHashCode(value));
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        hasher.agdxykjj(bytes, 0, bytes.Length);
        return hasher.agdxykjk();
    }

    /// <summary>
    /// Null and empty strings both count as whitespace-only.
    /// </summary>
    public static bool IsNullOrWhiteSpace(string value)
    {
        if (value != null)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (!char.IsWhiteSpace(value[i]))
                    return false;
            }
        }
        return true;
    }

    public static string Truncate(string value, int maxLength)
    {
        if (value != null)
        {
            // Trimming happens before the length test, so surrounding spaces never count toward
            // maxLength.
            value = value.Trim();
            // The suffix is appended after the cut, so a truncated result is longer than
            // maxLength. A negative maxLength makes Substring throw.
            if (value.Length > maxLength)
                value = value.Substring(0, maxLength) + kqvrbtji.mlcgwrkg("CcC=", 57866);
        }

        return value;
    }

    public static string ToCamelCase(string value)
    {
        // A string that already starts lowercase is returned unchanged, for example "name".
        if (string.IsNullOrEmpty(value) || char.IsLower(value, 0))
            return value;

        // A string whose first two letters are uppercase, such as "ID" or "URL", is left as an
        // acronym. "Name" becomes "name".
        if (value.Length > 1 && char.IsUpper(value, 1))
            return value;

        return string.Concat(char.ToLowerInvariant(value[0]).ToString(), value.Substring(1));
    }

    public static string ToSafeFileName(string fileName)
    {
        char[] invalidChars = Path.GetInvalidFileNameChars();
        // Removing empty entries collapses any run of invalid characters into one separator, so
        // "a:?b" joins as "a", separator, "b". A null fileName throws.
        string safeName = string.Join(kqvrbtji.mlcgwrkg("IA==", 58284), fileName.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries));
        // Trailing dots are stripped after joining, so "report." ends as "report".
        return safeName.TrimEnd('.');
    }


    internal static object CreateInstance(Type type)
    {
        return CreateInstance(type, null);
    }


    internal static object CreateInstance(Type type, object[] args)
    {
        if (type == null)
            throw new ArgumentNullException(nameof(type));

        // A null args array selects the parameterless constructor.
        return Activator.CreateInstance(type, args);
    }


    /// <summary>
    /// Returns null when the attribute is absent. Activator-style ambiguity is not handled here, so
    /// several matching attributes make Attribute.GetCustomAttribute throw.
    /// </summary>
    internal static Attribute GetCustomAttribute(Type type, Type attributeType, bool inherit = false)
    {
        return Attribute.GetCustomAttribute(type, attributeType, inherit);
    }


    internal static byte[] GetPublicKey(Type type)
    {
        if (type == null)
            throw new ArgumentNullException(nameof(type));

        return GetPublicKey(type.Assembly);
    }


    /// <summary>
    /// Returns the assembly's public key, or null when the key is missing or fails
    /// IsValidPublicKey. Callers therefore check for null rather than for an empty array.
    /// </summary>
    internal static byte[] GetPublicKey(Assembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(kqvrbtji.mlcgwrkg("OwKAMH8FC4AC8wpRkmOqi7TpIWCUvFgO", 57562));

        byte[] publicKey = assembly.GetName().GetPublicKey();

        if (IsValidPublicKey(publicKey) == false)
            return null;

        return publicKey;
    }
    
    private static bool IsValidPublicKey(byte[] publicKey)
    {
        if (publicKey == null)
            return false;

        // Keys shorter than 160 bytes are treated as no key.
        return publicKey.Length >= 160;
    }

    #endregion

    #region *** XElement Helpers ***

    public static string GetElementValue(this XElement element, string name)
    {
        XElement child = element.Element(name);
        if (child != null)
            return child.Value;
        return null;
    }


    /// <summary>
    /// Returns null when the child is missing. A child that is present goes through GetBytes, which
    /// may throw.
    /// </summary>
    public static byte[] GetElementBytes(this XElement element, string name)
    {
        XElement child = element.Element(name);
        if (child != null)
            return GetBytes(child);
        return null;
    }


    /// <summary>
    /// Decodes the element text as Base64. Malformed text throws FormatException, unlike the
    /// attribute readers below, which swallow parse errors.
    /// </summary>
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
    /// A missing attribute and an unparsable one both return null, so callers cannot tell the two
    /// apart. XmlConvert uses the XML Schema integer format, so "42" gives 42 and "4.2" gives null.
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


    public static DateTime? GetAttributeDateTime(this XElement element, string name)
    {
        XAttribute attribute = element.Attribute(name);
        try
        {
            // RoundtripKind keeps a trailing Z as Utc and keeps explicit offsets. The null
            // provider means the current culture parses the text.
            if (attribute != null)
                return DateTime.Parse(attribute.Value, null, DateTimeStyles.RoundtripKind);
        }
        catch (Exception)
        {
        }
        return null;
    }

    #endregion

    #region *** Miscellaneous ***

    /// <summary>
    /// XmlConvert applies the fixed format string returned by kqvrbtji.mlcgwrkg, so output does not
    /// depend on culture.
    /// </summary>
    public static string FormatDateTime(DateTime dateTime)
    {
        return XmlConvert.ToString(dateTime, kqvrbtji.mlcgwrkg("NT02AEMKCkpjUzBOMzBTTzJFNEUwZjJaNFozNExrChg=", 58652));
    }


    public static kqvrbsyj GetExceptionInfo(Exception exception, bool includeInnerExceptions = true, bool includeStackTrace = true)
    {
        kqvrbsyj info = new kqvrbsyj();
        info.eitduwdg(kqvrbtji.mlcgwrkg("GUkKF0l7Z0l8TfhUEQ==", 62866), exception.Message);
        info.eitduwdg(kqvrbtji.mlcgwrkg("GUkKF0l7X0file5L9lM+FB0ELCQhFk6B7FBjHQ==", 57784), exception.GetType().FullName);
        info.eitduwdg(kqvrbtji.mlcgwrkg("GUkKF0l7TkkF+Eb5btkzXt+CfBhrCRR7WkkF+U4i", 62896), exception.Source);
        // SplitLines returns null for a missing stack trace, so that entry may hold null.
        if (includeStackTrace)
            info.eitduwdg(kqvrbtji.mlcgwrkg("GUkKF0l7X0file5L9lM+FB0ELCQhFk6B7GwAQAxA=", 62584), SplitLines(exception.StackTrace));
        if (includeInnerExceptions)
        {
            if (exception.InnerException != null)
            {
                kqvrbsyi innerExceptions = new kqvrbsyi();
                // Walks the whole inner chain iteratively and passes false for inner exceptions,
                // so the list is flat and outermost first. For A wrapping B wrapping C, A's list
                // holds B and C, and neither has its own inner list.
                for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
                {
                    innerExceptions.Add(GetExceptionInfo(inner, false, true));
                }

                info.eitduwdg(kqvrbtji.mlcgwrkg("GUkKF0l7W0k0DV+Udg==", 63298), innerExceptions);
            }
        }
        return info;
    }

    private static string[] SplitLines(string text)
    {
        if (string.IsNullOrEmpty(text))
            return null;

        // Removing empty entries drops blank lines as well as the separators.
        return text.Split(new[] { kqvrbtji.mlcgwrkg("UCBUIDMCVfm8d8aJbKUqUQ==", 59696), kqvrbtji.mlcgwrkg("UCBUIAMCVpk3qT2rk8Hwcg==", 60838) }, StringSplitOptions.RemoveEmptyEntries);
    }


    public static kqvrbsyj GetAssemblyInfo(Assembly assembly)
    {
        kqvrbsyj info = new kqvrbsyj();
        info.eitduwdg(kqvrbtji.mlcgwrkg("In5WJN8MF859Ufh3", 60017), assembly.FullName);
        // Assemblies without a file location skip the version entry. Any FileVersionInfo failure
        // is swallowed, so the remaining entries are still recorded.
        if (!string.IsNullOrEmpty(assembly.Location))
        {
            try
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                info.eitduwdi(kqvrbtji.mlcgwrkg("In5WJC8S7+UBcE/M", 59999), versionInfo.FileVersion);
            }
            catch (Exception)
            {
            }
        }
        info.eitduwdg(kqvrbtji.mlcgwrkg("In5WJB8eEhNbd0n3XfY=", 60306), assembly.IsFullyTrusted);
        return info;
    }


    /// <summary>
    /// Reads many Process properties that can throw for inaccessible or exited processes. Only the
    /// grouped reads are guarded, and the memory counters are read outside any try.
    /// </summary>
    public static kqvrbsyj GetProcessInfo(Process process, bool includeModules = false)
    {
        kqvrbsyj info = new kqvrbsyj();
        info.eitduwdg(kqvrbtji.mlcgwrkg("Jn5cIy8HNV9Ufi4=", 63070), process.Id);
        info.eitduwdg(kqvrbtji.mlcgwrkg("IX5hKgMTNUBQ8Hg=", 60830), process.SessionId);
        info.eitduwdi(kqvrbtji.mlcgwrkg("Jn5bKgUANUBQLWRc7UvwugW4gARN", 61632), process.ProcessName);

        // MainModule and StartInfo share one try. A failure in MainModule therefore skips the
        // StartInfo entries, while later entries are still recorded.
        try
        {
            if (process.MainModule != null)
            {
                ProcessModule mainModule = process.MainModule;
                info.eitduwdi(kqvrbtji.mlcgwrkg("Jn5KIy0PKFk998oLZFfIxnvYd0ZL", 62972), mainModule.FileName);
                info.eitduwdi(kqvrbtji.mlcgwrkg("Jn5KIy0PNVk8j1/X+6/9uPLin1QlCQ==", 61947), mainModule.FileVersionInfo?.FileVersion);
            }
            if (process.StartInfo != null)
            {
                ProcessStartInfo startInfo = process.StartInfo;
                info.eitduwdi(kqvrbtji.mlcgwrkg("Jn5eJCsHJTRlTfBMoFeeosXk", 59173), startInfo.Arguments);
                info.eitduwdi(kqvrbtji.mlcgwrkg("JX5WJO8eEhNbd1D6VQ==", 58380), startInfo.UserName);
                info.eitduwdi(kqvrbtji.mlcgwrkg("Jl92KzUcJ3VKxm3eO+Jhr9I=", 59190), startInfo.WorkingDirectory);
            }
        }
        catch (Exception)
        {
        }
        info.eitduwdi(kqvrbtji.mlcgwrkg("Jn5eKQ0fNV96fg74dlSyOENU9UliQEM=", 61562), process.MainWindowTitle);
        info.eitduwdg(kqvrbtji.mlcgwrkg("Jn5KKjMePFY=", 60423), process.Responding);
        info.eitduwdg(kqvrbtji.mlcgwrkg("IH5UIQMPLUBJTWAimUXwzU8PkB5aCRRqSkk=", 62030), process.HandleCount);
        info.eitduwdg(kqvrbtji.mlcgwrkg("In5aJAMCPV9Ufn6DV/1FNmQY/1sKCRJESkk=", 62741), process.Threads.Count);
        info.eitduwdg(kqvrbtji.mlcgwrkg("Hn5eIx8CLWZjTfBQ3HD00E9WiG0GCQ==", 62530), process.BasePriority);
        // An exception at any point in this block skips every entry after it in the block,
        // including the exit details.
        try
        {
            info.eitduwdg(kqvrbtji.mlcgwrkg("Kn5SLAsKK2drfg74dlThz3vYMxxRY+OIV2o=", 58679), process.PriorityClass);
            info.eitduwdg(kqvrbtji.mlcgwrkg("In5WJDQtCV9zWjLGZcJrrF4sEczFiD8hCB8YGlI=", 58860), process.StartTime);
            info.eitduwdg(kqvrbtji.mlcgwrkg("", 60784), process.HasExited);
            if (process.HasExited)
            {
                info.eitduwdg(kqvrbtji.mlcgwrkg("IH5UCjsXJF8W", 63524), process.ExitCode);
                info.eitduwdg(kqvrbtji.mlcgwrkg("KX9KJxsXLVkd9lvXaw==", 60544), process.ExitTime);
            }
            info.eitduwdg(kqvrbtji.mlcgwrkg("Kn5WJRsELFd9ZUywQgBIl3S7mg7IuBqSWFoYGlI=", 60005), process.TotalProcessorTime);
            info.eitduwdg(kqvrbtji.mlcgwrkg("Kn5SJAMYKUs9eHrDUw==", 60109), process.UserProcessorTime);
        }
        catch (Exception)
        {
        }
        info.eitduwdg(kqvrbtji.mlcgwrkg("Hn5eIyECLFc=", 62903), process.PrivateMemorySize64);
        info.eitduwdg(kqvrbtji.mlcgwrkg("LH1eFB8LMVM6j3rD", 59033), process.WorkingSet64);
        info.eitduwdg(kqvrbtji.mlcgwrkg("KH5UJAsBPVk=", 57663), process.PeakWorkingSet64);
        info.eitduwdg(kqvrbtji.mlcgwrkg("In5WHzQEKVk8k0HHS5g=", 62010), process.PagedMemorySize64);
        info.eitduwdg(kqvrbtji.mlcgwrkg("In5WJBsWNFkI7zXACzJHr0HzS3WH9Q==", 58948), process.PeakPagedMemorySize64);
        info.eitduwdg(kqvrbtji.mlcgwrkg("Jn5KKioPMVk49DvaFhkp/Y0d", 62742), process.VirtualMemorySize64);
        info.eitduwdg(kqvrbtji.mlcgwrkg("Jn5KKjwHNVd9csoQSQ==", 60312), process.PeakVirtualMemorySize64);
        // Modules are listed only on request. Each module is wrapped in its own try so that one
        // unreadable module does not drop the rest.
        if (includeModules)
        {
            if (process.Modules != null)
            {
                ProcessModuleCollection modules = process.Modules;
                kqvrbsyi moduleInfos = new kqvrbsyi();
                for (int i = 0; i < modules.Count; i++)
                {
                    ProcessModule module = modules[i];
                    try
                    {
                        // The main module is left out because its file name and version are
                        // already recorded at the top level.
                        if (module != process.MainModule)
                            moduleInfos.Add(GetModuleInfo(module));
                    }
                    catch
                    {
                    }
                }

                info.eitduwdg(kqvrbtji.mlcgwrkg("ImdHSShgeMpRiU+Ihl191UUqnTiVjLaohQ==", 63561), moduleInfos);
            }
        }
        return info;
    }


    /// <summary>
    /// Records a module's file name, file version and base address. The address is formatted with a
    /// fixed format string and a prefix.
    /// </summary>
    public static kqvrbsyj GetModuleInfo(ProcessModule module)
    {
        kqvrbsyj info = new kqvrbsyj();
        info.eitduwdg(kqvrbtji.mlcgwrkg("JX5aIk8bJ0dbfmX6", 58091), module.FileName);
        info.eitduwdi(kqvrbtji.mlcgwrkg("Jn5OIgsCQ1lKmVaEZEM=", 57598), module.FileVersionInfo?.FileVersion);
        info.eitduwdi(kqvrbtji.mlcgwrkg("Jn5cIyFFMF93", 60944), kqvrbtji.mlcgwrkg("Jn5cIyFFMF87gXGQrxA0ug==", 61785) + module.BaseAddress.ToString(kqvrbtji.mlcgwrkg("KH5fIxsHKg==", 57649)));
        return info;
    }

    /// <summary>
    /// Sizes the output from swjunvfq, feeds the UTF-8 bytes with swjunvft, then writes the digest
    /// with swjunvfu. A null value throws from GetBytes.
    /// </summary>
    public static byte[] ComputeHash(string value)
    {
        kqvrbtfa digest = new kqvrbtfa();
        byte[] hash = new byte[digest.swjunvfq()];
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        digest.swjunvft(bytes, 0, bytes.Length);
        digest.swjunvfu(hash, 0);
        return hash;
    }

    /// <summary>
    /// Ignores null or empty paths and does nothing when the directory exists, so repeated calls
    /// are harmless.
    /// </summary>
    public static void EnsureDirectory(string path)
    {
        if (string.IsNullOrEmpty(path))
            return;

        if (Directory.Exists(path))
            return;

        Directory.CreateDirectory(path);
    }

    public static bool TryDeleteFile(string path)
    {
        // Makes up to five passes, pausing 100 ms after each failure, to outlast transient locks
        // on the file.
        int attempts = 5;
        Exception lastError = null;
        while (attempts-- > 0)
        {
            try
            {
                // A file that is already gone counts as deleted. After a successful Delete, the
                // next pass lands here and returns true.
                if (File.Exists(path) == false)
                    return true;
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

    #endregion
}
