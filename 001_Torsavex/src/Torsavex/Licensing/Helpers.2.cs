using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing {
	/// <summary>
	/// A class providing common helper methods used throughout the Torsavex.Licensing
	/// library.
	/// </summary>
	internal static class Helpers {
        /// <summary>
        /// Converts a byte array into its equivalent, hexadecimal representation.
        /// </summary>
        /// <param name="bytes">An array of bytes to convert to a string.</param>
        /// <param name="upperCase">true to use uppercase characters; false to
        /// use lowercase characters.</param>
        /// <returns>A string representation of the bytes passed to the method, in
        /// hexadecimal representation.</returns>
        internal static string GetByteHexString(byte[] bytes, bool upperCase) {
            if (bytes == null)
                return string.Empty;

            // initialize a character array to hold the hexadecimal string
            // representation of the value. each byte will be represented by
            // two characters in hexadecimal.
            char[] c = new char[bytes.Length * 2];

            // initialize a variable to hold the index into the character
            // buffer.
            int index = 0, i;
            byte b;

            // iterate over the characters in the byte array
            for (i = 0; i < bytes.Length; i++) {
                // get the nth byte from the array
                b = bytes[i];

                // get the hexadecimal representation of the high
                // and low-order nibbles.
                c[index++] = GetHexChar(b >> 4, upperCase);
                c[index++] = GetHexChar(b & 0x0f, upperCase);
            }

            return new string(c);
        }

        /// <summary>
        /// Retrieves a character representing a hexadecimal value
        /// for the integer specified.
        /// </summary>
        /// <param name="n">An integer, between 0 and 15, that will be turned into
        /// a hexadecimal character.</param>
        /// <param name="upperCase">true to use uppercase characters; false to
        /// use lowercase characters.</param>
        /// <returns>A character with the corresponding hexadecimal value.</returns>
        private static char GetHexChar(int n, bool upperCase) {
            if (0 <= n && n <= 9)
                return (char)('0' + n);

            return (char)(n - 10 + (upperCase ? 'A' : 'a'));
        }

        /// <summary>
        /// Reads a fixed-length byte array from a BinaryReader's stream and
        /// reverses its order.
        /// </summary>
        /// <param name="reader">The binary reader from which to read
        /// data.</param>
        /// <param name="length">The length of the byte array to read.</param>
        /// <returns>An array of bytes read in from the stream.</returns>
        public static byte[] ReadBytes(BinaryReader reader, int length) {
            var bytes = reader.ReadBytes(length);

            if (bytes.Length != length)
                throw new InvalidOperationException("Invalid stream.");

            Array.Reverse(bytes);

            return bytes;
        }

        /// <summary>
        /// Writes a byte array to a BinaryWriter's stream in reverse order.
        /// </summary>
        /// <param name="writer">The binary writer to which to output
        /// data.</param>
        /// <param name="source">The bytes to write.</param>
        public static void WriteBytes(BinaryWriter writer, byte[] source) {
            var bytes = (byte[])source.Clone();

            Array.Reverse(bytes);
            writer.Write(bytes);
        }

        /// <summary>
        /// Performs a simple bitwise XOR on the bytes of a source array with
        /// the bytes in an obfuscation key.
        /// </summary>
        /// <param name="target">The target array containing the source array
        /// to obfuscate.</param>
        /// <param name="key">The obfuscation key to use.</param>
        /// <param name="offset">The zero-based index of the obfuscation offset.</param>
        /// <param name="count">The number of obfuscation bytes.</param>
        public static void ObfuscateBytes(byte[] target, byte[] key, int offset, int count) {
            int i;
            int keyLength = key.Length;

            // iterate over the bytes in the target
            for (i = 0; i < count; i++) {
                // perform a simple bitwise XOR on the value, using the key's value
                // to modify the resultant value.
                target[i + offset] ^= key[i % keyLength];
            }
        }

        /// <summary>
        /// Generates a set of random bytes of the length specified.
        /// </summary>
        /// <param name="length">The length, in bytes, of the random value to
        /// generate.</param>
        /// <returns>A byte array containing the random value.</returns>
        public static byte[] GetRandomBytes(int length) {
            byte[] bytes;

            bytes = new byte[length];
            new SecureRandom().NextBytes(bytes);

            return bytes;
        }

        /// <summary>
        /// Determines whether a byte array is null or has no elements.
        /// </summary>
        /// <param name="bytes">The array to test.</param>
        /// <returns>true if the array is null or empty; otherwise, false.</returns>
        public static bool IsNullOrEmpty(byte[] bytes) {
            return bytes == null || bytes.Length == 0;
        }

        /// <summary>
        /// Determines whether an array is null or has no elements.
        /// </summary>
        /// <param name="array">The array to test.</param>
        /// <returns>true if the array is null or empty; otherwise, false.</returns>
        public static bool IsNullOrEmpty<T>(this T[] array) {
            return array == null || array.Length == 0;
        }

        /// <summary>
        /// Determines if a list of constraints entitles a license
        /// to perform an activity.
        /// </summary>
        /// <param name="constraints">The constraints against which to compare
        /// the activity.</param>
        /// <param name="activity">The activity to test against the constraints.</param>
        /// <param name="comparison">The comparison used for exact matches; any
        /// comparison other than ordinal makes patterns case-insensitive.</param>
        /// <returns>true if the list is null or empty, or if any constraint
        /// allows the activity; otherwise, false.</returns>
        /// <remarks>
        /// Each constraint is compared as a simple string, in which case an exact
        /// match is required, and, when it is a pattern, as a regular expression.
        /// </remarks>
        public static bool Entitles(List<string> constraints, string activity, StringComparison comparison) {
            if (constraints == null || constraints.Count == 0)
                return true;

            foreach (var r in constraints) {
                Regex re = null;

                if (PatternRegex.IsPattern(r)) {
                    if (comparison == StringComparison.Ordinal) {
                        re = new PatternRegex(r);
                    } else {
                        re = new PatternRegex(r, RegexOptions.IgnoreCase);
                    }
                }

                if (string.Equals(r, activity, comparison))
                    return true;

                if (re != null && re.IsMatch(activity))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Calculates a hash code for the string specified.
        /// </summary>
        /// <param name="value">A string whose hash is to be calculated.</param>
        /// <returns>An integer representing the hash of the string passed to
        /// the method.</returns>
        public static int ComputeHashCode(string value) {
            if (string.IsNullOrEmpty(value))
                return 19218983;

            int result = 0;
            int shift = 0;

            for (int i = 0; i < value.Length; i++) {
                int j = value[i];

                result ^= (j << shift) | ((j >> shift) ^ 1160882098);
                shift = (shift + 1) % 32;
            }

            return result;
        }

        /// <summary>
        /// Calculates a Base32-encoded hash of the string specified.
        /// </summary>
        /// <param name="value">A string whose hash is to be calculated.</param>
        /// <returns>The hash, encoded as a Base32 string.</returns>
        public static string ComputeHashString(string value) {
            var key = new Key(ComputeHashCode(value));
            byte[] bytes = Encoding.UTF8.GetBytes(value);

            key.Transform(bytes, 0, bytes.Length);

            return new Base32Encoding().Encode(key.Value);
        }

        /// <summary>
        /// Calculates a hash of the string specified, as a Guid.
        /// </summary>
        /// <param name="value">A string whose hash is to be calculated.</param>
        /// <returns>A Guid built from the hash.</returns>
        public static Guid ComputeHashGuid(string value) {
            var key = new Key(ComputeHashCode(value));
            byte[] bytes = Encoding.UTF8.GetBytes(value);

            key.Transform(bytes, 0, bytes.Length);

            return key.ToGuid();
        }

        /// <summary>
        /// Determines whether a string is null or consists only of white-space
        /// characters.
        /// </summary>
        /// <param name="value">The string to test.</param>
        /// <returns>true if the string is null, empty or white space; otherwise,
        /// false.</returns>
        public static bool IsNullOrWhiteSpace(string value) {
            if (value != null) {
                for (int i = 0; i < value.Length; i++) {
                    if (!char.IsWhiteSpace(value[i]))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Trims a string and shortens it to the length specified.
        /// </summary>
        /// <param name="value">The string to truncate.</param>
        /// <param name="maxLength">The maximum number of characters to keep.</param>
        /// <returns>The truncated string, or null if the string was null.</returns>
        public static string Truncate(string value, int maxLength) {
            if (value == null)
                return null;

            value = value.Trim();
            if (value.Length > maxLength)
                value = value.Substring(0, maxLength) + Strings.Get("", 61598);

            return value;
        }

        /// <summary>
        /// Converts a string to lower camel case
        /// </summary>
        /// <param name="s">The string to convert.</param>
        /// <returns>The string in lower camel case</returns>
        public static string ToLowerCamelCase(string s) {
            if (string.IsNullOrEmpty(s) || char.IsLower(s, 0))
                return s;

            if (s.Length > 1 && char.IsUpper(s, 1))
                return s;

            return char.ToLowerInvariant(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Sanitizes a name so that it is suitable as a base filename in
        /// a filesystem.
        /// </summary>
        /// <param name="s">The string to convert.</param>
        /// <returns>The sanitized string.</returns>
        public static string SanitizeFilename(string s) {
            var invalidChars = Path.GetInvalidFileNameChars();

            return string.Join("_", s.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries)).TrimEnd('.');
        }

        /// <summary>
        /// Creates an instance of the type specified using its parameterless
        /// constructor.
        /// </summary>
        /// <param name="type">The Type instance from which to generate an instance.</param>
        /// <returns>An object representing the generated instance.</returns>
        internal static object CreateInstance(Type type) {
            return CreateInstance(type, null);
        }

        /// <summary>
        /// Creates an instance of the type specified using the constructor
        /// matching the arguments.
        /// </summary>
        /// <param name="type">The Type instance from which to generate an instance.</param>
        /// <param name="args">The arguments to pass to the constructor.</param>
        /// <returns>An object representing the generated instance.</returns>
        internal static object CreateInstance(Type type, object[] args) {
            if (type == null)
                throw new ArgumentNullException("type");

            return Activator.CreateInstance(type, args);
        }

        /// <summary>
        /// Returns the attribute of the type specified that is applied to
        /// a type or its ancestors.
        /// </summary>
        /// <param name="type">The type on which to find the attribute.</param>
        /// <param name="attributeType">The attribute to retrieve from the
        /// type.</param>
        /// <param name="inherit">true to search this type's inheritance chain
        /// to find the attributes; otherwise, false</param>
        /// <returns>An attribute instance representing the attribute retrieved
        /// from the type, or null if it could not be found.</returns>
        internal static Attribute GetAttribute(Type type, Type attributeType, bool inherit = false) {
            return Attribute.GetCustomAttribute(type, attributeType, inherit);
        }

        /// <summary>
        /// Gets the public key of the assembly in which the type passed is located.
        /// </summary>
        /// <param name="type">A Type from which to identify the originating
        /// assembly.</param>
        /// <returns>A byte array representing the assembly's public key.</returns>
        internal static byte[] GetPublicKey(Type type) {
            if (type == null)
                throw new ArgumentNullException("type");

            return GetPublicKey(type.Assembly);
        }

        /// <summary>
        /// Gets the public key of the assembly specified.
        /// </summary>
        /// <param name="assembly">An Assembly whose public key is to be
        /// returned.</param>
        /// <returns>A byte array representing the assembly's public key, or null
        /// if the assembly has no valid public key.</returns>
        internal static byte[] GetPublicKey(Assembly assembly) {
            if (assembly == null)
                throw new ArgumentNullException("assembly");

            var publicKey = assembly.GetName().GetPublicKey();

            if (!IsValidPublicKey(publicKey))
                return null;

            return publicKey;
        }

        /// <summary>
        /// Determines whether or not the key holds at least 160 bytes.
        /// </summary>
        /// <param name="publicKey">The public key as specified in an assembly's
        /// manifest.</param>
        /// <returns>true if the key is long enough; otherwise, false.</returns>
        private static bool IsValidPublicKey(byte[] publicKey) {
            if (publicKey == null)
                return false;

            return publicKey.Length >= 160;
        }

        /// <summary>
        /// Reads an element with the specified local name from an XML element, and
        /// returns its UTF-8-encoded value.
        /// </summary>
        /// <param name="element">The parent element whose attribute is to
        /// be read.</param>
        /// <param name="name">The name of the element to read.</param>
        /// <returns>A string representing the UTF-8 string encoded in the element,
        /// or null if the element could not be read.</returns>
        public static string ReadStringElement(this XElement element, string name) {
            var child = element.Element(name);

            return child != null ? child.Value : null;
        }

        /// <summary>
        /// Reads an element with the specified local name from an XML element, and
        /// returns its value, decoded from base64.
        /// </summary>
        /// <param name="element">The parent element whose attribute is to
        /// be read.</param>
        /// <param name="name">The name of the element to read.</param>
        /// <returns>An array of bytes decoded from the element,
        /// or null if the element could not be read.</returns>
        public static byte[] ReadBytesElement(this XElement element, string name) {
            var child = element.Element(name);

            return child != null ? child.ReadAsBytes() : null;
        }

        /// <summary>
        /// Reads an element's value from an XML element, and
        /// returns its value, decoded from base64.
        /// </summary>
        /// <param name="element">The XML element from which to read.</param>
        /// <returns>An array of bytes decoded from the element,
        /// or null if the element could not be read.</returns>
        public static byte[] ReadAsBytes(this XElement element) {
            var value = element.Value;

            return value != null ? Convert.FromBase64String(value) : null;
        }

        /// <summary>
        /// Reads an attribute with the specified local name from an XML element, and
        /// returns its string value.
        /// </summary>
        /// <param name="element">The XML element containing the attribute to
        /// be read.</param>
        /// <param name="name">The name of the attribute to read.</param>
        /// <returns>A string representing the text of the attribute, or null
        /// if the attribute could not be read.</returns>
        public static string ReadStringAttribute(this XElement element, string name) {
            var attribute = element.Attribute(name);

            return attribute != null ? attribute.Value : null;
        }

        /// <summary>
        /// Reads an attribute with the specified local name from an XML element, and
        /// returns its integer value.
        /// </summary>
        /// <param name="element">The XML element containing the attribute to
        /// be read.</param>
        /// <param name="name">The name of the attribute to read.</param>
        /// <returns>An integer representing the value of the attribute, or null
        /// if the attribute could not be read.</returns>
        public static int? ReadIntegerAttribute(this XElement element, string name) {
            var attribute = element.Attribute(name);

            try {
                if (attribute != null)
                    return XmlConvert.ToInt32(attribute.Value);
            }
            catch (Exception) {
                // ignore
            }

            return null;
        }

        /// <summary>
        /// Reads an attribute with the specified local name from an XML element, and
        /// returns its date/time value.
        /// </summary>
        /// <param name="element">The XML element containing the attribute to
        /// be read.</param>
        /// <param name="name">The name of the attribute to read.</param>
        /// <returns>A DateTime representing the value of the attribute, or null
        /// if the attribute could not be read.</returns>
        public static DateTime? ReadDateTimeAttribute(this XElement element, string name) {
            var attribute = element.Attribute(name);

            try {
                if (attribute != null)
                    return DateTime.Parse(attribute.Value, null, DateTimeStyles.RoundtripKind);
            }
            catch (Exception) {
                // ignore
            }

            return null;
        }

        /// <summary>
        /// Returns a formatted string for the DateTime value specified.
        /// </summary>
        /// <param name="time">A DateTime value whose value is to be
        /// returned.</param>
        /// <returns>A string built using the DateTime value specified.</returns>
        public static string GetDateTimeString(DateTime time) {
            return XmlConvert.ToString(time, "yyyy-MM-ddTHH:mm:ss.fffZ");
        }

        /// <summary>
        /// Retrieves diagnostic information for the exception specified.
        /// </summary>
        /// <param name="exception">The exception whose information is to be
        /// retrieved.</param>
        /// <param name="includeInnerExceptions">true to include the chain of
        /// inner exceptions.</param>
        /// <param name="includeStackTrace">true to include the stack trace.</param>
        /// <returns>A supplemental state object containing key/value pairs, each
        /// of which represents a piece of diagnostic information.</returns>
        public static SupplementalState GetExceptionDiagnostics(Exception exception, bool includeInnerExceptions = true, bool includeStackTrace = true) {
            var info = new SupplementalState();

            info.Add(Strings.Get("", 60820), (object)exception.Message);
            info.Add(Strings.Get("", 58936), (object)exception.GetType().FullName);
            info.Add(Strings.Get("", 57389), (object)exception.Source);

            if (includeStackTrace)
                info.Add(Strings.Get("", 62104), SplitStackTrace(exception.StackTrace));

            if (includeInnerExceptions && exception.InnerException != null) {
                var list = new SupplementalStateList();

                for (var inner = exception.InnerException; inner != null; inner = inner.InnerException)
                    list.Add(GetExceptionDiagnostics(inner, false, true));

                info.Add(Strings.Get("", 63664), list);
            }

            return info;
        }

        /// <summary>
        /// Splits a stack trace into its lines.
        /// </summary>
        /// <param name="stackTrace">The stack trace to split.</param>
        /// <returns>The non-empty lines of the stack trace, or null if the stack
        /// trace is null or empty.</returns>
        private static string[] SplitStackTrace(string stackTrace) {
            if (string.IsNullOrEmpty(stackTrace))
                return null;

            return stackTrace.Split(new string[] { Strings.Get("", 60541), Strings.Get("", 61320) }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Retrieves diagnostic information for the assembly specified.
        /// </summary>
        /// <param name="assembly">An Assembly instance whose information is
        /// to be retrieved.</param>
        /// <returns>A supplemental state object containing key/value pairs, each
        /// of which represents a piece of diagnostic information.</returns>
        public static SupplementalState GetAssemblyDiagnostics(Assembly assembly) {
            var info = new SupplementalState();

            info.Add("assemblyName", (object)assembly.FullName);
            if (!string.IsNullOrEmpty(assembly.Location)) {
                try {
                    var fileInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

                    info.Add("fileVersion", fileInfo.FileVersion);
                }
                catch (Exception) {
                    // ignore
                }
            }

            info.Add("fullyTrusted", assembly.IsFullyTrusted);

            return info;
        }

        /// <summary>
        /// Retrieves diagnostic information for the process specified.
        /// </summary>
        /// <param name="process">A Process instance whose information is
        /// to be retrieved.</param>
        /// <param name="includeModules">true to include information on the
        /// modules loaded by the process.</param>
        /// <returns>A supplemental state object containing key/value pairs, each
        /// of which represents a piece of diagnostic information.</returns>
        public static SupplementalState GetProcessDiagnostics(Process process, bool includeModules = false) {
            var info = new SupplementalState();

            info.Add("id", process.Id);
            info.Add("sessionId", process.SessionId);
            info.Add("processName", process.ProcessName);

            try {
                if (process.MainModule != null) {
                    var module = process.MainModule;

                    info.Add("mainModule", module.FileName);
                    info.Add("mainModuleVersion", module.FileVersionInfo?.FileVersion);
                }

                if (process.StartInfo != null) {
                    var startInfo = process.StartInfo;

                    info.Add("arguments", startInfo.Arguments);
                    info.Add("userName", startInfo.UserName);
                    info.Add("workingDirectory", startInfo.WorkingDirectory);
                }
            }
            catch (Exception) {
                // ignore
            }

            info.Add("windowTitle", process.MainWindowTitle);

            info.Add("isResponding", process.Responding);
            info.Add("handleCount", process.HandleCount);
            info.Add("threads", process.Threads.Count);
            info.Add("priority", process.BasePriority);

            try {
                info.Add("priorityClass", process.PriorityClass);
                info.Add("startTime", process.StartTime);
                info.Add("hasExited", process.HasExited);

                if (process.HasExited) {
                    info.Add("exitCode", process.ExitCode);
                    info.Add("exitTime", process.ExitTime);
                }

                info.Add("totalProcessorTime", process.TotalProcessorTime);
                info.Add("userProcessorTime", process.UserProcessorTime);
            }
            catch (Exception) {
                // ignore
            }

            info.Add("privateMemorySize64", process.PrivateMemorySize64);
            info.Add("workingSet64", process.WorkingSet64);
            info.Add("peakWorkingSet64", process.PeakWorkingSet64);
            info.Add("pagedMemorySize64", process.PagedMemorySize64);
            info.Add("peakPagedMemorySize64", process.PeakPagedMemorySize64);
            info.Add("virtualMemorySize64", process.VirtualMemorySize64);
            info.Add("peakVirtualMemorySize64", process.PeakVirtualMemorySize64);

            if (includeModules && process.Modules != null) {
                var modules = process.Modules;
                var list = new SupplementalStateList();

                for (int i = 0; i < modules.Count; i++) {
                    var module = modules[i];

                    try {
                        if (module != process.MainModule)
                            list.Add(GetProcessModuleDiagnostics(module));
                    } catch {
                        // ignore
                    }
                }

                info.Add("processModules", list);
            }

            return info;
        }

        /// <summary>
        /// Retrieves diagnostic information for the process module specified.
        /// </summary>
        /// <param name="module">A ProcessModule instance whose information is
        /// to be retrieved.</param>
        /// <returns>A supplemental state object containing key/value pairs, each
        /// of which represents a piece of diagnostic information.</returns>
        public static SupplementalState GetProcessModuleDiagnostics(ProcessModule module) {
            var info = new SupplementalState();

            info.Add("fileName", (object)module.FileName);
            info.Add("version", module.FileVersionInfo?.FileVersion);
            info.Add("baseAddress", "0x" + module.BaseAddress.ToString("X8"));

            return info;
        }

        /// <summary>
        /// Computes the digest of the UTF-8 bytes of the string specified.
        /// </summary>
        /// <param name="value">The string whose digest is to be computed.</param>
        /// <returns>A byte array containing the digest.</returns>
        public static byte[] ComputeDigest(string value) {
            var digest = new Digest();
            byte[] result = new byte[digest.GetDigestSize()];
            byte[] bytes = Encoding.UTF8.GetBytes(value);

            digest.BlockUpdate(bytes, 0, bytes.Length);
            digest.DoFinal(result, 0);

            return result;
        }

        /// <summary>
        /// Creates the directory specified if it does not exist yet.
        /// </summary>
        /// <param name="path">The path of the directory.</param>
        public static void EnsureDirectory(string path) {
            if (string.IsNullOrEmpty(path))
                return;

            if (Directory.Exists(path))
                return;

            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Attempts to delete a file, retrying a few times on failure.
        /// </summary>
        /// <param name="path">The path of the file to delete.</param>
        /// <returns>true if the file no longer exists or no attempt failed;
        /// otherwise, false.</returns>
        public static bool TryDeleteFile(string path) {
            int attempts = 5;
            Exception lastError = null;

            while (attempts-- > 0) {
                try {
                    if (!File.Exists(path))
                        return true;

                    File.Delete(path);
                }
                catch (Exception ex) {
                    lastError = ex;
                    Thread.Sleep(100);
                }
            }

            return lastError == null;
        }
    }
}
