/*
 * Turns licenses into encoded data. Output takes a list of ILicense, and private checks, encoding
 * steps and static writers fill a LicenseData piece by piece. Every method other than the
 * constructor forwards its arguments to MSRStorage.Property: instance methods pass this, static
 * ones pass null. Key material sits in byte-array fields, set by the constructor or through the
 * LiCode properties, and a signature provider is held once LiCodeSignPass is assigned.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal sealed class LicenseSerializer
    {
        private byte[] _lpk;

        private byte[] _lpub;

        /// <summary>
        /// Unlike _lpk and _lpub, this field is not allocated by the constructor: it is null until
        /// the LiCodeSetPrivateKey setter stores a value.
        /// </summary>
        private byte[] _lpvt;

        private byte[] _licodePublicKey;

        /// <summary>
        /// Null after construction until LiCodeSignPass is set.
        /// </summary>
        private ISignatureProvider _signatureProvider;

        /// <summary>
        /// These read-only key accessors forward with this serializer rather than returning a field
        /// directly.
        /// </summary>
        public byte[] LiCodeGetPublicKey => (byte[]) MSRStorage.Property(4558166, null, this, null);

        public byte[] LiCodeGetPrivateKey => (byte[]) MSRStorage.Property(4557834, null, this, null);

        /// <summary>
        /// The setter writes _lpvt directly, but the getter forwards, so reading the property back
        /// is not a plain read of the stored array.
        /// </summary>
        public byte[] LiCodeSetPrivateKey
        {
            get => (byte[]) MSRStorage.Property(4559545, null, this, null);
            set => _lpvt = value;
        }

        /// <summary>
        /// A plain accessor over _licodePublicKey. The constructor initialises it through this
        /// setter, so a caller can replace the default array afterwards.
        /// </summary>
        public byte[] LiCodeSetLicoPublicKey
        {
            get => _licodePublicKey;
            set => _licodePublicKey = value;
        }

        public ISignatureProvider LiCodeSignPass
        {
            get => _signatureProvider;
            set => _signatureProvider = value;
        }

        /// <summary>
        /// All three arrays start zero-filled with the same length from NumberStorage; a later
        /// assignment through the LiCode setters replaces the array reference rather than copying
        /// into it.
        /// </summary>
        public LicenseSerializer()
        {
            this._lpk       = new byte[NumberStorage.Get(1)];
            this._lpub      = new byte[NumberStorage.Get(1)];
            LiCodeSetLicoPublicKey = new byte[NumberStorage.Get(1)];
        }

        internal void Output(IList<ILicense> license)
        {
            var a = new object[] {license};
            // Besides the list, this also passes its own MethodBase, resolved against the runtime
            // type through GetType.
            MSRStorage.Property(4560384, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, a);
        }

        private bool SignAllowsGeneration(ILicense license)
        {
            var a = new object[] {license};
            return (bool) MSRStorage.Property(4562652, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, a);
        }

        private byte[] GenerateSerial()
        {
            return (byte[]) MSRStorage.Property(4562818, null, this, null);
        }

        private bool CanEncode(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            return (bool) MSRStorage.Property(4562012, null, this, a);
        }

        private void Encode(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4563140, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, a);
        }

        private void EncodeTrialLn(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4564566, null, this, a);
        }

        private bool IsLicensorValid(ILicense license)
        {
            var a = new object[] {license};
            return (bool) MSRStorage.Property(4564206, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, a);
        }

        private void EncodeLicensee(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4565673, null, this, a);
        }

        private void EncodeProduct(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4566414, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, a);
        }

        private void EncodeRestriction(LicenseData data, Restriction restriction)
        {
            var a = new object[] {data, restriction};
            MSRStorage.Property(4569128, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, a);
        }

        private static void WriteProduct(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            // Static writers have no this, so their MethodBase is resolved against
            // typeof(LicenseSerializer) and null goes in the instance slot.
            MSRStorage.Property(4571844, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSerializer).TypeHandle), null, a);
        }

        private static void WriteLicensee(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4571469, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSerializer).TypeHandle), null, a);
        }

        private static void WriteLicensor(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4573113, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSerializer).TypeHandle), null, a);
        }

        private static void WriteDates(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4574047, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSerializer).TypeHandle), null, a);
        }

        private static void WriteFeatures(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            // WriteFeatures and WriteFields pass null instead of a MethodBase, unlike the static
            // writers around them.
            MSRStorage.Property(4574373, null, null, a);
        }

        private static void WriteFields(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4585383, null, null, a);
        }

        private static void WriteRestrictions(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4531792, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSerializer).TypeHandle), null, a);
        }

        private static void WriteComponents(LicenseData data, ILicense license)
        {
            var a = new object[] {data, license};
            MSRStorage.Property(4586524, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSerializer).TypeHandle), null, a);
        }

        /// <summary>
        /// A static check on a Licensee alone, so it uses no serializer state.
        /// </summary>
        private static bool IsValidLicensee(Licensee licensee)
        {
            var a = new object[] {licensee};
            return (bool) MSRStorage.Property(4531393, null, null, a);
        }

        private static void WriteLicenseeName(LicenseData data, Licensee licensee)
        {
            var a = new object[] {data, licensee};
            MSRStorage.Property(4533094, null, null, a);
        }

        private static void WriteLicenseeDetails(LicenseData data, Licensee licensee)
        {
            var a = new object[] {data, licensee};
            MSRStorage.Property(4533412, null, null, a);
        }

        /// <summary>
        /// An instance method, unlike the static writers, so this serializer is passed along with
        /// the restriction.
        /// </summary>
        private bool IsRestrictionWritable(Restriction restriction)
        {
            var a = new object[] {restriction};
            return (bool) MSRStorage.Property(4533639, null, this, a);
        }

        private void WriteRestriction(LicenseData data, Restriction restriction)
        {
            var a = new object[] {data, restriction};
            MSRStorage.Property(4535191, null, this, a);
        }

        /// <summary>
        /// params lets callers list flags as separate bool arguments. The resulting bool[] becomes
        /// a single element of the argument array, because a bool[] is not an object[] and is not
        /// spread.
        /// </summary>
        private static int GetRestrictionFlags(params bool[] value)
        {
            var a = new object[] {value};
            return (int) MSRStorage.Property(4534321, null, null, a);
        }
    }
}
