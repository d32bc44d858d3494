/*
 * Turns bytes into uppercase hex text, wraps an ILicense so it can be passed where a License is
 * expected, and defines key providers, a signature checker, a license processor and a keyed XOR
 * stream. Many methods here put their arguments in an object array and return the cast result of
 * gaohjexx.ioqrfqgq, called with a numeric code and, for instance methods, with this as well. The
 * five gaohjejh key providers each fill a password, name, curve and domain parameters once in
 * their constructor and then only read them back. LicenseProcessor keeps the key provider it is
 * given. XorStream carries a key position from one NextBytes call to the next.
 */
namespace Torsavex.Licensing
{
	using System;
	using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Static helper that writes each byte as two hex characters, high nibble first.
    /// </summary>
    internal sealed class HexEncoder
    {

        /// <summary>
        /// Index i holds the character for nibble value i, so a nibble in 0..15 maps straight to
        /// its digit; letters are uppercase.
        /// </summary>
        private static readonly char[] hexDigits = new char[] { '0', '1', '2', '3',

            '4', '5', '6', '7',

            '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

        /// <summary>
        /// The private constructor blocks instances, so callers use the static methods only.
        /// </summary>
        private HexEncoder() { }

        /// <summary>
        /// Encodes the whole array by passing 0 and its length as the range to the three-argument
        /// overload.
        /// </summary>
        internal static string ToHexString(byte[] bytes )
        {
            string result = null;

            result = ToHexString(bytes, 0, (uint)bytes.Length);

            return result;
        }

        /// <summary>
        /// Encodes bytes from start up to but not including end, and returns null when bytes is
        /// null; for example bytes {0x3C, 0x0A} with start 0 and end 2 gives "3C0A".
        /// </summary>
        internal static string ToHexString(byte[] bytes, uint start, uint end)
        {
            string result = null;

            if (bytes != null)
            {
                // Each byte gives exactly two characters, so the buffer holds twice the range
                // length and position ends at its last slot.
                char[] chars = new char[(end - start) * 2];

                uint position = 0;

                for (uint i = start; i < end; i++)
                {
                    uint lowNibble = (uint)(bytes[i] & 0x0F);

                    // For 0x3C the mask keeps 0x30 and the shift makes 3, while the low mask gave
                    // 0x0C, so '3' is written before 'C'.
                    uint highNibble = (uint)((bytes[i] & 0xF0) >> 4);

                    chars[position++] = hexDigits[highNibble];

                    chars[position++] = hexDigits[lowNibble];
                }

                result = new string(chars);
            }

            return result;
        }
    }

    /// <summary>
    /// Adapter that derives from License and implements ILicense by forwarding every property, and
    /// disposal, to the license it wraps.
    /// </summary>
    internal sealed class LicenseWrapper
        : License, ILicense
    {

        /// <summary>
        /// Set once in the constructor and never null afterwards, so the forwarding members need no
        /// null checks.
        /// </summary>
        private ILicense innerLicense;

        public LicenseWrapper(ILicense license )
        {
            // Rejecting null here is what lets every member dereference innerLicense without a
            // check.
            if (license == null) throw new ArgumentNullException("license");

            this.innerLicense = license;
        }

        /// <summary>
        /// Finalizer path: Dispose(false) leaves the inner license alone, because only an explicit
        /// Dispose call disposes it.
        /// </summary>
        ~LicenseWrapper()
        {
            this.Dispose(false);
        }

        public ICollection<string> Assemblies
        {
            get { return this.innerLicense.Assemblies; }
        }

        public ICollection<string> Components
        {
            get { return this.innerLicense.Components; }
        }

        /// <summary>
        /// Setters write through to the wrapped license, so a change made here is seen by anyone
        /// who holds that license directly.
        /// </summary>
        public DateTime? ExpireDate
        {
            get { return this.innerLicense.ExpireDate; }
            set { this.innerLicense.ExpireDate = value; }
        }

        public DateTime? SupportExpireDate
        {
            get { return this.innerLicense.SupportExpireDate; }
            set { this.innerLicense.SupportExpireDate = value; }
        }

        public ICollection<Feature> Features
        {
            get { return this.innerLicense.Features; }
        }

        public ICollection<Field> Fields
        {
            get { return this.innerLicense.Fields; }
        }

        public string Id
        {
            get { return this.innerLicense.Id; }
            set { this.innerLicense.Id = value; }
        }

        public DateTime? IssueDate
        {
            get { return this.innerLicense.IssueDate; }
            set { this.innerLicense.IssueDate = value; }
        }

        public Licensee Licensee
        {
            get { return this.innerLicense.Licensee; }
            set { this.innerLicense.Licensee = value; }
        }

        /// <summary>
        /// Overrides License.LicenseKey, so code that only knows the License base class reads the
        /// inner license's key.
        /// </summary>
        public override string LicenseKey
        {
            get { return this.innerLicense.LicenseKey; }
        }

        public Product Product
        {
            get { return this.innerLicense.Product; }
            set { this.innerLicense.Product = value; }
        }

        public ICollection<Restriction> Restrictions
        {
            get { return this.innerLicense.Restrictions; }
        }

        public string Type
        {
            get { return this.innerLicense.Type; }
            set { this.innerLicense.Type = value; }
        }

        public int? Sites
        {
            get { return this.innerLicense.Sites; }
            set { this.innerLicense.Sites = value; }
        }

        /// <summary>
        /// Explicit disposal passes true, which is the only path that disposes the wrapped license.
        /// </summary>
        public override void Dispose()
        {
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
                this.innerLicense.Dispose();
        }
    }
}

namespace Torsavex.Licensing
{
    using System;

    /// <summary>
    /// Three ways to get a gaohjejh: from an ECDsaKeySize, from key data, or from encoded key data,
    /// each sent with its own code to gaohjexx.ioqrfqgq with no instance.
    /// </summary>
    internal static class KeyProviderFactory
    {
        public static gaohjejh Create(ECDsaKeySize keySize)
        {
            object[] args = new object[] { keySize };
            return (gaohjejh)gaohjexx.ioqrfqgq(4235766, null, null, args);
        }

        public static gaohjejh CreateFromKeyData(byte[] keyData)
        {
            object[] args = new object[] { keyData };
            return (gaohjejh)gaohjexx.ioqrfqgq(4283315, null, null, args);
        }

        public static gaohjejh CreateFromEncodedKeyData(byte[] keyData)
        {
            object[] args = new object[] { keyData };
            return (gaohjejh)gaohjexx.ioqrfqgq(4284081, null, null, args);
        }
    }

    /// <summary>
    /// Key provider whose curve is built from explicit parameters rather than looked up by name.
    /// </summary>
    internal sealed class DerivedKeyProvider
        : gaohjejh
    {
        private byte[] keyPassword;

        private gaohjeoy curve;

        private gaohjerj domainParameters;

        private string name;

        /// <summary>
        /// Not stored: each read calls gaohjexx.ioqrfqgq with this instance, while the other four
        /// properties return fields set in the constructor.
        /// </summary>
        public ECDsaKeySize syxqppmo { get { return (ECDsaKeySize)gaohjexx.ioqrfqgq(4284304, null, this, null); } }

        public byte[] syxqppmp { get { return this.keyPassword; } }

        public gaohjeoy syxqppmq { get { return this.curve; } }

        public gaohjerj syxqppmr { get { return this.domainParameters; } }

        public string syxqppms { get { return this.name; } }

        public DerivedKeyProvider()
        {
            // The password bytes come from gaohjeod.ksjdnhds applied to a gaohjeow built from a
            // string.
            this.keyPassword = gaohjeod.ksjdnhds(new gaohjeow("<key-password>"));
            this.name = "<name>";

            // Four gaohjeow values are parsed from strings, each with gaohjexn.ioqrfqfw(10) as the
            // second argument; the first three build the curve and the fourth goes into the domain
            // parameters.
            gaohjeow firstParameter = new gaohjeow("<parameter-1>", gaohjexn.ioqrfqfw(10));
            gaohjeow secondParameter = new gaohjeow("<parameter-2>", gaohjexn.ioqrfqfw(10));
            gaohjeow thirdParameter = new gaohjeow("<parameter-3>", gaohjexn.ioqrfqfw(10));
            gaohjeow fourthParameter = new gaohjeow("<parameter-4>", gaohjexn.ioqrfqfw(10));

            this.curve = new gaohjepa(firstParameter, secondParameter, thirdParameter);
            // The point is decoded by a method of the curve itself, so the curve has to exist
            // before this line runs.
            gaohjepf point = this.curve.wsnwupvj(gaohjeor.fyvxbiju("<encoded-point>"));
            this.domainParameters = new gaohjerj(this.curve, point, fourthParameter);
        }
    }

    /// <summary>
    /// Key provider that takes its curve and domain parameters from a gaohjevo looked up by name,
    /// and builds its password from a gaohjeow given only a string.
    /// </summary>
    internal sealed class NamedCurveKeyProviderA
        : gaohjejh
    {
        private byte[] keyPassword;

        private gaohjeoy curve;

        private gaohjerj domainParameters;

        private string name;

        public ECDsaKeySize syxqppmo { get { return (ECDsaKeySize)gaohjexx.ioqrfqgq(4285290, null, this, null); } }

        public byte[] syxqppmp { get { return this.keyPassword; } }

        public gaohjeoy syxqppmq { get { return this.curve; } }

        public gaohjerj syxqppmr { get { return this.domainParameters; } }

        public string syxqppms { get { return this.name; } }

        public NamedCurveKeyProviderA()
        {
            this.keyPassword = gaohjeod.ksjdnhds(new gaohjeow("<key-password>"));
            this.name = "<name>";

            gaohjevo parameters = gaohjewe.vtvnnpty("<curve-name>");

            this.curve = parameters.icmaxxcv;
            // The lookup result supplies both the curve field and all four arguments of the domain
            // parameters, so the two fields always share the same curve.
            this.domainParameters = new gaohjerj(parameters.icmaxxcv, parameters.icmaxxcw, parameters.icmaxxcx, parameters.icmaxxcy);
        }
    }

    /// <summary>
    /// Same construction as NamedCurveKeyProviderA, but its syxqppmo is read through a different
    /// code.
    /// </summary>
    internal sealed class NamedCurveKeyProviderB
        : gaohjejh
    {
        private byte[] keyPassword;

        private gaohjeoy curve;

        private gaohjerj domainParameters;

        private string name;

        public ECDsaKeySize syxqppmo { get { return (ECDsaKeySize)gaohjexx.ioqrfqgq(4286270, null, this, null); } }

        public byte[] syxqppmp { get { return this.keyPassword; } }

        public gaohjeoy syxqppmq { get { return this.curve; } }

        public gaohjerj syxqppmr { get { return this.domainParameters; } }

        public string syxqppms { get { return this.name; } }

        public NamedCurveKeyProviderB()
        {
            this.keyPassword = gaohjeod.ksjdnhds(new gaohjeow("<key-password>"));
            this.name = "<name>";

            gaohjevo parameters = gaohjewe.vtvnnpty("<curve-name>");

            this.curve = parameters.icmaxxcv;
            this.domainParameters = new gaohjerj(parameters.icmaxxcv, parameters.icmaxxcw, parameters.icmaxxcx, parameters.icmaxxcy);
        }
    }

    /// <summary>
    /// Same as the A and B providers except that its password gaohjeow also gets
    /// gaohjexn.ioqrfqfw(10) as a second argument.
    /// </summary>
    internal sealed class NamedCurveKeyProviderC
        : gaohjejh
    {
        private byte[] keyPassword;

        private gaohjeoy curve;

        private gaohjerj domainParameters;

        private string name;

        public ECDsaKeySize syxqppmo { get { return (ECDsaKeySize)gaohjexx.ioqrfqgq(4281735, null, this, null); } }

        public byte[] syxqppmp { get { return this.keyPassword; } }

        public gaohjeoy syxqppmq { get { return this.curve; } }

        public gaohjerj syxqppmr { get { return this.domainParameters; } }

        public string syxqppms { get { return this.name; } }

        public NamedCurveKeyProviderC()
        {
            this.keyPassword = gaohjeod.ksjdnhds(new gaohjeow("<key-password>", gaohjexn.ioqrfqfw(10)));
            this.name = "<name>";

            gaohjevo parameters = gaohjewe.vtvnnpty("<curve-name>");

            this.curve = parameters.icmaxxcv;
            this.domainParameters = new gaohjerj(parameters.icmaxxcv, parameters.icmaxxcw, parameters.icmaxxcx, parameters.icmaxxcy);
        }
    }

    /// <summary>
    /// Built the same way as NamedCurveKeyProviderC; its syxqppmo is read through its own code.
    /// </summary>
    internal sealed class NamedCurveKeyProviderD
        : gaohjejh
    {
        private byte[] keyPassword;

        private gaohjeoy curve;

        private gaohjerj domainParameters;

        private string name;

        public ECDsaKeySize syxqppmo { get { return (ECDsaKeySize)gaohjexx.ioqrfqgq(4278949, null, this, null); } }

        public byte[] syxqppmp { get { return this.keyPassword; } }

        public gaohjeoy syxqppmq { get { return this.curve; } }

        public gaohjerj syxqppmr { get { return this.domainParameters; } }

        public string syxqppms { get { return this.name; } }

        public NamedCurveKeyProviderD()
        {
            this.keyPassword = gaohjeod.ksjdnhds(new gaohjeow("<key-password>", gaohjexn.ioqrfqfw(10)));
            this.name = "<name>";

            gaohjevo parameters = gaohjewe.vtvnnpty("<curve-name>");

            this.curve = parameters.icmaxxcv;
            this.domainParameters = new gaohjerj(parameters.icmaxxcv, parameters.icmaxxcw, parameters.icmaxxcx, parameters.icmaxxcy);
        }
    }

    /// <summary>
    /// Stateless checker whose Verify passes key, data and signature, in that order, to
    /// gaohjexx.ioqrfqgq and returns the bool result.
    /// </summary>
    internal sealed class SignatureChecker
    {
        public SignatureChecker()
        {
        }

        public bool Verify(string key, byte[] data, byte[] signature)
        {
            object[] args = new object[] { key, data, signature };
            return (bool)gaohjexx.ioqrfqgq(4234076, null, this, args);
        }
    }

    /// <summary>
    /// Holds the key provider given at construction plus its own gaohjepz instance; Encode, Decode,
    /// Create, Sign and Verify each pass their arguments and this to gaohjexx.ioqrfqgq.
    /// </summary>
    internal sealed class LicenseProcessor
    {
        /// <summary>
        /// A new gaohjepz is made per processor in the constructor and never replaced afterwards.
        /// </summary>
        private gaohjepz random;

        private gaohjejh keyProvider;

        public gaohjejh KeyProvider { get { return this.keyProvider; } }

        public LicenseProcessor(gaohjejh keyProvider)
        {
            this.random = new gaohjepz();
            this.keyProvider = keyProvider;
        }

        public byte[] Encode(gaohjejp license)
        {
            object[] args = new object[] { license };
            return (byte[])gaohjexx.ioqrfqgq(4230009, null, this, args);
        }

        public gaohjejp Decode(byte[] data)
        {
            object[] args = new object[] { data };
            return (gaohjejp)gaohjexx.ioqrfqgq(4288397, null, this, args);
        }

        public gaohjejp Create()
        {
            return (gaohjejp)gaohjexx.ioqrfqgq(4289081, null, this, null);
        }

        public byte[] Sign(string key, byte[] data)
        {
            object[] args = new object[] { key, data };
            return (byte[])gaohjexx.ioqrfqgq(4290084, null, this, args);
        }

        public bool Verify(string key, byte[] data, byte[] signature)
        {
            object[] args = new object[] { key, data, signature };
            return (bool)gaohjexx.ioqrfqgq(4291246, null, this, args);
        }
    }

    /// <summary>
    /// gaohjepz whose NextBytes XORs the caller's buffer in place with keyBytes repeated end to
    /// end, rather than filling it with new values.
    /// </summary>
    internal sealed class XorStream
        : gaohjepz
    {
        private byte[] keyBytes;

        /// <summary>
        /// Count of key bytes used so far; it is never reset, so the next call continues in the key
        /// where the last one stopped.
        /// </summary>
        private int position;

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private XorStream(byte[] keyBytes)
        {
            this.keyBytes = keyBytes;
            this.position = 0;
        }

        /// <summary>
        /// All byte arrays passed in go as one argument to gaohjexx.ioqrfqgq, and its result is
        /// cast to XorStream.
        /// </summary>
        public static XorStream Create(params byte[][] parts)
        {
            object[] args = new object[] { parts };
            return (XorStream)gaohjexx.ioqrfqgq(4290786, null, null, args);
        }

        public override void NextBytes(byte[] data)
        {
            #region Parameter-check
            if (data == null)
                throw new ArgumentNullException("data");
            #endregion Parameter-check

            this.NextBytes(data, 0, data.Length);
        }

        public override void NextBytes(byte[] data, int offset, int length)
        {
            #region Parameter Check
            if (data == null)
                throw new ArgumentNullException("data");
            // offset may equal data.Length, which is valid only together with a length of 0.
            if (offset < 0 || offset > data.Length)
                throw new IndexOutOfRangeException("offset");
            if (length < 0 || offset + length > data.Length)
                throw new IndexOutOfRangeException("length");
            #endregion Parameter Check

            // Example: with a 3-byte key, position 4 and length 2, the bytes are XORed with key[1]
            // and key[2], and position ends at 6.
            for (int index = 0; index < length; index++, this.position++)
            {
                // XOR is its own inverse, so running the same bytes again from the same key
                // position gives back the input; an empty key with length above 0 makes the modulo
                // throw DivideByZeroException.
                data[offset + index] = (byte)((this.keyBytes[this.position % this.keyBytes.Length] & 0xFF) ^ (data[offset + index] & 0xFF));
            }
        }
    }
}
