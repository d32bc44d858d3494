/*
 * Declares licensing, number-encoding, random-number, buffer and parsing types, and most of their
 * methods forward to VirtualMachine.Run. Each forwarding method packs its parameters into an
 * object array and passes it with a fixed numeric identifier, an optional MethodBase and the
 * instance (or null for statics), then casts the returned object to its declared type. Out
 * parameters work by seeding a slot in that array and reading the slot back after the call. The
 * reader, validation and restriction-provider types share one parameter shape: a key or license,
 * an ILicenseContext, a Type and an instance. RingBuffer, the ValidationState and Record
 * accessors, the field initializers and a few constructors and setters run their logic directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Torsavex.Licensing;

/// <summary>
/// Converts between a number and text using a caller-supplied alphabet. The int and ulong overloads
/// each use a different identifier, so they are separate routines rather than one shared path.
/// </summary>
internal static class NumberEncoding
{
    public static string Encode(int value, string alphabet)
    {
        object[] args = new object[] { value, alphabet };
        return (string)VirtualMachine.Run(4129447, null, null, args);
    }

    public static string Encode(ulong value, string alphabet)
    {
        object[] args = new object[] { value, alphabet };
        return (string)VirtualMachine.Run(4142837, null, null, args);
    }

    /// <summary>
    /// The third slot starts as a boxed int 0 and is unboxed after the run. value therefore
    /// receives whatever that slot holds afterwards, and stays 0 if the slot is left untouched. The
    /// bool result comes from the call's return value.
    /// </summary>
    public static bool TryDecode(string text, string alphabet, out int value)
    {
        object[] args = new object[] { text, alphabet, 0 };
        bool result = (bool)VirtualMachine.Run(4154409, null, null, args);
        value = (int)args[2];
        return result;
    }

    public static bool TryDecode(string text, string alphabet, out ulong value)
    {
        // The seed must be 0UL rather than 0, because unboxing a boxed int as ulong in the cast
        // below would throw InvalidCastException.
        object[] args = new object[] { text, alphabet, 0UL };
        bool result = (bool)VirtualMachine.Run(4145252, null, null, args);
        value = (ulong)args[2];
        return result;
    }
}

/// <summary>
/// Abstract base for license readers: subclasses override ReadLicense, and the static members work
/// only on the key, license, context and type passed to them.
/// </summary>
internal abstract class LicenseReader
{
    private ILicenseFactory licenseFactory;
    private ISignatureProvider signatureProvider;

    public abstract ILicense ReadLicense(string licenseKey, ILicenseContext context, Type type, object instance);

    public static LicenseReader Create(string licenseKey)
    {
        object[] args = new object[] { licenseKey };
        return (LicenseReader)VirtualMachine.Run(4148448, null, null, args);
    }

    /// <summary>
    /// The setter writes the backing field directly, but the getter returns whatever the run yields
    /// for this instance, so reading the property back is not a plain field read.
    /// </summary>
    public ILicenseFactory LicenseFactory
    {
        get { return (ILicenseFactory)VirtualMachine.Run(4148614, null, this, null); }
        set { licenseFactory = value; }
    }

    public ISignatureProvider SignatureProvider
    {
        get { return (ISignatureProvider)VirtualMachine.Run(4158118, null, this, null); }
        set { signatureProvider = value; }
    }

    public static bool IsSupported(string licenseKey)
    {
        object[] args = new object[] { licenseKey };
        return (bool)VirtualMachine.Run(4158152, null, null, args);
    }

    public static ValidationState Validate(ILicense license, ILicenseContext context, Type type, object instance)
    {
        object[] args = new object[] { license, context, type, instance };
        return (ValidationState)VirtualMachine.Run(4158313, null, null, args);
    }

    /// <summary>
    /// Unlike Validate, this method passes MethodBase.GetCurrentMethod() as the second argument, so
    /// the run receives this method's reflection information as well as the arguments.
    /// </summary>
    private static ValidationState ValidateCore(ILicense license, ILicenseContext context, Type type, object instance)
    {
        object[] args = new object[] { license, context, type, instance };
        return (ValidationState)VirtualMachine.Run(4160053, MethodBase.GetCurrentMethod(), null, args);
    }

    public static string GetTypeName(Type type)
    {
        object[] args = new object[] { type };
        return (string)VirtualMachine.Run(4160491, null, null, args);
    }

    /// <summary>
    /// The whole list is passed as a single array element, so an empty or null list reaches the run
    /// unchanged.
    /// </summary>
    public static Exception CreateException(List<ValidationState> states)
    {
        object[] args = new object[] { states };
        return (Exception)VirtualMachine.Run(4159845, MethodBase.GetCurrentMethod(), null, args);
    }

    public static void SetDefaultSignatureProvider(ISignatureProvider provider)
    {
        object[] args = new object[] { provider };
        VirtualMachine.Run(4161158, null, null, args);
    }

    public static RSASignature GetSignature(Type type)
    {
        object[] args = new object[] { type };
        return (RSASignature)VirtualMachine.Run(4161304, null, null, args);
    }
}

/// <summary>
/// Attach and Get pair an exception with a license; both are static and keep no state in this
/// class.
/// </summary>
internal static class ExceptionLicense
{
    public static void Attach(Exception exception, ILicense license)
    {
        object[] args = new object[] { exception, license };
        VirtualMachine.Run(4160633, null, null, args);
    }

    public static ILicense Get(Exception exception)
    {
        object[] args = new object[] { exception };
        return (ILicense)VirtualMachine.Run(4160650, null, null, args);
    }
}

/// <summary>
/// The code is fixed at construction and has no setter, while message, details, error and license
/// are plain settable fields. The static From… factories build instances from a restriction
/// together with a result or exception.
/// </summary>
internal sealed class ValidationState
{
    private int code;
    private string message;
    private string details;
    private Exception error;
    private ILicense license;

    public ValidationState(int code)
    {
        this.code = code;
    }

    public int Code
    {
        get { return code; }
    }

    public string Message
    {
        get { return message; }
        set { message = value; }
    }

    public string Details
    {
        get { return details; }
        set { details = value; }
    }

    public Exception Error
    {
        get { return error; }
        set { error = value; }
    }

    public ILicense License
    {
        get { return license; }
        set { license = value; }
    }

    public static ValidationState FromException(Restriction restriction, Exception exception, ILicense license = null)
    {
        object[] args = new object[] { restriction, exception, license };
        return (ValidationState)VirtualMachine.Run(4154021, null, null, args);
    }

    /// <summary>
    /// The optional license and exception default to null and are passed through as null array
    /// elements.
    /// </summary>
    public static ValidationState FromResult(Restriction restriction, ValidationResult result, ILicense license = null, Exception exception = null)
    {
        object[] args = new object[] { restriction, result, license, exception };
        return (ValidationState)VirtualMachine.Run(4153615, null, null, args);
    }

    public static ValidationState FromError(Exception exception, ILicense license = null)
    {
        object[] args = new object[] { exception, license };
        return (ValidationState)VirtualMachine.Run(4154715, null, null, args);
    }

    /// <summary>
    /// This and the other instance members pass this as the instance argument, while their own
    /// parameters go in the array.
    /// </summary>
    public ValidationState WithLicense(ILicense license)
    {
        object[] args = new object[] { license };
        return (ValidationState)VirtualMachine.Run(4098039, null, this, args);
    }

    public LicenseValidationResult ToValidationResult()
    {
        return (LicenseValidationResult)VirtualMachine.Run(4120848, null, this, null);
    }

    internal bool IsValid()
    {
        return (bool)VirtualMachine.Run(4077721, null, this, null);
    }

    public Exception CreateException(Exception inner = null)
    {
        object[] args = new object[] { inner };
        return (Exception)VirtualMachine.Run(4078803, null, this, args);
    }

    private void SetError(Exception exception)
    {
        object[] args = new object[] { exception };
        VirtualMachine.Run(4079049, null, this, args);
    }

    private LicenseStatus GetStatus()
    {
        return (LicenseStatus)VirtualMachine.Run(4071480, null, this, null);
    }
}

/// <summary>
/// Holds ten public, writable ValidationState slots, so any code can replace them. The static
/// constructor runs once, before the first access to any State field or to Register.
/// </summary>
internal sealed class ValidationStates
{
    public static ValidationState State0;
    public static ValidationState State1;
    public static ValidationState State2;
    public static ValidationState State3;
    public static ValidationState State4;
    public static ValidationState State5;
    public static ValidationState State6;
    public static ValidationState State7;
    public static ValidationState State8;
    public static ValidationState State9;

    static ValidationStates()
    {
        VirtualMachine.Run(4073110, null, null, null);
    }

    public static void Register(ValidationState state)
    {
        object[] args = new object[] { state };
        VirtualMachine.Run(4071493, null, null, args);
    }
}

/// <summary>
/// The public override matches the base signature. The private overload is chosen by its parameter
/// types, StringLicenseManager and LicenseKeyInfo, so the two overloads do not clash.
/// </summary>
internal sealed class StringLicenseReader : LicenseReader
{
    public override ILicense ReadLicense(string licenseKey, ILicenseContext context, Type type, object instance)
    {
        object[] args = new object[] { licenseKey, context, type, instance };
        return (ILicense)VirtualMachine.Run(4072649, null, this, args);
    }

    private ILicense ReadLicense(StringLicenseManager manager, LicenseKeyInfo keyInfo, string licenseKey, Type type, object instance)
    {
        object[] args = new object[] { manager, keyInfo, licenseKey, type, instance };
        return (ILicense)VirtualMachine.Run(4074112, null, this, args);
    }
}

/// <summary>
/// Has the same two-overload layout as StringLicenseReader, with XmlLicenseManager in the private
/// overload.
/// </summary>
internal sealed class XmlLicenseReader : LicenseReader
{
    public override ILicense ReadLicense(string licenseKey, ILicenseContext context, Type type, object instance)
    {
        object[] args = new object[] { licenseKey, context, type, instance };
        return (ILicense)VirtualMachine.Run(4073721, null, this, args);
    }

    private ILicense ReadLicense(XmlLicenseManager manager, LicenseKeyInfo keyInfo, string licenseKey, Type type, object instance)
    {
        object[] args = new object[] { manager, keyInfo, licenseKey, type, instance };
        return (ILicense)VirtualMachine.Run(4075184, null, this, args);
    }
}

/// <summary>
/// Both dictionaries are keyed by Type. The private helpers all take that same Type key, and only
/// Validate is public.
/// </summary>
internal sealed class RestrictionProviders
{
    private static Dictionary<Type, object> locks;
    private static Dictionary<Type, LicenseRestrictionProvider> providers;

    private static LicenseRestrictionProvider GetProvider(Type type)
    {
        object[] args = new object[] { type };
        return (LicenseRestrictionProvider)VirtualMachine.Run(4078079, MethodBase.GetCurrentMethod(), null, args);
    }

    private static bool HasProvider(Type type)
    {
        object[] args = new object[] { type };
        return (bool)VirtualMachine.Run(4075500, MethodBase.GetCurrentMethod(), null, args);
    }

    private static LicenseRestrictionProvider CreateProvider(Type type)
    {
        object[] args = new object[] { type };
        return (LicenseRestrictionProvider)VirtualMachine.Run(4117005, MethodBase.GetCurrentMethod(), null, args);
    }

    private static void AddProvider(Type type, LicenseRestrictionProvider provider)
    {
        object[] args = new object[] { type, provider };
        VirtualMachine.Run(4117483, MethodBase.GetCurrentMethod(), null, args);
    }

    public static Restriction Validate(string licenseKey, ILicenseContext context, Type type, object instance)
    {
        object[] args = new object[] { licenseKey, context, type, instance };
        return (Restriction)VirtualMachine.Run(4118046, null, null, args);
    }
}

internal sealed class PseudoRandom
{
    /// <summary>
    /// Both constants are read from ConstantTable once, at type initialization. The cast from long
    /// to ulong keeps the bit pattern, so a negative entry becomes a large unsigned value.
    /// </summary>
    private static ulong constantA = (ulong)ConstantTable.GetInt64(2);
    private static ulong constantB = (ulong)ConstantTable.GetInt64(3);

    /// <summary>
    /// Neither constructor assigns state0 or state1, so both start at zero.
    /// </summary>
    private uint seed;
    private ulong state0;
    private ulong state1;

    public PseudoRandom()
    {
        // Each instance creates its own System.Random. BitConverter.ToInt32 needs four bytes
        // starting at the index, so the array length from ConstantTable must reach at least index
        // plus four, or an ArgumentException is thrown.
        Random random = new Random();
        byte[] bytes = new byte[ConstantTable.GetInt32(14)];
        random.NextBytes(bytes);
        // The cast keeps the bits, so -1 becomes 4294967295.
        seed = (uint)BitConverter.ToInt32(bytes, ConstantTable.GetInt32(0));
    }

    public PseudoRandom(int seed)
    {
        // The signed seed is kept bit for bit, so -2 becomes 4294967294.
        this.seed = (uint)seed;
    }

    public byte[] Bytes
    {
        get { return (byte[])VirtualMachine.Run(4065849, null, this, null); }
    }

    public byte[] Transform(byte[] data, int offset, int count)
    {
        object[] args = new object[] { data, offset, count };
        return (byte[])VirtualMachine.Run(4066259, null, this, args);
    }

    public Guid NextGuid()
    {
        return (Guid)VirtualMachine.Run(4065478, null, this, null);
    }

    private void Fill(byte[] data, int offset, int count)
    {
        object[] args = new object[] { data, offset, count };
        VirtualMachine.Run(4075983, null, this, args);
    }

    private static ulong Mix(ulong value)
    {
        object[] args = new object[] { value };
        return (ulong)VirtualMachine.Run(4077487, null, null, args);
    }
}

/// <summary>
/// Both helpers are static and stateless; each passes its value and count, or its array and offset,
/// straight through.
/// </summary>
internal static class BitHelper
{
    public static ulong RotateLeft(ulong value, int count)
    {
        object[] args = new object[] { value, count };
        return (ulong)VirtualMachine.Run(4076705, null, null, args);
    }

    public static ulong ReadUInt64(byte[] data, int offset)
    {
        object[] args = new object[] { data, offset };
        return (ulong)VirtualMachine.Run(4076889, null, null, args);
    }
}

internal sealed unsafe partial class RingBuffer
{
    /// <summary>
    /// The pointer comes from the caller's IntPtr. Nothing in this class allocates or frees that
    /// memory, so the caller must keep it valid for as long as the buffer is used.
    /// </summary>
    private readonly byte* buffer;
    private readonly long length;

    internal RingBuffer(IntPtr memory, long length)
    {
        buffer = (byte*)memory.ToPointer();
        this.length = length;
    }

    internal long Length
    {
        get { return length; }
    }

    /// <summary>
    /// Serialises a blittable or marshalable struct into a managed byte array through a temporary
    /// unmanaged block, then hands those bytes to WriteBytes at the given offset. For example, a
    /// struct of two ints gives size 8 and writes 8 bytes.
    /// </summary>
    internal void WriteStruct<T>(T value, long offset) where T : struct
    {
        int size = Marshal.SizeOf(typeof(T));
        IntPtr memory = Marshal.AllocHGlobal(size);
        byte[] bytes = new byte[size];
        try
        {
            // The third argument is true only when the ConstantTable entry is nonzero.
            Marshal.StructureToPtr(value, memory, ConstantTable.GetInt32(1) != 0);
            Marshal.Copy(memory, bytes, ConstantTable.GetInt32(0), size);
            WriteBytes(bytes, offset);
        }
        finally
        {
            // The unmanaged block is freed even if marshaling or WriteBytes throws, because only
            // the managed copy is needed afterwards.
            Marshal.FreeHGlobal(memory);
        }
    }

    /// <summary>
    /// Copies count bytes into the ring and splits the copy at the end of the buffer. With Length
    /// 10, offset 8 and count 5, the offset stays 8, the first part is min(2, 5) = 2 bytes at
    /// positions 8–9, and the remaining 3 bytes go to positions 0–2.
    /// </summary>
    private void CopyIn(byte* source, long count, long offset)
    {
        if (count == ConstantTable.GetInt32(0))
            return;

        // Wrapping first keeps Length - offset positive for any non-negative offset, so the first
        // copy never starts past the end.
        WrapOffset(ref offset);
        long firstPart = Math.Min(Length - offset, count);
        Buffer.MemoryCopy(source, buffer + offset, firstPart, firstPart);

        // The remainder is whatever did not fit before the end of the buffer, and it is copied
        // from the source at firstPart to the buffer's start.
        long remainder = count - firstPart;
        if (remainder > ConstantTable.GetInt32(0))
            Buffer.MemoryCopy(source + firstPart, buffer, remainder, remainder);
    }

    /// <summary>
    /// Reduces a non-negative offset into the range 0 to Length - 1; for example, Length 10 and
    /// offset 23 give 3.
    /// </summary>
    internal void WrapOffset(ref long offset)
    {
        offset = offset % Length;
    }
}

/// <summary>
/// Stores the DataNode given at construction; ReadToken runs against this instance.
/// </summary>
internal sealed class NodeTokenReader : TokenReader
{
    private DataNode node;

    public NodeTokenReader(DataNode node)
    {
        this.node = node;
    }

    public Token ReadToken()
    {
        return (Token)VirtualMachine.Run(4116229, null, this, null);
    }

    /// <summary>
    /// The second slot starts as null and is read back as text after the run, while the byte array
    /// is the return value.
    /// </summary>
    private byte[] GetBytes(DataNode node, out string text)
    {
        object[] args = new object[] { node, null };
        byte[] result = (byte[])VirtualMachine.Run(4115812, null, this, args);
        text = (string)args[1];
        return result;
    }
}

/// <summary>
/// The TextReader goes to the TextParser base. Parse is the public entry, and the private helpers
/// handle an object, an array or a single value, each starting from a Token.
/// </summary>
internal sealed class ObjectParser : TextParser
{
    public ObjectParser(TextReader reader) : base(reader)
    {
    }

    public object Parse()
    {
        return VirtualMachine.Run(4125512, null, this, null);
    }

    private DataNode ParseObject(Token token)
    {
        object[] args = new object[] { token };
        return (DataNode)VirtualMachine.Run(4124806, null, this, args);
    }

    private DataNode ParseArray(Token token)
    {
        object[] args = new object[] { token };
        return (DataNode)VirtualMachine.Run(4125114, null, this, args);
    }

    /// <summary>
    /// Of the three parse helpers, only this one also passes MethodBase.GetCurrentMethod().
    /// </summary>
    private object ParseValue(Token token)
    {
        object[] args = new object[] { token };
        return VirtualMachine.Run(4127667, MethodBase.GetCurrentMethod(), this, args);
    }
}

/// <summary>
/// The static constructor runs once, before the first use of any static member, including Id, Name,
/// Count, Timestamp and Check.
/// </summary>
internal sealed class RuntimeInfo
{
    private static readonly SharedState<RuntimeInfo.Record> state;
    private static string id;
    private static string name;

    static RuntimeInfo()
    {
        VirtualMachine.Run(3347930, MethodBase.GetCurrentMethod(), null, null);
    }

    public static string Id
    {
        get { return (string)VirtualMachine.Run(4121252, null, null, null); }
    }

    public static string Name
    {
        get { return (string)VirtualMachine.Run(4009486, null, null, null); }
    }

    public static int Count
    {
        get { return (int)VirtualMachine.Run(4030367, null, null, null); }
    }

    public static DateTime Timestamp
    {
        get { return (DateTime)VirtualMachine.Run(3324193, null, null, null); }
    }

    /// <summary>
    /// The optional date defaults to null, and that null is passed through as the array element.
    /// </summary>
    public static bool Check(DateTime? date = null)
    {
        object[] args = new object[] { date };
        return (bool)VirtualMachine.Run(3350474, MethodBase.GetCurrentMethod(), null, args);
    }

    private static string ReadId()
    {
        return (string)VirtualMachine.Run(3350001, null, null, null);
    }

    private static string ReadName()
    {
        return (string)VirtualMachine.Run(3342572, null, null, null);
    }

    /// <summary>
    /// The getters are marked readonly, so reading them on a readonly Record does not make a
    /// defensive copy. The setters mutate the struct in place, which only affects a variable, not a
    /// copy returned by a property.
    /// </summary>
    internal struct Record
    {
        private long value;
        private int count;

        public long Value
        {
            readonly get { return value; }
            set { this.value = value; }
        }

        public int Count
        {
            readonly get { return count; }
            set { count = value; }
        }
    }
}

/// <summary>
/// Wraps a System.ComponentModel.LicenseContext as an ILicenseContext and also acts as an
/// ILicenseServiceProvider.
/// </summary>
internal sealed class ComponentLicenseContext : ILicenseContext, ILicenseServiceProvider
{
    private ILicenseContext fallbackContext;
    private readonly System.ComponentModel.LicenseContext componentContext;
    private ContextSettings settings;

    public ComponentLicenseContext(System.ComponentModel.LicenseContext context)
    {
        // A null context is rejected at once with ArgumentNullException, so componentContext is
        // never null after construction.
        if (context == null)
            throw new ArgumentNullException(StringTable.Get(3981));

        componentContext = context;
        // Settings starts as a new ContextSettings, although the setter below can later replace it
        // with any value, including null.
        settings = new ContextSettings();
    }

    public string ContextName
    {
        get { return (string)VirtualMachine.Run(3344046, null, this, null); }
    }

    public ILicenseContext FallbackContext
    {
        get { return (ILicenseContext)VirtualMachine.Run(3344201, null, this, null); }
        // Like Settings, this setter writes the field directly, while the getter's value comes
        // from the run.
        set { fallbackContext = value; }
    }

    public ContextSettings Settings
    {
        get { return (ContextSettings)VirtualMachine.Run(3344360, null, this, null); }
        set { settings = value; }
    }

    public object GetService(Type serviceType)
    {
        object[] args = new object[] { serviceType };
        return VirtualMachine.Run(3343636, null, this, args);
    }

    public string LoadLicenseKey(Type type)
    {
        object[] args = new object[] { type };
        return (string)VirtualMachine.Run(3344907, null, this, args);
    }

    /// <summary>
    /// Both the type and the key go into the array unchecked, so null values reach the run as they
    /// are.
    /// </summary>
    public void SaveLicenseKey(Type type, string licenseKey)
    {
        object[] args = new object[] { type, licenseKey };
        VirtualMachine.Run(3349234, null, this, args);
    }
}
