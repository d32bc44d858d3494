/*
 * Parses and renders license key entries, runs license data through a byte transform, and
 * deep-copies object graphs. KeyValuePair turns a comma-separated "name, tag=value, ..." string
 * into fields and renders them back into a cached text form that every setter invalidates.
 * LicensingLeaf takes a leading element name off such a string and hands the rest to
 * KeyValuePair.FromString. Encryption converts strings to UTF-8 bytes, runs them through a newly
 * built XCrypt, and encodes the result as Base64 or through a supplied IEncoding. Xml.DeepCopy
 * clones a graph by reflection while tracking already copied references per thread.
 */
using System;
using System.Text;
using Torsavex.Licensing.Properties;

namespace Torsavex.Licensing
{
    internal sealed class KeyValuePair
    {
        private string m_Name;
        private string m_UniqueId;
        private string m_Value;
        private string m_Value2;
        /// <summary>
        /// Cache of the Converted text; null means it must be rebuilt, which every setter forces.
        /// </summary>
        private string m_Converted;
        private bool m_Lean;
        private bool m_BlackListing;

        /// <summary>
        /// Leaves every field null or false; FromString uses it and then fills the fields through
        /// the setters.
        /// </summary>
        internal KeyValuePair()
        {
        }

        public KeyValuePair(string name)
        {
            if (name == null)
                throw new ArgumentNullException(Strings.ErrorNullKvpName);

            m_Name = name;
        }

        /// <summary>
        /// Only the name is checked; a null value is allowed and simply leaves Value out of
        /// Converted.
        /// </summary>
        public KeyValuePair(string name, string value)
        {
            if (name == null)
                throw new ArgumentNullException(Strings.ErrorNullKvpNameValue);

            m_Name = name;
            m_Value = value;
        }

        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                m_Converted = null;
            }
        }
        public string UniqueId
        {
            get { return m_UniqueId; }
            set
            {
                m_UniqueId = value;
                m_Converted = null;
            }
        }
        public string Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                m_Converted = null;
            }
        }
        public string Value2
        {
            get { return m_Value2; }
            set
            {
                m_Value2 = value;
                m_Converted = null;
            }
        }
        /// <summary>
        /// Write-only flag that shows only through the marker it adds to Converted.
        /// </summary>
        public bool Lean
        {
            set
            {
                m_Lean = value;
                m_Converted = null;
            }
        }
        public bool BlackListing
        {
            set
            {
                m_BlackListing = value;
                m_Converted = null;
            }
        }

        /// <summary>
        /// Builds the name followed by one segment per set part, in a fixed order: Value, UniqueId,
        /// Value2, then the Lean and BlackListing markers. The result is stored in m_Converted and
        /// returned unchanged until a setter clears it.
        /// </summary>
        public string Converted
        {
            get
            {
                if (m_Converted != null)
                    return m_Converted;

                var sb = new StringBuilder();
                sb.Append(m_Name);
                // An empty Value is treated like a null one and omitted, whereas UniqueId and
                // Value2 below are written whenever non-null, with a placeholder in place of an
                // empty string.
                if (!string.IsNullOrEmpty(m_Value))
                {
                    sb.Append(Strings.KvpUniqueness);
                    sb.Append(Strings.KvpPartial);
                    sb.Append(m_Value);
                }

                if (m_UniqueId != null)
                {
                    sb.Append(Strings.KvpUniqueness);
                    sb.Append(Strings.KvpMinute);
                    sb.Append(m_UniqueId.Length == 0 ? Strings.KvpEmptyUniqueId : m_UniqueId);
                }

                if (m_Value2 != null)
                {
                    sb.Append(Strings.KvpUniqueness);
                    sb.Append(Strings.KvpAuxiliary);
                    sb.Append(m_Value2.Length == 0 ? Strings.KvpEmptyAux : m_Value2);
                }

                if (m_Lean)
                {
                    sb.Append(Strings.KvpLeanMode);
                }
                
                if (m_BlackListing)
                {
                    sb.Append(Strings.KvpBlackListing);
                }

                return m_Converted = sb.ToString();
            }
        }

        public override string ToString()
        {
            return Converted;
        }

        /// <summary>
        /// The first comma-separated segment, trimmed, is the name, and each later segment must be
        /// a single tag=value pair. A tag repeated later overwrites the earlier one, and
        /// unrecognised tags are ignored.
        /// </summary>
        public static KeyValuePair FromString(string text)
        {
            if (text == null)
                throw new ArgumentNullException(Strings.ErrorNullLicenseKvp);

            if (text.Length == 0)
                throw new ArgumentException(Strings.ErrorFormatLicenseKvp);

            var parsedKvp = new KeyValuePair();
            var parsedText = text.Split(new[] {','});
            var totalCount = parsedText.Length;
            for (var n = 0; n < totalCount; ++n)
            {
                // Only the whole segment is trimmed, so spaces around '=' stay in the tag and
                // value; a tag written with a space before '=' matches no case and is dropped.
                var splitText = parsedText[n].Trim();
                if (n == 0)
                {
                    parsedKvp.Name = splitText;
                    continue;
                }

                var equalsSplit = splitText.Split(new[] { '=' });
                // A segment without '=' or with more than one fails here; for example "N, a=b, c"
                // throws on its third segment. Because the text is split on every comma, a value
                // cannot contain a comma either.
                if (equalsSplit.Length != 2)
                    throw new ArgumentException(Strings.ErrorFormatLicenseKvpEquals);

                // Tags are lower-cased with the invariant culture before matching, so a tag
                // constant containing upper-case letters could never match.
                switch (equalsSplit[0].ToLowerInvariant())
                {
                    case Strings.TagValue:
                        parsedKvp.Value = equalsSplit[1];
                        break;

                    case Strings.TagUnique:
                    case Strings.TagUniqueId:
                        parsedKvp.UniqueId = equalsSplit[1];
                        break;

                    case Strings.TagUniqueAux:
                        parsedKvp.Value2 = equalsSplit[1];
                        break;

                    case Strings.TagLeanMode:
                        var textLean = equalsSplit[1];
                        // Any text other than the yes constant, compared case-insensitively,
                        // clears the flag.
                        parsedKvp.Lean =
                            Strings.LeanValueYes.Equals(textLean, StringComparison.OrdinalIgnoreCase);
                        break;

                    case Strings.TagBlackListing:
                        var textBlackListing = equalsSplit[1];
                        parsedKvp.BlackListing =
                            Strings.BlackListingValueYes.Equals(textBlackListing, StringComparison.OrdinalIgnoreCase);
                        break;

                    default:
                        break;
                }
            }

            return parsedKvp;
        }
    }

    internal sealed class LicensingLeaf
    {
        private string m_ElementName;
        private KeyValuePair m_KeyValue;
        private string m_Converted;

        internal LicensingLeaf()
        {
        }

        public string KeyValueName
        {
            set
            {
                m_ElementName = value;
                m_Converted = null;
            }
        }

        public KeyValuePair KeyValue
        {
            get { return m_KeyValue; }
            set
            {
                m_KeyValue = value;
                m_Converted = null;
            }
        }

        /// <summary>
        /// Splits at the first comma only: the trimmed part before it becomes the element name and
        /// everything after goes to KeyValuePair.FromString, so "E, N, t=v" gives element E and
        /// pair name N.
        /// </summary>
        public static LicensingLeaf FromString(string text)
        {
            if (text == null)
                throw new ArgumentNullException(Strings.ErrorNullLicenseLeaf);

            if (text.Length == 0)
                throw new ArgumentException(Strings.ErrorFormatLicenseLeaf);

            var leaf = new LicensingLeaf();
            var i = text.IndexOf(',');
            // Text with no comma cannot hold a pair and is rejected.
            if (i == -1)
                throw new ArgumentException(Strings.ErrorFormatLicenseLeafKvp);

            leaf.KeyValueName = text.Substring(0, i).Trim();
            leaf.KeyValue = KeyValuePair.FromString(text.Substring(i + 1));
            return leaf;
        }
    }

    internal sealed class Encryption
    {
        private readonly System.Text.Encoding m_TextEncoding;
        private readonly ICryptLibrary m_CryptLibrary;
        private XCrypt m_Enhanced;
        private ISimpleEncoding m_Simple;

        public Encryption()
        {
            m_CryptLibrary = new CryptLibraryMd5();
            m_TextEncoding = System.Text.Encoding.UTF8;
            m_Simple = new SimpleHexEncoding();
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of input and returns Base64; Decrypt(string, byte[]) is its
        /// counterpart and expects that Base64 form.
        /// </summary>
        public string Encrypt(string input, byte[] key)
        {
            return Convert.ToBase64String(XcryptHelper(true, m_TextEncoding.GetBytes(input), key));
        }

        public byte[] EncryptToBytes(string input, byte[] key)
        {
            var inputBytes = m_TextEncoding.GetBytes(input);
            return XcryptHelper(true, inputBytes, key);
        }

        /// <summary>
        /// Same as above, but the caller chooses how the output bytes become text; decrypt with the
        /// overload taking the same IEncoding.
        /// </summary>
        public string Encrypt(string input, byte[] key, IEncoding encoding)
        {
            var inputBytes = m_TextEncoding.GetBytes(input);
            var output = XcryptHelper(true, inputBytes, key);
            return encoding.Encode(output);
        }

        public byte[] Encrypt(byte[] input, byte[] key)
        {
            return XcryptHelper(true, input, key);
        }

        public string Decrypt(string input, byte[] key)
        {
            var bytes = XcryptHelper(false, Convert.FromBase64String(input), key);
            return m_TextEncoding.GetString(bytes, 0, bytes.Length);
        }

        public string Decrypt(string input, byte[] key, IEncoding encoding)
        {
            var inputBytes = encoding.Decode(input);
            var outputBytes = XcryptHelper(false, inputBytes, key);
            return m_TextEncoding.GetString(outputBytes, 0, outputBytes.Length);
        }

        public string DecryptToString(byte[] input, byte[] key)
        {
            var bytes = XcryptHelper(false, input, key);
            return m_TextEncoding.GetString(bytes, 0, bytes.Length);
        }

        public byte[] Decrypt(byte[] input, byte[] key)
        {
            return XcryptHelper(false, input, key);
        }

        /// <summary>
        /// Builds a new XCrypt on every call and initializes it with the direction and the key
        /// wrapped in XCryptKey, then transforms the whole source in one pass. The instance is kept
        /// in m_Enhanced, so each call replaces the one from the previous call.
        /// </summary>
        private byte[] XcryptHelper(bool encrypt, byte[] source, byte[] key)
        {
            byte[] output = null;
            try
            {
                if (m_Simple == null)
                    m_Enhanced = new XCrypt(m_CryptLibrary);
                else
                    m_Enhanced = new XCrypt(m_CryptLibrary, m_Simple);

                m_Enhanced.Initialize(encrypt, new XCryptKey(key));
                output = m_Enhanced.Transform(source);
            }
            catch (XCryptException ex)
            {
                // Only the message of an XCryptException survives, rethrown as
                // InvalidOperationException; other exception types pass through unwrapped.
                throw new InvalidOperationException(ex.Message);
            }

            return output;
        }
    }

    internal static class Xml
    {
        /// <summary>
        /// Maps each source object already seen in the current copy to its copy, compared by
        /// reference, so shared references stay shared and cycles end; being per thread, concurrent
        /// copies do not mix.
        /// </summary>
        [ThreadStatic]
        private static System.Collections.Generic.Dictionary<object, object> copies;

        public static T DeepCopy<T>(T obj)
        {
            if (obj == null)
                throw new ArgumentNullException(Strings.ErrorNullCopy);
            // The previous map is saved and restored in finally, so a nested DeepCopy on the same
            // thread gets its own map and the outer one resumes intact even if the copy throws.
            var previous = copies;
            copies = new System.Collections.Generic.Dictionary<object, object>(System.Collections.Generic.ReferenceEqualityComparer.Instance);
            try
            {
                return (T)ObjectCopier(obj);
            }
            finally
            {
                copies = previous;
            }
        }

        private static object ObjectCopier(object objectSource)
        {
            if (objectSource == null)
                return null;

            var sourceType = objectSource.GetType();
            var objectType = sourceType;
            // Primitives, enums and strings are returned as the same object: boxed primitives and
            // enums hold no references, and strings cannot be changed.
            if (objectType.IsPrimitive || objectType.IsEnum
                                       || sourceType == typeof(string))
                return objectSource;

            // A source reached a second time returns its existing copy, which keeps the shape of
            // the graph.
            if (copies.TryGetValue(objectSource, out var existing))
                return existing;

            if (objectType.IsArray)
            {
                // Clone keeps the rank and bounds of the source; each element is then deep-copied.
                var sourceArray = objectSource as Array;
                var arrayInstance = (Array)sourceArray.Clone();
                // The copy is registered before its elements are visited, so an element that
                // refers back to the array resolves to this copy.
                copies[objectSource] = arrayInstance;
                var indices = new int[sourceArray.Rank];
                for (var j = 0; j < sourceArray.Length; j++)
                {
                    // Turns the linear position j into one index per dimension, with the last
                    // dimension varying fastest; for a 2 by 3 array with zero lower bounds, j = 4
                    // gives 4 % 3 = 1 and 4 / 3 = 1, then 1 % 2 = 1, so indices [1, 1].
                    var rest = j;
                    for (var d = sourceArray.Rank - 1; d >= 0; d--)
                    {
                        var length = sourceArray.GetLength(d);
                        indices[d] = sourceArray.GetLowerBound(d) + rest % length;
                        rest /= length;
                    }
                    arrayInstance.SetValue(ObjectCopier(sourceArray.GetValue(indices)), indices);
                }
                return arrayInstance;
            }

            // Types that are neither classes nor value types are returned uncopied.
            if (!objectType.IsClass && !objectType.IsValueType)
                return objectSource;

            // Copy each field of the object
            // If the field is an object (not primitive or string) then it must also
            // be copied using this method.
            var instance = Activator.CreateInstance(objectSource.GetType());
            // For classes, Activator.CreateInstance above needs a public parameterless constructor
            // and throws otherwise. The new instance is registered before its fields are copied so
            // back-references resolve to it.
            copies[objectSource] = instance;
            var fieldList = new System.Collections.Generic.List<System.Reflection.FieldInfo>();
            // Walks up the base types with DeclaredOnly, so private fields of base classes are
            // included and no field is listed twice.
            for (var t = sourceType; t != null; t = t.BaseType)
                fieldList.AddRange(t.GetFields(System.Reflection.BindingFlags.Public
                            | System.Reflection.BindingFlags.NonPublic
                            | System.Reflection.BindingFlags.Instance
                            | System.Reflection.BindingFlags.DeclaredOnly));
            var fields = fieldList.ToArray();
            for (var i = 0; i < fields.Length; i++)
            {
                object field = fields[i].GetValue(objectSource);
                // Null fields are skipped, so such a field keeps whatever the constructor assigned
                // rather than being set back to null.
                if (field == null)
                    continue;

                // For a value type the instance is a box, and SetValue writes into that box, which
                // the cast in DeepCopy then unboxes.
                fields[i].SetValue(instance, ObjectCopier(field));
            }

            return instance;
        }
    }
}
