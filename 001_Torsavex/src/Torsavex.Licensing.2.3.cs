/*
 * Serves numeric constants from tables read once from an embedded assembly resource, and models
 * type names, including a generic form that appends its arguments to its title. ResourceLookup3
 * forwards each Get call to the LookupTables singleton. On first use, that singleton derives the
 * resource name through ReadEncodedString, opens the manifest stream, passes it through
 * ResourceDecompressor.Decompress and fills four arrays in a fixed order. DeserializeArray runs a
 * byte array through the same Decompress call before BinaryFormatter. TypeName, SimpleTypeName and
 * TaggedValue are plain holders.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

internal sealed class ResourceLookup3 {
    /// <summary>
    /// The index must lie inside the table filled by LoadTables; a table whose stored count was
    /// zero or less stays null, so any Get on it throws.
    /// </summary>
    public static int GetInt(int index) {
        return LookupTables.Instance.Int32Values[index];
    }
    public static long GetLong(int index) {
        return LookupTables.Instance.Int64Values[index];
    }
    public static float GetFloat(int index) {
        return LookupTables.Instance.SingleValues[index];
    }
    public static double GetDouble(int index) {
        return LookupTables.Instance.DoubleValues[index];
    }
    public static Array DeserializeArray(byte[] data) {
        return LookupTables.DeserializeBinary(data);
    }
    /// <summary>
    /// Rebuilds the manifest resource name by XOR-ing every character with 125; each character is
    /// handled on its own, so the backward loop order does not change the result.
    /// </summary>
    public static string ReadEncodedString() {
        char[] chars = ")\u0016\u000F$:".ToCharArray();
        for (int r = chars.Length - 1; r >= 0; r--) {
            chars[r] = (char)(chars[r] ^ 125);
        }
        return new string(chars);
    }

    private class LookupTables {
        private static readonly StringProvider ResourceNameProvider;
        internal static readonly LookupTables Instance;
        internal int[] Int32Values;
        internal long[] Int64Values;
        internal float[] SingleValues;
        internal double[] DoubleValues;

        /// <summary>
        /// ResourceNameProvider is assigned before Instance because the instance constructor
        /// invokes it; reversing these two lines would call a null delegate.
        /// </summary>
        static LookupTables() {
            ResourceNameProvider = new StringProvider(ResourceLookup3.ReadEncodedString);
            Instance = new LookupTables();
        }

        private LookupTables() {
            Stream stream = ResourceDecompressor.Decompress(Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceNameProvider.Invoke()));
            LoadTables(stream);
        }

        private void LoadTables(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            // Each section starts with a count XOR-ed with its own constant, and the sections must
            // appear in this order: int, long, float, double.
            int count = reader.ReadInt32() ^ 199121806;
            if (count > 0) {
                Int32Values = new int[count];
                // Fills from the last index down, so with a count of 3 the first value read lands
                // at index 2 and the last at index 0.
                while (--count >= 0) {
                    // Int32 and Int64 entries are unmasked with a fixed XOR, while float and
                    // double entries below are read as stored.
                    Int32Values[count] = reader.ReadInt32() ^ 2122000337;
                }
            }
            count = reader.ReadInt32() ^ 885439193;
            if (count > 0) {
                Int64Values = new long[count];
                while (--count >= 0) {
                    Int64Values[count] = reader.ReadInt64() ^ 872247873L;
                }
            }
            count = reader.ReadInt32() ^ 481167896;
            if (count > 0) {
                SingleValues = new float[count];
                while (--count >= 0) {
                    SingleValues[count] = reader.ReadSingle();
                }
            }
            count = reader.ReadInt32() ^ 1869152835;
            if (count > 0) {
                DoubleValues = new double[count];
                while (--count >= 0) {
                    DoubleValues[count] = reader.ReadDouble();
                }
            }
        }

        internal static Array DeserializeBinary(byte[] data) {
            MemoryStream input = new MemoryStream(data);
            BinaryFormatter formatter = new BinaryFormatter();
            // The decompressed stream is disposed after deserialization; the cast throws
            // InvalidCastException if the root object is not an array.
            using (MemoryStream unpacked = ResourceDecompressor.Decompress(input)) {
                return (Array)formatter.Deserialize(unpacked);
            }
        }
    }

    private delegate string StringProvider();
}
/// <summary>
/// Adds nothing to TypeName beyond passing the name to its constructor.
/// </summary>
internal sealed class SimpleTypeName : TypeName {
    public SimpleTypeName(string name) : base(name) {
    }
}
internal sealed class GenericTypeName : TypeSpecification {
    private AssemblyReference[] genericArguments;
    private string genericSuffix;

    public override int Rank {
        get {
            return 1;
        }
    }

    public AssemblyReference[] GenericArguments {
        get {
            return genericArguments;
        }
        set {
            genericArguments = value;
        }
    }

    public bool HasGenericArguments {
        get {
            return genericArguments != null && genericArguments.Length != 0;
        }
    }

    public GenericTypeName(AssemblyReference elementType) : base(elementType) {
    }

    public override string Title {
        get {
            return string.Concat(base.Title, BuildGenericSuffix());
        }
        set {
            // Title is derived from the base title plus the generic suffix, so assigning it is
            // rejected.
            throw new NotSupportedException();
        }
    }

    public override string Subtitle {
        get {
            return string.Concat(Title, ", ", Inner.Name);
        }
    }

    /// <summary>
    /// Built on first call and cached in genericSuffix, so assigning GenericArguments afterwards
    /// does not change Title. For example, two arguments with Subtitles "A, x" and "B, y" give
    /// "[[A, x],[B, y]]", and no arguments give an empty string.
    /// </summary>
    private string BuildGenericSuffix() {
        if (genericSuffix == null) {
            StringBuilder builder = new StringBuilder();
            if (HasGenericArguments) {
                builder.Append("[");
                for (int i = 0; i < GenericArguments.Length; i++) {
                    if (i > 0) {
                        builder.Append(",");
                    }
                    builder.Append("[");
                    builder.Append(GenericArguments[i].Subtitle);
                    builder.Append("]");
                }
                builder.Append("]");
            }
            genericSuffix = builder.ToString();
        }
        return genericSuffix;
    }
}
/// <summary>
/// Pairs an integer tag with an arbitrary object, with no checks on either.
/// </summary>
internal sealed class TaggedValue {
    private int tag;
    private object value;

    public int Tag {
        get {
            return tag;
        }
        set {
            tag = value;
        }
    }

    public object Value {
        get {
            return this.value;
        }
        set {
            this.value = value;
        }
    }
}
internal class TypeName {
    private string title;
    private AssemblyReference assembly;

    public virtual string Title {
        get {
            return title;
        }
        set {
            title = value;
        }
    }

    public AssemblyReference Assembly {
        get {
            return assembly;
        }
        set {
            assembly = value;
        }
    }

    public TypeName(string title) {
        this.title = title;
    }
}
