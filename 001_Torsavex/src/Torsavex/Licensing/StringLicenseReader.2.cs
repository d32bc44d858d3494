/*
 * Reads licenses from text into a list of ILicense, built through an ILicenseFactory and
 * optionally an IEncoding. Read takes the whole text; ReadLicenses and ParseLicenses fill a list
 * from text, and Normalize maps one string to another. Each license section is read by a method
 * that takes the StringLicense being filled and an xigutlyy reader, while each kind of restriction
 * has its own reader that returns a Restriction, and nested children are read into a given
 * Restriction. Checksum comparison and signature verification use an ISignatureProvider that can
 * be created from a name.
 */
namespace Torsavex.Licensing
{
    using Torsavex.Licensing.Exceptions;
    using System.Collections.Generic;
    using System.Reflection;

    internal sealed class StringLicenseReader : xigutluu
    {
        private ILicenseFactory licenseFactory;
        private IEncoding encoding;
        private ISignatureProvider signatureProvider;
        /// <summary>
        /// Starts as an empty list in the constructor, so it is never null after construction.
        /// </summary>
        private List<ILicense> licenses;
        private byte[] publicKey;
        private byte[] data;
        /// <summary>
        /// Set to StringLicense.DefaultMaskSize in the constructor and changeable afterwards
        /// through MaskSize with no range check.
        /// </summary>
        private int maskSize;

        /// <summary>
        /// Chains to the two-argument constructor with a null encoding, so the encoding field may
        /// be null.
        /// </summary>
        public StringLicenseReader(ILicenseFactory factory) : this(factory, null)
        {
        }

        public StringLicenseReader(ILicenseFactory factory, IEncoding encoding)
        {
            // Assigned through the property, whose setter only stores the value, so this matches
            // writing the field directly.
            this.MaskSize = StringLicense.DefaultMaskSize;
            this.licenseFactory = factory;
            this.encoding = encoding;
            this.licenses = new List<ILicense>();
        }

        /// <summary>
        /// Public entry point; the text is passed on boxed in the argument array, with the
        /// runtime-type MethodBase.
        /// </summary>
        public void Read(string text)
        {
            object[] objArray1 = new object[] { text };
            xigutmjg.qxuvogwr(5487302, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        /// <summary>
        /// Takes a concrete List&lt;ILicense&gt;, while ParseLicenses accepts any
        /// IList&lt;ILicense&gt;, so a caller can hand ParseLicenses other list types.
        /// </summary>
        private void ReadLicenses(List<ILicense> list, string text)
        {
            object[] objArray1 = new object[] { list, text };
            xigutmjg.qxuvogwr(5488335, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        /// <summary>
        /// Maps one string to another and passes no MethodBase, only the instance.
        /// </summary>
        private string Normalize(string text)
        {
            object[] objArray1 = new object[] { text };
            return (string) xigutmjg.qxuvogwr(5473201, null, this, objArray1);
        }

        private void ParseLicenses(IList<ILicense> list, string text)
        {
            object[] objArray1 = new object[] { list, text };
            xigutmjg.qxuvogwr(5473578, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        /// <summary>
        /// The section readers from here on all take the license being filled and the same xigutlyy
        /// reader, so they share the reader's current position.
        /// </summary>
        private void ReadHeader(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5475168, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        private void ReadProduct(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5474416, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        /// <summary>
        /// Same argument pair as the other section readers, but passes no MethodBase to
        /// xigutmjg.qxuvogwr.
        /// </summary>
        private void ReadLicensee(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5475794, null, this, objArray1);
        }

        /// <summary>
        /// Reads expiration data into the license, unlike ReadIssueDate, which sends no MethodBase.
        /// </summary>
        private void ReadExpiration(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5477172, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        private void ReadIssueDate(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5476536, null, this, objArray1);
        }

        private void ReadVersion(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5478098, null, this, objArray1);
        }

        /// <summary>
        /// Uses the same license-and-reader pair; ReadFields below takes the identical arguments.
        /// </summary>
        private void ReadFeatures(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5488590, null, this, objArray1);
        }

        private void ReadFields(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5479386, null, this, objArray1);
        }

        /// <summary>
        /// Works on the license as a whole; the per-kind readers below take only the reader and
        /// return a Restriction.
        /// </summary>
        private void ReadRestrictions(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5478708, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        private void ReadComment(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5480080, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        /// <summary>
        /// Reads into the license with the runtime-type MethodBase, like ReadComment above.
        /// </summary>
        private void ReadMachine(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5497832, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        /// <summary>
        /// Fills signature data into the license; VerifySignature later takes the same
        /// license-and-reader pair.
        /// </summary>
        private void ReadSignatureData(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5497128, null, this, objArray1);
        }

        private void ReadExtraData(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5498722, null, this, objArray1);
        }

        /// <summary>
        /// Takes only the reader and returns the Restriction, leaving it to the caller to attach
        /// the result to a license or parent.
        /// </summary>
        private Torsavex.Licensing.Restriction ReadBetaRestriction(xigutlyy reader)
        {
            object[] objArray1 = new object[] { reader };
            return (Torsavex.Licensing.Restriction) xigutmjg.qxuvogwr(5498199, null, this, objArray1);
        }

        private Torsavex.Licensing.Restriction ReadTrialRestriction(xigutlyy reader)
        {
            object[] objArray1 = new object[] { reader };
            return (Torsavex.Licensing.Restriction) xigutmjg.qxuvogwr(5499715, null, this, objArray1);
        }

        /// <summary>
        /// Same shape as the other restriction readers: reader in, Restriction out.
        /// </summary>
        private Torsavex.Licensing.Restriction ReadUsageRestriction(xigutlyy reader)
        {
            object[] objArray1 = new object[] { reader };
            return (Torsavex.Licensing.Restriction) xigutmjg.qxuvogwr(5499057, null, this, objArray1);
        }

        /// <summary>
        /// Passes the runtime-type MethodBase, as does ReadDomainRestriction below.
        /// </summary>
        private Torsavex.Licensing.Restriction ReadHardwareRestriction(xigutlyy reader)
        {
            object[] objArray1 = new object[] { reader };
            return (Torsavex.Licensing.Restriction) xigutmjg.qxuvogwr(5500302, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        private Torsavex.Licensing.Restriction ReadDomainRestriction(xigutlyy reader)
        {
            object[] objArray1 = new object[] { reader };
            return (Torsavex.Licensing.Restriction) xigutmjg.qxuvogwr(5501914, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, objArray1);
        }

        private Torsavex.Licensing.Restriction ReadServerRestriction(xigutlyy reader)
        {
            object[] objArray1 = new object[] { reader };
            return (Torsavex.Licensing.Restriction) xigutmjg.qxuvogwr(5490894, null, this, objArray1);
        }

        /// <summary>
        /// Custom restrictions share the reader-only signature of the built-in kinds.
        /// </summary>
        private Torsavex.Licensing.Restriction ReadCustomRestriction(xigutlyy reader)
        {
            object[] objArray1 = new object[] { reader };
            return (Torsavex.Licensing.Restriction) xigutmjg.qxuvogwr(5492128, null, this, objArray1);
        }

        /// <summary>
        /// Argument order is reader first, then restriction, the reverse of the section readers
        /// that put the license first.
        /// </summary>
        private void ReadChildRestrictions(xigutlyy reader, Torsavex.Licensing.Restriction restriction)
        {
            object[] objArray1 = new object[] { reader, restriction };
            xigutmjg.qxuvogwr(5259783, null, this, objArray1);
        }

        /// <summary>
        /// Takes the license together with the reader, so verification sees both the parsed values
        /// and the reader state.
        /// </summary>
        private void VerifySignature(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            xigutmjg.qxuvogwr(5245292, null, this, objArray1);
        }

        /// <summary>
        /// Static, so it passes null as the instance and works only from its two arguments.
        /// </summary>
        private static void ApplySignatureProvider(ISignatureProvider provider, xigutlyy reader)
        {
            object[] objArray1 = new object[] { provider, reader };
            xigutmjg.qxuvogwr(5246723, null, null, objArray1);
        }

        /// <summary>
        /// Returns an ISignatureProvider chosen by the name given.
        /// </summary>
        private ISignatureProvider CreateSignatureProvider(string name)
        {
            object[] objArray1 = new object[] { name };
            return (ISignatureProvider) xigutmjg.qxuvogwr(5246628, null, this, objArray1);
        }

        /// <summary>
        /// Yields an int from the license and reader that IsChecksumMatch can compare.
        /// </summary>
        private int ComputeChecksum(StringLicense license, xigutlyy reader)
        {
            object[] objArray1 = new object[] { license, reader };
            return (int) xigutmjg.qxuvogwr(5246408, null, this, objArray1);
        }

        /// <summary>
        /// Static comparison of two ints; the argument array keeps the order expected, then actual.
        /// </summary>
        private static bool IsChecksumMatch(int expected, int actual)
        {
            object[] objArray1 = new object[] { expected, actual };
            return (bool) xigutmjg.qxuvogwr(5246151, null, null, objArray1);
        }

        /// <summary>
        /// Computed by xigutmjg.qxuvogwr rather than read from the signatureProvider field
        /// directly.
        /// </summary>
        public ISignatureProvider SignatureProvider =>
            ((ISignatureProvider) xigutmjg.qxuvogwr(5490130, null, this, null));

        /// <summary>
        /// Like Data and Signature below, the bytes come from xigutmjg.qxuvogwr, not straight from
        /// the publicKey or data fields.
        /// </summary>
        public byte[] PublicKey =>
            ((byte[]) xigutmjg.qxuvogwr(5489915, null, this, null));

        public byte[] Data =>
            ((byte[]) xigutmjg.qxuvogwr(5491621, null, this, null));

        public byte[] Signature =>
            ((byte[]) xigutmjg.qxuvogwr(5491535, null, this, null));

        /// <summary>
        /// Computed on each access rather than stored in a field.
        /// </summary>
        public bool IsSigned =>
            ((bool) xigutmjg.qxuvogwr(5504999, null, this, null));

        public int MaskSize
        {
            get => this.maskSize;
            set => this.maskSize = value;
        }

        /// <summary>
        /// Exposes an IList&lt;ILicense&gt; computed with the runtime-type MethodBase rather than
        /// returning the licenses field directly.
        /// </summary>
        public IList<ILicense> Licenses =>
            ((IList<ILicense>) xigutmjg.qxuvogwr(5501693, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null));

        /// <summary>
        /// Explicit interface implementation, so it can be reached only through an xigutluu
        /// reference and not through a StringLicenseReader-typed variable.
        /// </summary>
        IEnumerable<ILicense> xigutluu.xkrtgghk =>
            ((IEnumerable<ILicense>) xigutmjg.qxuvogwr(5479158, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null));
    }
}
