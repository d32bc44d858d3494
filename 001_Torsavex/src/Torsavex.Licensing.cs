/*
 * Declares the licensing types of the Torsavex code: key encoding, license readers for string and
 * XML sources, validation outcomes, restriction-provider lookup, a seeded random source, hashing,
 * a wrap-around byte buffer, token reading and parsing, runtime details, a license context over
 * System.ComponentModel.LicenseContext, storage and secret protection. Most members do no work of
 * their own: they pack their arguments into an object array and pass it to vyxtnhgc.jomalnti,
 * together with an integer id, an optional MethodBase and either the instance or null, then cast
 * what comes back. Out parameters travel through that array and are copied back after the call.
 * Local work is limited to constructors, property setters, the RingBuffer copy routines and
 * SeededRandom seeding. The static constructors of StandardOutcomes and RuntimeInfo make their
 * dispatch call before any static member of those classes is first used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Converts int and ulong values to and from text under a string key; the overloads differ only in
/// the id passed to vyxtnhgc.jomalnti and in the boxed type they expect back.
/// </summary>
internal static class KeyCodec
{
    public static string Encode(int value, string key)
    {
        return (string)vyxtnhgc.jomalnti(5456988, null, null, new object[] { value, key });
    }

    public static string Encode(ulong value, string key)
    {
        return (string)vyxtnhgc.jomalnti(5458453, null, null, new object[] { value, key });
    }

    /// <summary>
    /// Follows the TryParse shape: the return value reports success, and the decoded number arrives
    /// through result.
    /// </summary>
    public static bool TryDecode(string text, string key, out int result)
    {
        // An out parameter must be assigned before it is boxed into the array below; the zero only
        // seeds slot 2 for the call.
        result = 0;
        var arguments = new object[] { text, key, result };
        var success = (bool)vyxtnhgc.jomalnti(5458284, null, null, arguments);
        // The callee writes the decoded value into slot 2, and copying it back is the only way it
        // reaches the caller, because boxing detached that slot from result.
        result = (int)arguments[2];
        return success;
    }

    public static bool TryDecode(string text, string key, out ulong result)
    {
        result = 0UL;
        var arguments = new object[] { text, key, result };
        var success = (bool)vyxtnhgc.jomalnti(5459588, null, null, arguments);
        // The same slot-2 copy-back as the int overload; this cast needs a boxed ulong in that
        // slot.
        result = (ulong)arguments[2];
        return success;
    }
}

/// <summary>
/// Base for readers that turn a license source string into an ILicense; subclasses supply Read,
/// while creation, support checks, validation and signature lookup are static.
/// </summary>
internal abstract class LicenseReader
{
    private Torsavex.Licensing.ILicenseFactory licenseFactory;
    private Torsavex.Licensing.ISignatureProvider signatureProvider;

    public abstract Torsavex.Licensing.ILicense Read(string source, Torsavex.Licensing.ILicenseContext context, System.Type type, object instance);

    public static LicenseReader Create(string source)
    {
        return (LicenseReader)vyxtnhgc.jomalnti(5454804, null, null, new object[] { source });
    }

    /// <summary>
    /// Setters store straight into licenseFactory and signatureProvider; getters instead pass this
    /// to vyxtnhgc.jomalnti and return whatever it yields.
    /// </summary>
    public Torsavex.Licensing.ILicenseFactory LicenseFactory { get { return (Torsavex.Licensing.ILicenseFactory)vyxtnhgc.jomalnti(5454515, null, this, null); } set { licenseFactory = value; } }

    public Torsavex.Licensing.ISignatureProvider SignatureProvider { get { return (Torsavex.Licensing.ISignatureProvider)vyxtnhgc.jomalnti(5454232, null, this, null); } set { signatureProvider = value; } }

    public static bool IsSupported(string value)
    {
        return (bool)vyxtnhgc.jomalnti(5454311, null, null, new object[] { value });
    }

    public static ValidationOutcome Validate(Torsavex.Licensing.ILicense license, Torsavex.Licensing.ILicenseContext context, Type type, object instance)
    {
        return (ValidationOutcome)vyxtnhgc.jomalnti(5453915, null, null, new object[] { license, context, type, instance });
    }

    private static ValidationOutcome ValidateRestrictions(Torsavex.Licensing.ILicense license, Torsavex.Licensing.ILicenseContext context, System.Type targetType, object targetInstance)
    {
        // Unlike Validate, this call also passes its own MethodBase, resolved through
        // GetMethodFromHandle with the LicenseReader type handle so the handle binds to the
        // declaring type.
        return (ValidationOutcome)vyxtnhgc.jomalnti(5448303, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseReader).TypeHandle), null, new object[] { license, context, targetType, targetInstance });
    }

    public static string GetTypeName(System.Type type)
    {
        return (string)vyxtnhgc.jomalnti(5447685, null, null, new object[] { type });
    }

    /// <summary>
    /// Folds a list of outcomes into one Exception that this method returns rather than throws, so
    /// throwing is left to the caller.
    /// </summary>
    public static System.Exception CreateException(System.Collections.Generic.List<ValidationOutcome> outcomes)
    {
        return (System.Exception)vyxtnhgc.jomalnti(5449349, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseReader).TypeHandle), null, new object[] { outcomes });
    }

    public static void SetSignatureProvider(Torsavex.Licensing.ISignatureProvider value)
    {
        vyxtnhgc.jomalnti(5448798, null, null, new object[] { value });
    }

    public static Torsavex.Licensing.RSASignature GetSignature(System.Type type)
    {
        return (Torsavex.Licensing.RSASignature)vyxtnhgc.jomalnti(5449235, null, null, new object[] { type });
    }
}

/// <summary>
/// Result of one validation step: a numeric code fixed at construction plus name, message, details
/// and an exception, with factories that build an outcome from a Restriction, a ValidationResult or
/// a bare exception.
/// </summary>
internal sealed class ValidationOutcome
{
    private int code;
    private string name;
    private string message;
    private string details;
    private System.Exception error;

    public string Name { get { return name; } set { name = value; } }

    public string Message { set { message = value; } }

    public string Details { get { return details; } set { details = value; } }

    public System.Exception Error { get { return error; } set { error = value; } }

    public static ValidationOutcome FromError(Torsavex.Licensing.Restriction restriction, System.Exception error)
    {
        return (ValidationOutcome)vyxtnhgc.jomalnti(5408400, null, null, new object[] { restriction, error });
    }

    public static ValidationOutcome FromResult(Torsavex.Licensing.Restriction restriction, Torsavex.Licensing.ValidationResult result, System.Exception error = null)
    {
        return (ValidationOutcome)vyxtnhgc.jomalnti(5438467, null, null, new object[] { restriction, result, error });
    }

    public static ValidationOutcome FromException(System.Exception exception)
    {
        return (ValidationOutcome)vyxtnhgc.jomalnti(5431650, null, null, new object[] { exception });
    }

    /// <summary>
    /// Only code is set here; name, message, details and error stay null until their setters are
    /// used.
    /// </summary>
    public ValidationOutcome(int value)
    {
        code = value;
    }

    public Torsavex.Licensing.LicenseValidationResult ToResult() { return (Torsavex.Licensing.LicenseValidationResult)vyxtnhgc.jomalnti(5433322, null, this, null); }

    internal bool IsSuccess() { return (bool)vyxtnhgc.jomalnti(5433038, null, this, null); }

    /// <summary>
    /// inner defaults to null, so ToException() with no argument sends a null inner exception into
    /// the dispatch call.
    /// </summary>
    public System.Exception ToException(System.Exception inner = null)
    {
        return (System.Exception)vyxtnhgc.jomalnti(5434303, null, this, new object[] { inner });
    }

    private Torsavex.Licensing.LicenseStatus GetStatus() { return (Torsavex.Licensing.LicenseStatus)vyxtnhgc.jomalnti(5433832, null, this, null); }
}

/// <summary>
/// Ten shared ValidationOutcome slots plus a Register entry point; the fields have no initializers,
/// so their values come from the static constructor's call or from later assignments.
/// </summary>
internal sealed class StandardOutcomes
{
    public static ValidationOutcome Outcome1;

    public static ValidationOutcome Outcome2;

    public static ValidationOutcome Outcome3;

    public static ValidationOutcome Outcome4;

    public static ValidationOutcome Outcome5;

    public static ValidationOutcome Outcome6;

    public static ValidationOutcome Outcome7;

    public static ValidationOutcome Outcome8;

    public static ValidationOutcome Outcome9;

    public static ValidationOutcome Outcome10;

    public static void Register(ValidationOutcome result)
    {
        vyxtnhgc.jomalnti(5433661, null, null, new object[] { result });
    }

    /// <summary>
    /// The CLR runs this once, before the first access to any static member; if it throws, every
    /// later use of the class raises TypeInitializationException.
    /// </summary>
    static StandardOutcomes()
    {
        vyxtnhgc.jomalnti(5435019, null, null, null);
    }
}

/// <summary>
/// Reader for licenses given as a string; ReadWith carries the StringLicenseManager and a vyxtngsq
/// license along with the source, type and instance.
/// </summary>
internal sealed class StringLicenseReader : LicenseReader
{
    public override Torsavex.Licensing.ILicense Read(string source, Torsavex.Licensing.ILicenseContext context, System.Type type, object instance)
    {
        return (Torsavex.Licensing.ILicense)vyxtnhgc.jomalnti(5434529, null, this, new object[] { source, context, type, instance });
    }

    private Torsavex.Licensing.ILicense ReadWith(Torsavex.Licensing.StringLicenseManager licenseManager, vyxtngsq license, string source, Type type, object instance)
    {
        return (Torsavex.Licensing.ILicense)vyxtnhgc.jomalnti(5428037, null, this, new object[] { licenseManager, license, source, type, instance });
    }
}

/// <summary>
/// Built like StringLicenseReader but bound to XmlLicenseManager; the two differ only in manager
/// type and dispatch ids.
/// </summary>
internal sealed class XmlLicenseReader : LicenseReader
{
    public override Torsavex.Licensing.ILicense Read(string source, Torsavex.Licensing.ILicenseContext context, System.Type type, object instance)
    {
        return (Torsavex.Licensing.ILicense)vyxtnhgc.jomalnti(5431845, null, this, new object[] { source, context, type, instance });
    }

    private Torsavex.Licensing.ILicense ReadWith(Torsavex.Licensing.XmlLicenseManager licenseManager, vyxtngsq license, string source, Type type, object instance)
    {
        return (Torsavex.Licensing.ILicense)vyxtnhgc.jomalnti(5427707, null, this, new object[] { licenseManager, license, source, type, instance });
    }
}

/// <summary>
/// Per-type registry of LicenseRestrictionProvider objects in static dictionaries keyed by Type;
/// GetRestriction is its only public member, and lookup, presence check, creation and storage stay
/// private.
/// </summary>
internal sealed class RestrictionProviders
{
    private static Dictionary<Type, object> instances;

    private static Dictionary<Type, Torsavex.Licensing.LicenseRestrictionProvider> providers;

    private static Torsavex.Licensing.LicenseRestrictionProvider GetProvider(System.Type type)
    {
        return (Torsavex.Licensing.LicenseRestrictionProvider)vyxtnhgc.jomalnti(5429084, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RestrictionProviders).TypeHandle), null, new object[] { type });
    }

    private static bool HasProvider(System.Type type)
    {
        return (bool)vyxtnhgc.jomalnti(5428860, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RestrictionProviders).TypeHandle), null, new object[] { type });
    }

    private static Torsavex.Licensing.LicenseRestrictionProvider CreateProvider(System.Type type)
    {
        return (Torsavex.Licensing.LicenseRestrictionProvider)vyxtnhgc.jomalnti(5428378, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RestrictionProviders).TypeHandle), null, new object[] { type });
    }

    private static void SetProvider(System.Type type, Torsavex.Licensing.LicenseRestrictionProvider provider)
    {
        vyxtnhgc.jomalnti(5430067, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RestrictionProviders).TypeHandle), null, new object[] { type, provider });
    }

    public static Torsavex.Licensing.Restriction GetRestriction(string source, Torsavex.Licensing.ILicenseContext context, Type type, object instance)
    {
        return (Torsavex.Licensing.Restriction)vyxtnhgc.jomalnti(5429409, null, null, new object[] { source, context, type, instance });
    }
}

/// <summary>
/// Source of random bytes and Guids whose 32-bit state comes either from a cryptographic seed or
/// from a caller's int, so equal int seeds start from equal state.
/// </summary>
internal sealed class SeededRandom
{
    /// <summary>
    /// Both multipliers are read once, when the type initializes, from vyxtnhfs.jomalnsp and
    /// narrowed to ulong.
    /// </summary>
    private static ulong initMultiplier = (ulong)vyxtnhfs.jomalnsp(2);

    private static ulong mixMultiplier = (ulong)vyxtnhfs.jomalnsp(3);

    private uint state;

    private ulong stateHigh;

    private ulong stateLow;

    public byte[] Bytes { get { return (byte[])vyxtnhgc.jomalnti(5376102, null, this, null); } }

    public SeededRandom()
    {
        // Seed length comes from vyxtnhfs.jomalnso(7); BitConverter.ToInt32 below throws unless at
        // least four bytes remain from its start index.
        byte[] seed = new byte[vyxtnhfs.jomalnso(7)];
        // The using block disposes the generator as soon as the seed is filled.
        using (var random = System.Security.Cryptography.RandomNumberGenerator.Create())
            random.GetBytes(seed);
        // Only four seed bytes feed state, and the int is reinterpreted as uint, so negative
        // values land in the upper half of the range.
        state = (uint)System.BitConverter.ToInt32(seed, vyxtnhfs.jomalnso(1));
    }

    public SeededRandom(int value)
    {
        // The unchecked conversion keeps the bit pattern: a seed of -1 gives state 4294967295, and
        // 5 gives 5.
        state = (uint)value;
    }

    public byte[] NextBytes(byte[] destination, int offset, int length)
    {
        return (byte[])vyxtnhgc.jomalnti(5377621, null, this, new object[] { destination, offset, length });
    }

    public System.Guid NextGuid()
    {
        return (System.Guid)vyxtnhgc.jomalnti(5377346, null, this, null);
    }

    private void Fill(byte[] destination, int offset, int length)
    {
        vyxtnhgc.jomalnti(5436433, null, this, new object[] { destination, offset, length });
    }

    private static ulong Mix(ulong x)
    {
        return (ulong)vyxtnhgc.jomalnti(5438141, null, null, new object[] { x });
    }
}

/// <summary>
/// Two 64-bit hash overloads, one for a single ulong and one for a byte array, each with an int
/// seed; they differ only in dispatch id.
/// </summary>
internal static class Hashing
{
    public static ulong Hash(ulong value, int seed)
    {
        return (ulong)vyxtnhgc.jomalnti(5437899, null, null, new object[] { value, seed });
    }

    public static ulong Hash(byte[] value, int seed)
    {
        return (ulong)vyxtnhgc.jomalnti(5437602, null, null, new object[] { value, seed });
    }
}

internal sealed partial class RingBuffer
{
    /// <summary>
    /// Points into memory passed to the constructor, which is not copied; that block must stay
    /// allocated and hold at least capacity bytes while writes go through this pointer.
    /// </summary>
    private readonly unsafe byte* pointer;

    private readonly long capacity;

    internal unsafe RingBuffer(System.IntPtr memory, long length)
    {
        pointer = (byte*)memory.ToPointer();
        capacity = length;
    }

    internal long Capacity { get { return capacity; } }

    /// <summary>
    /// Turns a struct into its marshalled byte image: StructureToPtr writes it into a temporary
    /// HGlobal block of Marshal.SizeOf bytes, Marshal.Copy moves the image into a managed array,
    /// and the array and target offset go to vqcuoyoo.
    /// </summary>
    internal void Write<T>(T obj, long offset) where T : struct
    {
        int size = Marshal.SizeOf(typeof(T));
        IntPtr memory = Marshal.AllocHGlobal(size);
        byte[] bytes = new byte[size];
        try
        {
            Marshal.StructureToPtr<T>(obj, memory, vyxtnhfs.jomalnso(0) != 0);
            Marshal.Copy(memory, bytes, vyxtnhfs.jomalnso(1), size);
            vqcuoyoo(bytes, offset);
        }
        finally
        {
            // Freeing in finally releases the temporary block even when marshalling or vqcuoyoo
            // throws.
            Marshal.FreeHGlobal(memory);
        }
    }

    /// <summary>
    /// Copies length bytes into the ring, splitting at the end of the buffer. With Capacity 100,
    /// offset 250 and length 70, the offset wraps to 50, the first copy fills positions 50 to 99,
    /// and the other 20 bytes go to 0 to 19.
    /// </summary>
    private unsafe void WriteCore(byte* buffer, long length, long destinationOffset)
    {
        // Returns early when length equals vyxtnhfs.jomalnso(1), skipping the wrap and both
        // copies.
        if (length == vyxtnhfs.jomalnso(1)) return;
        WrapOffset(ref destinationOffset);
        // first is the part that fits between the wrapped offset and the end of the buffer.
        long first = System.Math.Min(Capacity - destinationOffset, length);
        System.Buffer.MemoryCopy(buffer, pointer + destinationOffset, first, first);
        long rest = length - first;
        // The leftover restarts at the buffer's start without a second wrap, so callers keep
        // length at or below Capacity.
        if (rest > vyxtnhfs.jomalnso(1)) System.Buffer.MemoryCopy(buffer + first, pointer, rest, rest);
    }

    /// <summary>
    /// Maps an absolute offset into the buffer; for example, 250 with Capacity 100 gives 50. C# %
    /// keeps the sign of the dividend, so offsets must be non-negative, and a Capacity of 0 throws
    /// DivideByZeroException.
    /// </summary>
    internal void WrapOffset(ref long offset)
    {
        offset = offset % Capacity;
    }
}

/// <summary>
/// Token reader over a vyxtngyj node given at construction; ReadNext yields vyxtngwp tokens, and
/// ReadBytes returns bytes plus a string through its out parameter.
/// </summary>
internal sealed class NodeTokenReader : vyxtngwq
{
    private vyxtngyj node;

    public NodeTokenReader(vyxtngyj reader)
    {
        node = reader;
    }

    public vyxtngwp ReadNext() { return (vyxtngwp)vyxtnhgc.jomalnti(5419027, null, this, null); }

    private byte[] ReadBytes(vyxtngyj state, out string value)
    {
        value = null;
        // value is boxed into slot 1 and read back after the call, the same copy-back that
        // KeyCodec.TryDecode uses.
        var arguments = new object[] { state, value };
        var bytes = (byte[])vyxtnhgc.jomalnti(5420604, null, this, arguments);
        value = (string)arguments[1];
        return bytes;
    }
}

/// <summary>
/// Parser over a TextReader handed to the vyxtngwr base; Parse is the entry point, and the private
/// methods take a vyxtngwp token to build an object, an array or a value.
/// </summary>
internal sealed class TextParser : vyxtngwr
{
    public TextParser(System.IO.TextReader reader) : base(reader) { }

    public object Parse() { return (object)vyxtnhgc.jomalnti(5420099, null, this, null); }

    private vyxtngyj ParseObject(vyxtngwp value)
    {
        return (vyxtngyj)vyxtnhgc.jomalnti(5421721, null, this, new object[] { value });
    }

    private vyxtngyj ParseArray(vyxtngwp value)
    {
        return (vyxtngyj)vyxtnhgc.jomalnti(5421454, null, this, new object[] { value });
    }

    private object ParseValue(vyxtngwp value)
    {
        // This call passes a MethodBase resolved with GetType().TypeHandle, so it uses the runtime
        // type of this instance rather than a fixed typeof.
        return (object)vyxtnhgc.jomalnti(5415823, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { value });
    }
}

/// <summary>
/// Static runtime details (product, version, a count and a date) plus an expiry test; the static
/// constructor's dispatch call runs before any of them is first read.
/// </summary>
internal sealed class RuntimeInfo
{
    private static readonly vyxtngwc<Entry> cache;

    private static string product;

    private static string version;

    public static string Product { get { return (string)vyxtnhgc.jomalnti(5415542, null, null, null); } }

    public static string Version { get { return (string)vyxtnhgc.jomalnti(5318484, null, null, null); } }

    public static int Count { get { return (int)vyxtnhgc.jomalnti(6289475, null, null, null); } }

    public static System.DateTime Date { get { return (System.DateTime)vyxtnhgc.jomalnti(6290908, null, null, null); } }

    static RuntimeInfo()
    {
        vyxtnhgc.jomalnti(6290525, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RuntimeInfo).TypeHandle), null, null);
    }

    /// <summary>
    /// value is nullable and defaults to null, so IsExpired() with no argument sends a null date to
    /// the dispatch call.
    /// </summary>
    public static bool IsExpired(System.DateTime? value = null)
    {
        return (bool)vyxtnhgc.jomalnti(6285121, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(RuntimeInfo).TypeHandle), null, new object[] { value });
    }

    private static string ReadProduct()
    {
        return (string)vyxtnhgc.jomalnti(6284605, null, null, null);
    }

    private static string ReadVersion()
    {
        return (string)vyxtnhgc.jomalnti(6285832, null, null, null);
    }

    /// <summary>
    /// A pair of tick and count values; the readonly getters let them be read on readonly instances
    /// without a defensive copy.
    /// </summary>
    internal struct Entry { public long Ticks { readonly get; set; } public int Count { readonly get; set; } }

    [Serializable]
    private sealed class Transforms
    {
        /// <summary>
        /// Single shared instance created when Transforms initializes; Normalize takes and returns
        /// Entry by value, so it cannot change the caller's copy.
        /// </summary>
        public static readonly Transforms Instance = new Transforms();

        public Transforms() { }

        internal Entry Normalize(Entry it) { return (Entry)vyxtnhgc.jomalnti(6285682, null, this, new object[] { it }); }
    }
}

/// <summary>
/// Adapts a System.ComponentModel.LicenseContext to the ILicenseContext and ILicenseServiceProvider
/// interfaces, adding a fallback context and a settings object; loading and saving keys take the
/// target type.
/// </summary>
internal sealed class ComponentLicenseContext : Torsavex.Licensing.ILicenseContext, Torsavex.Licensing.ILicenseServiceProvider
{
    private Torsavex.Licensing.ILicenseContext fallbackContext;

    private readonly System.ComponentModel.LicenseContext licenseContext;

    private Torsavex.Licensing.ContextSettings settings;

    public ComponentLicenseContext(System.ComponentModel.LicenseContext context)
    {
        // A null context is rejected here, so the readonly licenseContext is non-null for the
        // object's lifetime; the parameter name comes from vyxtnhfr.jomalnsk(42110).
        if (context == null) throw new System.ArgumentNullException(vyxtnhfr.jomalnsk(42110));
        licenseContext = context;
        // Settings starts as a new ContextSettings, so it stays non-null until a caller assigns
        // null through the setter.
        settings = new Torsavex.Licensing.ContextSettings();
    }

    public string ContextName { get { return (string)vyxtnhgc.jomalnti(6285493, null, this, null); } }

    /// <summary>
    /// As in LicenseReader, setters write the fields directly while getters return the dispatch
    /// result for this.
    /// </summary>
    public Torsavex.Licensing.ILicenseContext FallbackContext { get { return (Torsavex.Licensing.ILicenseContext)vyxtnhgc.jomalnti(6287253, null, this, null); } set { fallbackContext = value; } }

    public Torsavex.Licensing.ContextSettings Settings { get { return (Torsavex.Licensing.ContextSettings)vyxtnhgc.jomalnti(6287348, null, this, null); } set { settings = value; } }

    public object GetService(System.Type type)
    {
        return (object)vyxtnhgc.jomalnti(6291122, null, this, new object[] { type });
    }

    public string LoadLicenseKey(Type targetType)
    {
        return (string)vyxtnhgc.jomalnti(6287086, null, this, new object[] { targetType });
    }

    public void SaveLicenseKey(Type targetType, string licenseKey)
    {
        vyxtnhgc.jomalnti(6279819, null, this, new object[] { targetType, licenseKey });
    }
}

internal sealed class Bootstrap
{
    public static void Initialize()
    {
        // Passes its own MethodBase with the Bootstrap type handle and no arguments; nothing is
        // returned, so any effect comes from inside the dispatch call.
        vyxtnhgc.jomalnti(6281004, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(Bootstrap).TypeHandle), null, null);
    }
}

internal static class StorageFactory
{
    /// <summary>
    /// Returns a vyxtngrw for relativeFolder; leaving out machinewide sends false along with the
    /// folder.
    /// </summary>
    internal static vyxtngrw Open(string relativeFolder, bool machinewide = false)
    {
        return (vyxtngrw)vyxtnhgc.jomalnti(6280909, null, null, new object[] { relativeFolder, machinewide });
    }
}

internal sealed class SecretProtector
{
    /// <summary>
    /// iterations defaults to 10000 and travels with secret to the dispatch call; Unprotect has the
    /// same default.
    /// </summary>
    public static string Protect(string secret, int iterations = 10000)
    {
        return (string)vyxtnhgc.jomalnti(6282195, null, null, new object[] { secret, iterations });
    }
}

internal sealed class SecretUnprotector
{
    public static string Unprotect(string cipherText, int iterations = 10000)
    {
        return (string)vyxtnhgc.jomalnti(6281410, null, null, new object[] { cipherText, iterations });
    }
}

internal sealed class DefaultLicenseContext : Torsavex.Licensing.TorsavexLicenseContext
{
    /// <summary>
    /// Overrides only the context name, calling vyxtnhfr.jomalnsk(42089) on every read instead of
    /// storing the result.
    /// </summary>
    public override string ContextName { get { return vyxtnhfr.jomalnsk(42089); } }
}
