/*
 * Defines a small tree of JSON-like nodes (named properties, arrays and keyed objects), a
 * converter that takes a string and returns such a node, a platform-requirement record, a keyed
 * collection of Restriction items tied to an ILicense, status-text helpers, a binary message
 * header and an exception type. Most members hold no logic of their own: each forwards to
 * CodeVirtualizer.Invoke with an integer id, the target (this, or null for statics), an object
 * array of its boxed arguments, and sometimes the running method's MethodBase, then casts the
 * returned object to its own type. Only constructors, plain field accessors, Clear and the
 * out-parameter handling in TryParse run directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;

namespace Torsavex
{
    namespace Licensing
    {
        /// <summary>
        /// A named node that pairs a path string with a value of any type; IsEmpty, Add and
        /// ToString forward to CodeVirtualizer.Invoke with this as the target.
        /// </summary>
        internal sealed class JsonDynamicProperty : JsonDynamicNode
        {
            /// <summary>
            /// The constructors reject null, but the Path setter writes straight to this field with
            /// no check.
            /// </summary>
            private string path;
            private object value;

            public string Path { get => path; set => path = value; }
            public object Value { get => this.value; set => this.value = value; }

            /// <summary>
            /// The returned object is unboxed to bool, so a null result would throw
            /// NullReferenceException and a non-bool result would throw InvalidCastException.
            /// </summary>
            public override bool IsEmpty => (bool)CodeVirtualizer.Invoke(8336265, null, this, null);

            public JsonDynamicProperty(string path)
            {
                // The check runs before any assignment, and the exception's parameter name comes
                // from StringTable.Get.
                if (path == null)
                    throw new ArgumentNullException(StringTable.Get(24011));
                this.Path = path;
            }

            /// <summary>
            /// Chaining to this(path) runs the null check first, so Value is set only after the
            /// path has been accepted.
            /// </summary>
            public JsonDynamicProperty(string path, object value) : this(path)
            {
                this.Value = value;
            }

            public override void Add(object content) =>
                    CodeVirtualizer.Invoke(8336554, null, this, new object[] { content });

            public override string ToString() =>
                    (string)CodeVirtualizer.Invoke(8336925, null, this, null);
        }

        /// <summary>
        /// An ordered list of arbitrary items. Items returns the live list itself, so an item
        /// appended through Items.Add skips the overridden Add. Count reads Items.Count directly:
        /// for example, after three appends through Items, Count is 3.
        /// </summary>
        internal sealed class JsonDynamicArray : JsonDynamicNode, IEnumerable<object>, IEnumerable
        {
            private readonly List<object> items = new List<object>();

            public List<object> Items => this.items;
            public override bool IsEmpty => (bool)CodeVirtualizer.Invoke(8337250, null, this, null);
            public int Count => Items.Count;

            public JsonDynamicArray()
            {
            }

            public override void Add(object content) =>
                CodeVirtualizer.Invoke(8337503, null, this, new object[] { content });

            public override string ToString() =>
                (string)CodeVirtualizer.Invoke(8326687, null, this, null);

            /// <summary>
            /// Both enumerators pass the running method's MethodBase, resolved with
            /// GetMethodFromHandle against the runtime type, together with this. The generic and
            /// non-generic versions use different ids.
            /// </summary>
            public IEnumerator<object> GetEnumerator() =>
                (IEnumerator<object>)CodeVirtualizer.Invoke(8327030, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

            IEnumerator IEnumerable.GetEnumerator() =>
                (IEnumerator)CodeVirtualizer.Invoke(8343474, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
        }

        /// <summary>
        /// An IList of JsonDynamicProperty entries backed by the items field, which the constructor
        /// creates. Apart from Clear, every list operation forwards to CodeVirtualizer.Invoke.
        /// </summary>
        internal sealed class DynamicJsonObject : JsonDynamicNode, IList<JsonDynamicProperty>, ICollection<JsonDynamicProperty>, IEnumerable<JsonDynamicProperty>, IEnumerable
        {
            private List<JsonDynamicProperty> items;
            /// <summary>
            /// The getter does not read the items field directly; it returns whatever Invoke
            /// yields, cast to List&lt;JsonDynamicProperty&gt;.
            /// </summary>
            public List<JsonDynamicProperty> Items =>
                (List<JsonDynamicProperty>)CodeVirtualizer.Invoke(8347043, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

            /// <summary>
            /// The setter passes the key and then the value, in that order, in a two-element array.
            /// </summary>
            public object this[string property]
            {
                get =>
                    CodeVirtualizer.Invoke(8347472, null, this, new object[] { property });
                set =>
                    CodeVirtualizer.Invoke(8339485, null, this, new object[] { property, value });
            }

            public JsonDynamicProperty this[int index]
            {
                // A result that is not a JsonDynamicProperty throws InvalidCastException at this
                // cast.
                get => (JsonDynamicProperty)CodeVirtualizer.Invoke(8339834, null, this, new object[] { index });
                set => CodeVirtualizer.Invoke(8339932, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { index, value });
            }

            public override bool IsEmpty => (bool)CodeVirtualizer.Invoke(8340003, null, this, null);
            public int Count => (int)CodeVirtualizer.Invoke(8340224, null, this, null);
            public bool IsReadOnly => (bool)CodeVirtualizer.Invoke(8340583, null, this, null);

            public DynamicJsonObject()
            {
                // Clear depends on this list being non-null, and this constructor is the only
                // place that assigns it.
                this.items = new List<JsonDynamicProperty>();
            }

            /// <summary>
            /// Empties the backing list in place without going through Invoke.
            /// </summary>
            public void Clear() => items.Clear();

            /// <summary>
            /// This overload overrides the base node's Add(object). C# overload resolution picks it
            /// whenever the argument's static type is not JsonDynamicProperty.
            /// </summary>
            public override void Add(object obj) =>
                CodeVirtualizer.Invoke(8340960, null, this, new object[] { obj });

            /// <summary>
            /// Satisfies ICollection&lt;JsonDynamicProperty&gt;.Add and is chosen for any argument
            /// statically typed as JsonDynamicProperty.
            /// </summary>
            public void Add(JsonDynamicProperty item) =>
                CodeVirtualizer.Invoke(8346974, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { item });

            /// <summary>
            /// AddProperty, AddObject, AddArray and AddString each pass the key and then the value
            /// as a two-element array.
            /// </summary>
            public void AddProperty(string key, object value) =>
                CodeVirtualizer.Invoke(8341064, null, this, new object[] { key, value });

            public void AddObject(string key, object value) =>
                CodeVirtualizer.Invoke(8341274, null, this, new object[] { key, value });

            public void AddArray(string key, object value) =>
                CodeVirtualizer.Invoke(8341511, null, this, new object[] { key, value });

            /// <summary>
            /// The whole dictionary goes to Invoke as one array element.
            /// </summary>
            public void AddRange(IDictionary dict) =>
                CodeVirtualizer.Invoke(8342136, null, this, new object[] { dict });

            public void AddString(string key, string value) =>
                CodeVirtualizer.Invoke(8342236, null, this, new object[] { key, value });

            /// <summary>
            /// Boxing an int? gives null when it has no value, so AddInt32("a", null) sends { "a",
            /// null }, and AddInt32("a", 5) sends a boxed int 5.
            /// </summary>
            public void AddInt32(string key, int? value) =>
                CodeVirtualizer.Invoke(8342349, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { key, value });

            public override string ToString() =>
                (string)CodeVirtualizer.Invoke(8342566, null, this, null);

            public IEnumerator<JsonDynamicProperty> GetEnumerator() =>
                (IEnumerator<JsonDynamicProperty>)CodeVirtualizer.Invoke(8342815, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

            IEnumerator IEnumerable.GetEnumerator() =>
                (IEnumerator)CodeVirtualizer.Invoke(8343138, null, this, null);

            public int IndexOf(JsonDynamicProperty item) =>
                (int)CodeVirtualizer.Invoke(8343390, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { item });

            public void Insert(int index, JsonDynamicProperty item) =>
                CodeVirtualizer.Invoke(8341010, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { index, item });

            public void RemoveAt(int index) =>
                CodeVirtualizer.Invoke(8346514, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { index });

            public bool Remove(JsonDynamicProperty item) =>
                (bool)CodeVirtualizer.Invoke(8351715, null, this, new object[] { item });

            public bool Contains(JsonDynamicProperty item) =>
                (bool)CodeVirtualizer.Invoke(8351852, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { item });

            public void CopyTo(JsonDynamicProperty[] array, int arrayIndex) =>
                CodeVirtualizer.Invoke(8352216, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { array, arrayIndex });

            public JsonDynamicProperty GetProperty(string key) =>
                (JsonDynamicProperty)CodeVirtualizer.Invoke(8352386, null, this, new object[] { key });

            /// <summary>
            /// Takes a key and returns an int, unboxed from the object that Invoke returns.
            /// </summary>
            private int GetKeyIndexPosition(string key) =>
                (int)CodeVirtualizer.Invoke(8352820, null, this, new object[] { key });
        }

        /// <summary>
        /// Carries an optional error code. Only the two-argument constructor sets errorCode, so the
        /// one-argument form leaves it at 0. ErrorCode and Message are forwarded rather than read
        /// from fields.
        /// </summary>
        internal sealed class DynamicJsonValueException : Exception
        {
            private int errorCode;
            public int ErrorCode => (int)CodeVirtualizer.Invoke(8353044, null, this, null);

            public DynamicJsonValueException(string message) : base(message)
            {
            }

            public DynamicJsonValueException(string message, int errorCode) : base(message)
            {
                this.errorCode = errorCode;
            }

            public override string Message => (string)CodeVirtualizer.Invoke(8353286, null, this, null);
        }

        internal sealed class DynamicJsonConverter
        {
            /// <summary>
            /// A plain int that starts at 0 and is exposed through Settings without any checks.
            /// </summary>
            private int settings;

            public DynamicJsonConverter()
            {
            }

            public int Settings { get => settings; set => settings = value; }

            /// <summary>
            /// Takes the raw string and returns a JsonDynamicNode. The static ReadValue and
            /// FindToken helpers work on a StringBuilder and pass null as their Invoke target.
            /// </summary>
            public JsonDynamicNode ToDynamicObject(string data) =>
                (JsonDynamicNode)CodeVirtualizer.Invoke(8348146, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { data });

            private static object ReadValue(StringBuilder text, bool isValue) =>
                CodeVirtualizer.Invoke(8348661, null, null, new object[] { text, isValue });

            /// <summary>
            /// Takes the text, a start position and a token string, and returns an int.
            /// </summary>
            private static int FindToken(StringBuilder text, int start, string token) =>
                (int)CodeVirtualizer.Invoke(8349622, null, null, new object[] { text, start, token });
        }

        /// <summary>
        /// flags is always set. The three nullable ids stay null unless the matching constructor
        /// sets them: one argument leaves all three null, two set platformId, three add
        /// productTypeId, and four add servicePackMajor.
        /// </summary>
        internal sealed class SupportedPlatform
        {
            private int flags;
            private int? platformId;
            private int? productTypeId;
            private int? servicePackMajor;

            /// <summary>
            /// Out parameters cannot travel inside an object array. The method therefore boxes
            /// value and a null platform into args, invokes, and then reads args[1] back as the out
            /// result. If args[1] is not replaced, platform stays null.
            /// </summary>
            public static bool TryParse(string value, out SupportedPlatform platform)
            {
                platform = null;
                object[] args = new object[] { value, platform };
                bool result = (bool)CodeVirtualizer.Invoke(8350841, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SupportedPlatform).TypeHandle), null, args);
                platform = (SupportedPlatform)args[1];
                return result;
            }

            public bool IsValidPlatform(string osPlatform) =>
                (bool)CodeVirtualizer.Invoke(8351971, null, this, new object[] { osPlatform });

            public bool IsValidProductType(Version productType) =>
                (bool)CodeVirtualizer.Invoke(8351370, null, this, new object[] { productType });

            public SupportedPlatform(int flags)
            {
                // The lowest accepted value is -1: flags = -1 passes, while -2 throws
                // ArgumentOutOfRangeException with a parameter name taken from StringTable.Get.
                if (flags < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(24014));

                this.flags = flags;
            }

            public SupportedPlatform(int flags, int platformId)
            {
                if (flags < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(23591));

                // Parameters are checked in order, so with flags = -2 and platformId = -5, the
                // flags exception is the one thrown.
                if (platformId < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(23562));

                this.flags = flags;
                // Wrapping even -1 in new int?() gives HasValue true, which is how a supplied id
                // differs from one left unset.
                this.platformId = new int?(platformId);
            }

            public SupportedPlatform(int flags, int platformId, int productTypeId)
            {
                if (flags < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(23727));

                if (platformId < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(22829));

                if (productTypeId < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(22694));

                this.flags = flags;
                this.productTypeId = new int?(productTypeId);
                this.platformId = new int?(platformId);
            }

            public SupportedPlatform(int flags, int platformId, int productTypeId, int servicePackMajor)
            {
                if (flags < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(22043));

                if (platformId < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(22045));

                if (productTypeId < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(22039));

                // Each constructor passes its own StringTable.Get ids for its parameter names.
                if (servicePackMajor < -1)
                    throw new ArgumentOutOfRangeException(StringTable.Get(22025));

                this.flags = flags;
                this.productTypeId = new int?(productTypeId);
                this.platformId = new int?(platformId);
                this.servicePackMajor = new int?(servicePackMajor);
            }

            /// <summary>
            /// Takes a string and returns int?; a null result from Invoke casts to an int? with no
            /// value.
            /// </summary>
            private static int? TryParseIntOrDefault(string value) =>
                (int?)CodeVirtualizer.Invoke(8343850, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SupportedPlatform).TypeHandle), null, new object[] { value });
        }

        /// <summary>
        /// A KeyedCollection of Restriction items keyed by string. KeyedCollection routes Add and
        /// Insert through InsertItem and indexer assignment through SetItem, so every addition and
        /// replacement passes through the overrides below, and GetKeyForItem supplies each key.
        /// </summary>
        internal sealed class RestrictionCollection : KeyedCollection<string, Restriction>
        {
            private readonly ILicense license_;

            /// <summary>
            /// The getter forwards to Invoke rather than returning the license_ field that the
            /// constructor stores.
            /// </summary>
            public ILicense License => (ILicense)CodeVirtualizer.Invoke(8344177, null, this, null);

            public RestrictionCollection(ILicense license)
            {
                license_ = license;
            }

            /// <summary>
            /// Takes a property string and returns the result cast to Restriction.
            /// </summary>
            public Restriction Find(string property) =>
                (Restriction)CodeVirtualizer.Invoke(8344306, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, new object[] { property });

            protected override string GetKeyForItem(Restriction item) =>
                (string)CodeVirtualizer.Invoke(8344530, null, this, new object[] { item });

            protected override void InsertItem(int index, Restriction item) =>
                CodeVirtualizer.Invoke(8344817, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, new object[] { index, item });

            protected override void SetItem(int index, Restriction item) =>
                CodeVirtualizer.Invoke(8344987, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, new object[] { index, item });
        }

        internal static class StatusDescriptionHelper
        {
            public static string GetDescription(LicenseStatus status) =>
                (string)CodeVirtualizer.Invoke(8345583, null, null, new object[] { status });

            /// <summary>
            /// The params array travels as a single element of the outer array, so Invoke receives
            /// { format, args } and not the spread arguments.
            /// </summary>
            public static string Format(string format, params object[] args) =>
                (string)CodeVirtualizer.Invoke(8345868, null, null, new object[] { format, args });
        }

        /// <summary>
        /// Holds magic, length, signature and salt fields. The byte-array constructor wraps the
        /// input in a MemoryStream and a BinaryReader and reads it at once.
        /// </summary>
        internal sealed class LicenseMessageHeader
        {
            private uint magic;
            private uint length;
            private byte[] signature;
            private byte[] salt;

            public byte[] Signature =>
                (byte[])CodeVirtualizer.Invoke(8346193, null, this, null);

            public byte[] HmacSalt =>
                (byte[])CodeVirtualizer.Invoke(8346864, null, this, null);

            /// <summary>
            /// Leaves magic and length at 0 and both byte arrays null.
            /// </summary>
            public LicenseMessageHeader()
            {
            }

            public LicenseMessageHeader(byte[] licenseMessage)
            {
                // A null licenseMessage makes the MemoryStream constructor throw
                // ArgumentNullException before ReadMessage runs.
                ReadMessage(new BinaryReader(new MemoryStream(licenseMessage)));
            }

            private void ReadMessage(BinaryReader licenseReader) =>
                CodeVirtualizer.Invoke(8377596, null, this, new object[] { licenseReader });

            public byte[] Bytes() =>
                (byte[])CodeVirtualizer.Invoke(8359827, null, this, null);

            /// <summary>
            /// A static method that passes its two uint values and two byte arrays, boxed in
            /// declaration order, and casts the result to byte[].
            /// </summary>
            internal static byte[] CalculateHmac(uint magic, uint signature, byte[] hsalt, byte[] vdata) =>
                (byte[])CodeVirtualizer.Invoke(8368929, null, null, new object[] { magic, signature, hsalt, vdata });

            public override string ToString() =>
                (string)CodeVirtualizer.Invoke(8369868, null, this, null);
        }
    }
}
