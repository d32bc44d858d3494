/*
 * Declares licensing types whose members mostly pack their arguments into an object array and pass
 * it to VirtualMachine.Execute, together with a numeric id, the instance (or null for statics) and
 * sometimes the calling method's reflection object, then cast the returned object to the declared
 * type. Only a few members run inline: plain property accessors and field stores, the WMID
 * constructors, the CircularMemoryBuffer writes that wrap an offset around a fixed-size unmanaged
 * block, and the null check in ComponentLicenseContext. The static constructors of
 * ValidationResultList and TimeState each make one Execute call, which the runtime runs once
 * before first use of their static members. Out parameters come back through the shared argument
 * array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
namespace Torsavex.Licensing {
    /// <summary>
    /// Base for StringLicenseTools and XmlLicenseTools, which supply LoadLicense; the static
    /// members work without an instance and pass null as the instance argument to Execute.
    /// </summary>
    abstract class LicenseTools {
        /// <summary>
        /// Written only by the constructor and the LicenseFactory setter; the getter does not read
        /// it directly but hands this instance to Execute.
        /// </summary>
        private ILicenseFactory LicFactory;
        private ISignatureProvider SigProvider;

        /// <summary>
        /// Both collaborators start as null, so a getter called before any setter runs against an
        /// instance whose fields are still null.
        /// </summary>
        protected LicenseTools() {
            LicFactory = null;
            SigProvider = null;
        }

        public abstract ILicense LoadLicense( string text, ILicenseContext context, Type type, object instance);

        /// <summary>
        /// The result is cast to LicenseTools, so if Execute returns an object of another type the
        /// cast throws InvalidCastException.
        /// </summary>
        public static LicenseTools CreateFor( string name) {
            object[] args = new object[] { name };
            return (LicenseTools)VirtualMachine.Execute(5598921, null, null, args);
        }

        /// <summary>
        /// Gets or sets the license factory used by this tools
        /// </summary>
        public ILicenseFactory LicenseFactory {
            get {
                // No arguments are passed; Execute receives only the id and this instance.
                return (ILicenseFactory)VirtualMachine.Execute(5598699, null, this, null);
            }
            set {
                // Stores the value as given, including null, without validation.
                LicFactory = value;
            }
        }

        /// <summary>
        /// Gets or sets the signature provider used by this tools
        /// </summary>
        public ISignatureProvider SignatureProvider {
            get {
                return (ISignatureProvider)VirtualMachine.Execute(5598348, null, this, null);
            }
            set {
                SigProvider = value;
            }
        }

        public static bool IsSupported( string text) {
            object[] args = new object[] { text };
            // The boxed result is unboxed to bool, so a null return would throw
            // NullReferenceException.
            return (bool)VirtualMachine.Execute(5598256, null, null, args);
        }

        /// <summary>
        /// Public entry point; it differs from ValidateStringCore only in the id and in passing
        /// null instead of the current method's reflection object.
        /// </summary>
        public static LicenseValidationItem ValidateString( ILicense license, ILicenseContext context, Type type, object instance) {
            object[] args = new object[] { license, context, type, instance };
            return (LicenseValidationItem)VirtualMachine.Execute(5600077, null, null, args);
        }

        /// <summary>
        /// Passes MethodBase.GetCurrentMethod() as the second argument, unlike the public
        /// ValidateString.
        /// </summary>
        private static LicenseValidationItem ValidateStringCore( ILicense license, ILicenseContext context, Type type, object instance) {
            object[] args = new object[] { license, context, type, instance };
            return (LicenseValidationItem)VirtualMachine.Execute(5600445, MethodBase.GetCurrentMethod(), null, args);
        }

        public static string GetILBVersion( Type type) {
            object[] args = new object[] { type };
            return (string)VirtualMachine.Execute(5602070, null, null, args);
        }

        /// <summary>
        /// Takes the whole list as one argument and returns the Exception built by Execute, which
        /// may be any Exception subtype.
        /// </summary>
        public static Exception GetException( List<LicenseValidationItem> list) {
            object[] args = new object[] { list };
            return (Exception)VirtualMachine.Execute(5587911, MethodBase.GetCurrentMethod(), null, args);
        }

        /// <summary>
        /// Static counterpart of the SignatureProvider setter; it does not touch any instance field
        /// and returns nothing.
        /// </summary>
        public static void SetSignatureProvider( ISignatureProvider value) {
            object[] args = new object[] { value };
            VirtualMachine.Execute(5562058, null, null, args);
        }

        /// <summary>
        /// The return is cast to RSASignature, a concrete type, not to ISignatureProvider.
        /// </summary>
        public static RSASignature GetDefaultProvider( Type type) {
            object[] args = new object[] { type };
            return (RSASignature)VirtualMachine.Execute(5570373, null, null, args);
        }
    }
}
namespace Torsavex.Licensing {
    /// <summary>
    /// This class represents the result of the validation of a license
    /// </summary>
    sealed class LicenseValidationItem {
        /// <summary>
        /// Set once by the constructor; no property exposes it.
        /// </summary>
        private int id;
        private string message;
        private string className;
        /// <summary>
        /// Written through the set-only File property; nothing in this class reads it back.
        /// </summary>
        private string filePath;
        private Exception ex;

        public string Message {
            get {
                return message;
            }
            set {
                message = value;
            }
        }

        public string File {
            set {
                filePath = value;
            }
        }

        public string ClassName {
            get {
                return className;
            }
            set {
                className = value;
            }
        }

        public Exception Ex {
            get {
                return ex;
            }
            set {
                ex = value;
            }
        }

        /// <summary>
        /// Only the id is set; Message, ClassName, Ex and the file path stay null until their
        /// setters run.
        /// </summary>
        public LicenseValidationItem( int id) {
            this.id = id;
        }

        /// <summary>
        /// This and the next two factories are static and pass null as the instance, while
        /// ToPublic, Succeeded, ToException and GetStatus pass this.
        /// </summary>
        public static LicenseValidationItem NotFound( Restriction type, System.Exception ex) {
            object[] args = new object[] { type, ex };
            return (LicenseValidationItem)VirtualMachine.Execute(5551205, null, null, args);
        }

        /// <summary>
        /// lastError defaults to null when omitted and is still placed in the third slot of the
        /// argument array.
        /// </summary>
        public static LicenseValidationItem FromRestriction( Restriction type, ValidationResult value, System.Exception lastError = null) {
            object[] args = new object[] { type, value, lastError };
            return (LicenseValidationItem)VirtualMachine.Execute(5552249, null, null, args);
        }

        public static LicenseValidationItem FromException( System.Exception ex) {
            object[] args = new object[] { ex };
            return (LicenseValidationItem)VirtualMachine.Execute(5553854, null, null, args);
        }

        public LicenseValidationResult ToPublic() {
            return (LicenseValidationResult)VirtualMachine.Execute(5553617, null, this, null);
        }

        /// <summary>
        /// Internal, so callers outside the assembly cannot ask for success directly and go through
        /// ToPublic instead.
        /// </summary>
        internal bool Succeeded() {
            return (bool)VirtualMachine.Execute(5553389, null, this, null);
        }

        /// <summary>
        /// The optional inner exception defaults to null and is forwarded as the sole argument.
        /// </summary>
        public System.Exception ToException( System.Exception ex = null) {
            object[] args = new object[] { ex };
            return (System.Exception)VirtualMachine.Execute(5538185, null, this, args);
        }

        private LicenseStatus GetStatus() {
            return (LicenseStatus)VirtualMachine.Execute(5539806, null, this, null);
        }
    }

    /// <summary>
    /// Ten public static slots; the static constructor's single Execute call runs once, before the
    /// first access to any of them or to AddRange.
    /// </summary>
    sealed class ValidationResultList {
        public static LicenseValidationItem Result01;
        public static LicenseValidationItem Result02;
        public static LicenseValidationItem Result03;
        public static LicenseValidationItem Result04;
        public static LicenseValidationItem Result05;
        public static LicenseValidationItem Result06;
        public static LicenseValidationItem Result07;
        public static LicenseValidationItem Result08;
        public static LicenseValidationItem Result09;
        public static LicenseValidationItem Result10;

        static ValidationResultList() {
            VirtualMachine.Execute(5539007, null, null, null);
        }

        /// <summary>
        /// Takes one LicenseValidationItem despite the parameter name and passes it as the only
        /// argument.
        /// </summary>
        public static void AddRange( LicenseValidationItem list) {
            object[] args = new object[] { list };
            VirtualMachine.Execute(5539595, null, null, args);
        }
    }
}
namespace Torsavex.Licensing {
    sealed class StringLicenseTools : LicenseTools {
        /// <summary>
        /// Forwards the four inputs in declaration order with this as the instance.
        /// </summary>
        public override ILicense LoadLicense( string text, ILicenseContext context, Type type, object instance) {
            object[] args = new object[] { text, context, type, instance };
            return (ILicense)VirtualMachine.Execute(5540501, null, this, args);
        }

        /// <summary>
        /// Private helper that receives a StringLicenseManager and LicenseRequest ahead of the same
        /// text, type and instance.
        /// </summary>
        private ILicense LoadFromStringManager( StringLicenseManager mgr, LicenseRequest request, string text, Type type, object instance) {
            object[] args = new object[] { mgr, request, text, type, instance };
            return (ILicense)VirtualMachine.Execute(5552700, null, this, args);
        }
    }

    sealed class XmlLicenseTools : LicenseTools {
        /// <summary>
        /// Same argument layout as StringLicenseTools.LoadLicense but a different id.
        /// </summary>
        public override ILicense LoadLicense( string text, ILicenseContext context, Type type, object instance) {
            object[] args = new object[] { text, context, type, instance };
            return (ILicense)VirtualMachine.Execute(5540078, null, this, args);
        }

        /// <summary>
        /// Mirrors LoadFromStringManager with an XmlLicenseManager in the first slot.
        /// </summary>
        private ILicense LoadFromXmlManager( XmlLicenseManager mgr, LicenseRequest request, string text, Type type, object instance) {
            object[] args = new object[] { mgr, request, text, type, instance };
            return (ILicense)VirtualMachine.Execute(5541261, null, this, args);
        }
    }
}
namespace Torsavex.Licensing {
    /// <summary>
    /// Provides a mechanism to get license restriction
    /// </summary>
    sealed class LSR {
        /// <summary>
        /// Both static dictionaries are keyed by Type; no shown member reads or writes them
        /// directly.
        /// </summary>
        private static Dictionary<Type, object> locker;
        private static Dictionary<Type, LicenseRestrictionProvider> store;

        /// <summary>
        /// Each private helper passes the current method's reflection object; the public For passes
        /// null there.
        /// </summary>
        private static LicenseRestrictionProvider DescriptorsFor( Type type) {
            object[] args = new object[] { type };
            return (LicenseRestrictionProvider)VirtualMachine.Execute(5541108, MethodBase.GetCurrentMethod(), null, args);
        }

        private static bool Supported( Type type) {
            object[] args = new object[] { type };
            return (bool)VirtualMachine.Execute(5542871, MethodBase.GetCurrentMethod(), null, args);
        }

        private static LicenseRestrictionProvider Get( Type type) {
            object[] args = new object[] { type };
            return (LicenseRestrictionProvider)VirtualMachine.Execute(5542461, MethodBase.GetCurrentMethod(), null, args);
        }

        /// <summary>
        /// Returns nothing; Execute receives the type and provider as a two-element array.
        /// </summary>
        private static void Set( Type type, LicenseRestrictionProvider value) {
            object[] args = new object[] { type, value };
            VirtualMachine.Execute(5542039, MethodBase.GetCurrentMethod(), null, args);
        }

        /// <summary>
        /// The only public entry; it takes the raw text plus context, type and instance and returns
        /// a Restriction.
        /// </summary>
        public static Restriction For( string text, ILicenseContext context, Type type, object instance) {
            object[] args = new object[] { text, context, type, instance };
            return (Restriction)VirtualMachine.Execute(5543458, null, null, args);
        }
    }
}
namespace Torsavex.Licensing {
    sealed class WMID {
        /// <summary>
        /// id is the only field the constructors set; left and right keep their default of zero
        /// unless Execute-backed members change them.
        /// </summary>
        private uint id;
        private ulong left;
        private ulong right;

        public byte[] GetGuidBytes {
            get {
                return (byte[])VirtualMachine.Execute(5547327, null, this, null);
            }
        }

        /// <summary>
        /// Fills a byte array of pooled length from a time-seeded Random and reads four bytes at a
        /// pooled offset as the id; BitConverter.ToInt32 throws ArgumentException if fewer than
        /// four bytes remain from that offset.
        /// </summary>
        public WMID() {
            Random rnd = new Random();
            byte[] bytes = new byte[ConstantPool.GetInt32(7)];
            rnd.NextBytes(bytes);
            id = (uint)BitConverter.ToInt32(bytes, ConstantPool.GetInt32(1));
        }

        public WMID( int id) {
            // In the default unchecked context the cast keeps the bit pattern, so new WMID(-1)
            // stores 4294967295.
            this.id = (uint)id;
        }

        public byte[] ToByteArray( byte[] bytes, int a, int b) {
            object[] args = new object[] { bytes, a, b };
            return (byte[])VirtualMachine.Execute(5549006, null, this, args);
        }

        public Guid ToGuid() {
            return (Guid)VirtualMachine.Execute(5548776, null, this, null);
        }

        private void RevTemporal( byte[] bytes, int start, int end) {
            object[] args = new object[] { bytes, start, end };
            VirtualMachine.Execute(5550583, null, this, args);
        }

        /// <summary>
        /// Static helper that takes and returns a ulong; it passes no instance.
        /// </summary>
        private static ulong RandomUlong( ulong val) {
            object[] args = new object[] { val };
            return (ulong)VirtualMachine.Execute(5550181, null, null, args);
        }

        /// <summary>
        /// Initialized when the type is first used, from pooled Int64 values reinterpreted as
        /// ulong.
        /// </summary>
        private static ulong constantA = (ulong)ConstantPool.GetInt64(2);
        private static ulong constantB = (ulong)ConstantPool.GetInt64(3);
    }

    static class BitHelper {
        /// <summary>
        /// Takes the value and a count and returns a ulong through Execute with no instance.
        /// </summary>
        public static ulong Rotate( ulong value, int count) {
            object[] args = new object[] { value, count };
            return (ulong)VirtualMachine.Execute(5551957, null, null, args);
        }

        public static ulong ToUInt64( byte[] bytes, int start) {
            object[] args = new object[] { bytes, start };
            return (ulong)VirtualMachine.Execute(5544544, null, null, args);
        }
    }
}
namespace Torsavex.Licensing {
    sealed unsafe partial class CircularMemoryBuffer {
        /// <summary>
        /// The constructor neither allocates nor copies the block; the caller must keep the memory
        /// valid and at least length bytes long for as long as the buffer is used.
        /// </summary>
        private readonly byte* buffer;
        private readonly long length;

        internal CircularMemoryBuffer( IntPtr memory, long length) {
            buffer = (byte*)memory.ToPointer();
            this.length = length;
        }

        internal long Length {
            get {
                return length;
            }
        }

        /// <summary>
        /// Marshals the struct into a temporary unmanaged block of Marshal.SizeOf bytes, copies it
        /// into a managed array and writes that at offset; the finally block frees the temporary
        /// block even if marshaling or writing throws.
        /// </summary>
        internal void WriteStruct<T>( T value, long offset) where T : struct {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr memory = Marshal.AllocHGlobal(size);
            byte[] bytes = new byte[size];
            try {
                Marshal.StructureToPtr(value, memory, ConstantPool.GetInt32(0) != 0);
                Marshal.Copy(memory, bytes, ConstantPool.GetInt32(1), size);
                WriteBytes(bytes, offset);
            } finally {
                Marshal.FreeHGlobal(memory);
            }
        }

        /// <summary>
        /// Writes count bytes starting at a wrapped offset, splitting the copy at the end of the
        /// block. Example: Length 10, offset 8, count 5 gives head 2 at offsets 8 to 9 and tail 3
        /// at offsets 0 to 2; offset 23 first wraps to 3.
        /// </summary>
        private void WriteRaw( byte* source, long count, long offset) {
            if (count == ConstantPool.GetInt32(1)) {
                return;
            }
            WrapOffset(ref offset);
            // head never exceeds the space left before the end, so the first copy stays inside the
            // block.
            long head = Math.Min(Length - offset, count);
            Buffer.MemoryCopy(source, buffer + offset, head, head);
            long tail = count - head;
            // The second copy starts at the block's beginning, so a count larger than Length would
            // write past its end.
            if (tail > ConstantPool.GetInt32(1)) {
                Buffer.MemoryCopy(source + head, buffer, tail, tail);
            }
        }

        internal void WrapOffset( ref long offset) {
            // Length must be nonzero, since the % operator throws DivideByZeroException on a zero
            // divisor.
            offset = offset % Length;
        }
    }
}
namespace Torsavex.Licensing {
    sealed class NodeTokenSource : TokenSource {
        /// <summary>
        /// Set only by the constructor and kept for Execute-backed members such as NextToken.
        /// </summary>
        private Node node;

        public NodeTokenSource( Node node) {
            this.node = node;
        }

        public Token NextToken() {
            return (Token)VirtualMachine.Execute(5565806, null, this, null);
        }

        /// <summary>
        /// text starts as null and goes into slot 1 of the array; after Execute the out value is
        /// read back from that slot, so the callee returns it by replacing the array element.
        /// </summary>
        private byte[] GetBytes( Node value, out string text) {
            text = null;
            object[] args = new object[] { value, text };
            byte[] result = (byte[])VirtualMachine.Execute(5567321, null, this, args);
            text = (string)args[1];
            return result;
        }
    }

    sealed class NodeReader : TokenReader {
        /// <summary>
        /// Hands the TextReader to the TokenReader base constructor and adds no state of its own.
        /// </summary>
        public NodeReader( TextReader reader) : base(reader) {
        }

        /// <summary>
        /// Returns Execute's object uncast, so callers receive whatever type it produced.
        /// </summary>
        public object ReadValue() {
            return VirtualMachine.Execute(5566653, null, this, null);
        }

        private Node ReadObject( Token token) {
            object[] args = new object[] { token };
            return (Node)VirtualMachine.Execute(5568505, null, this, args);
        }

        private Node ReadArray( Token token) {
            object[] args = new object[] { token };
            return (Node)VirtualMachine.Execute(5568141, null, this, args);
        }

        /// <summary>
        /// Only ReadTokenValue in this class also passes the current method's reflection object.
        /// </summary>
        private object ReadTokenValue( Token token) {
            object[] args = new object[] { token };
            return VirtualMachine.Execute(5568649, MethodBase.GetCurrentMethod(), this, args);
        }
    }
}
namespace Torsavex.Licensing {
    sealed class TimeState {
        /// <summary>
        /// Static and readonly, so it can be assigned only in the static constructor.
        /// </summary>
        private static readonly Cache<Entry> entries;
        private static string firstText;
        private static string secondText;

        public static string FirstText {
            get {
                return (string)VirtualMachine.Execute(5879320, null, null, null);
            }
        }

        public static string SecondText {
            get {
                return (string)VirtualMachine.Execute(5878813, null, null, null);
            }
        }

        public static int Number {
            get {
                return (int)VirtualMachine.Execute(5880461, null, null, null);
            }
        }

        public static DateTime Timestamp {
            get {
                return (DateTime)VirtualMachine.Execute(5880308, null, null, null);
            }
        }

        /// <summary>
        /// Runs once, before the first access to any static member such as Check or Timestamp.
        /// </summary>
        static TimeState() {
            VirtualMachine.Execute(5879923, MethodBase.GetCurrentMethod(), null, null);
        }

        /// <summary>
        /// Called with no argument, Check passes a null DateTime? to Execute.
        /// </summary>
        public static bool Check( DateTime? time = null) {
            object[] args = new object[] { time };
            return (bool)VirtualMachine.Execute(5866346, MethodBase.GetCurrentMethod(), null, args);
        }

        private static string ReadFirstText() {
            return (string)VirtualMachine.Execute(5865736, null, null, null);
        }

        private static string ReadSecondText() {
            return (string)VirtualMachine.Execute(5867065, null, null, null);
        }

        /// <summary>
        /// Mutable value type pairing a tick count with a counter; copies taken from a collection
        /// do not change the stored entry.
        /// </summary>
        internal struct Entry {
            private long ticks;
            private int count;

            public long Ticks {
                get {
                    return ticks;
                }
                set {
                    ticks = value;
                }
            }

            public int Count {
                get {
                    return count;
                }
                set {
                    count = value;
                }
            }
        }
    }
}
namespace Torsavex.Licensing {
    sealed class ComponentLicenseContext : ILicenseContext, ILicenseServiceProvider {
        private ILicenseContext fallbackContext;
        /// <summary>
        /// Required and fixed after construction; fallbackContext and settings can be replaced
        /// through their setters.
        /// </summary>
        private readonly System.ComponentModel.LicenseContext licenseContext;
        private ContextSettings settings;

        public ComponentLicenseContext( System.ComponentModel.LicenseContext context) {
            // Rejects a null context before any field is set, using a pooled string as the
            // parameter name.
            if (context == null) {
                throw new ArgumentNullException(StringPool.Get(19547));
            }
            licenseContext = context;
            // Settings is never null right after construction, though the setter accepts null
            // later.
            settings = new ContextSettings();
        }

        public string ContextName {
            get {
                return (string)VirtualMachine.Execute(5866746, null, this, null);
            }
        }

        public ILicenseContext FallbackContext {
            get {
                return (ILicenseContext)VirtualMachine.Execute(5879235, null, this, null);
            }
            set {
                fallbackContext = value;
            }
        }

        public ContextSettings Settings {
            get {
                return (ContextSettings)VirtualMachine.Execute(5866525, null, this, null);
            }
            set {
                settings = value;
            }
        }

        /// <summary>
        /// The requested type is the sole argument; the result is returned uncast as object.
        /// </summary>
        public object GetService( Type type) {
            object[] args = new object[] { type };
            return VirtualMachine.Execute(5867870, null, this, args);
        }

        public string LoadLicenseKey( Type type) {
            object[] args = new object[] { type };
            return (string)VirtualMachine.Execute(5867635, null, this, args);
        }

        /// <summary>
        /// Passes type and key in that order and returns nothing.
        /// </summary>
        public void SaveLicenseKey( Type type, string key) {
            object[] args = new object[] { type, key };
            VirtualMachine.Execute(5869323, null, this, args);
        }
    }

    sealed class Startup {
        /// <summary>
        /// Passes the current method's reflection object and no arguments.
        /// </summary>
        public static void Run() {
            VirtualMachine.Execute(5870552, MethodBase.GetCurrentMethod(), null, null);
        }
    }
}
namespace Torsavex.Licensing {
    static class BDLFactory {
        /// <summary>
        /// checkExistence defaults to false and is boxed into the second slot alongside text.
        /// </summary>
        internal static BDL CreateDisableLicense( string text, bool checkExistence = false) {
            object[] args = new object[] { text, checkExistence };
            return (BDL)VirtualMachine.Execute(5870257, null, null, args);
        }
    }
}
namespace Torsavex.Licensing {
    sealed class BinaryLicenseResourceHash {
        /// <summary>
        /// When omitted, size is 10000 and is forwarded with the path.
        /// </summary>
        public static string Read( string path, int size = 10000) {
            object[] args = new object[] { path, size };
            return (string)VirtualMachine.Execute(5871507, null, null, args);
        }
    }
}
namespace Torsavex.Licensing {
    sealed class BinaryLicenseResourceHash2 {
        /// <summary>
        /// Same signature and default as BinaryLicenseResourceHash.Read, sent to a different id.
        /// </summary>
        public static string Read( string path, int size = 10000) {
            object[] args = new object[] { path, size };
            return (string)VirtualMachine.Execute(5870749, null, null, args);
        }
    }

    sealed class BTorsavexLicenseContext : TorsavexLicenseContext {
        public override string ContextName {
            get {
                // Overrides the base name with a fixed pooled string instead of calling Execute.
                return StringPool.Get(19747);
            }
        }
    }
}
