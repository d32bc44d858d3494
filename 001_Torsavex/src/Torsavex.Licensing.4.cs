/*
 * Turns a license key string into a list of license objects, plus the signature bytes and the span
 * of decoded data that comes before them. Read strips dashes and control characters, picks a text
 * encoding if none was given, decodes the text to bytes and unmasks them using the leading mask
 * bytes. It then walks a stream of 4-bit record tags with a BitReader: header tags start a new
 * license, and the other tags add assemblies, licensees, products, fields, features, restrictions
 * or a signature provider to the current one. When the tags end, the reader byte-aligns, notes
 * that position and reads the signature. The bytes from the end of the mask up to that position
 * become SignedData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Torsavex.Licensing;

/// <summary>
/// The encoding and signature provider found during one Read stay on the instance, so a later Read
/// on the same instance reuses them.
/// </summary>
internal sealed class StringLicenseReader : ILicenseReader
{
    /// <summary>
    /// May be null; then fields and features are built with their plain constructors, custom
    /// restrictions throw, and no new signature provider can be created.
    /// </summary>
    private ILicenseFactory _factory;
    /// <summary>
    /// Null means Normalize detects the encoding from the key; once set it is never reset.
    /// </summary>
    private IEncoding _encoding;
    private ISignatureProvider _signatureProvider;
    /// <summary>
    /// Replaced only after a whole parse succeeds.
    /// </summary>
    private List<ILicense> _licenses;
    /// <summary>
    /// Unmasked bytes between the mask and the start of the signature, set at the end of
    /// ReadLicenses.
    /// </summary>
    private byte[] _signedData;
    private byte[] _signature;
    /// <summary>
    /// Count of leading decoded bytes used as the unmask key; zero skips unmasking, though the
    /// decoded data must still be non-empty.
    /// </summary>
    private int _maskSize;

    public ISignatureProvider SignatureProvider { get { return _signatureProvider; } }

    public byte[] Signature { get { return _signature; } }

    public byte[] SignedData { get { return _signedData; } }

    public byte[] SignatureBytes { get { return _signature; } }

    /// <summary>
    /// False both for no signature and for a zero-length one.
    /// </summary>
    public bool HasSignature { get { return _signature != null && _signature.Length != 0; } }

    public int MaskSize { get { return _maskSize; } set { _maskSize = value; } }

    public IList<ILicense> Licenses { get { return _licenses; } }

    IEnumerable<ILicense> ILicenseReader.Licenses { get { return Licenses; } }

    /// <summary>
    /// A null encoding makes Normalize detect Base32 or Ascii85 from the key text.
    /// </summary>
    public StringLicenseReader(ILicenseFactory factory) : this(factory, (IEncoding)null) { }

    public StringLicenseReader(ILicenseFactory factory, IEncoding encoding)
    {
        MaskSize = StringLicense.DefaultMaskSize;
        _factory = factory;
        _licenses = new List<ILicense>();
        _encoding = encoding;
    }

    /// <summary>
    /// Parses into a fresh list and swaps it in only on success, so a failed Read leaves the
    /// earlier Licenses in place; the encoding and signature provider may already have changed by
    /// then. TorsavexLicenseException passes through unchanged; any other exception is wrapped by
    /// LicenseErrors.Handler.Wrap.
    /// </summary>
    public void Read(string licenseKey)
    {
        if (licenseKey == null)
        {
            throw new ArgumentNullException(StringResources.Get("", 61071));
        }
        List<ILicense> licenses = new List<ILicense>();
        try
        {
            Parse(licenses, licenseKey);
            _licenses = licenses;
        }
        catch (TorsavexLicenseException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw LicenseErrors.Handler.Wrap(ex);
        }
    }

    private void Parse(List<ILicense> licenses, string licenseKey)
    {
        string text = Normalize(licenseKey);
        ReadLicenses(licenses, text);
    }

    /// <summary>
    /// Drops every '-' and every control character, so "AB-CD\r\n" becomes "ABCD". With no encoding
    /// set, Base32 is tried on the cleaned text first, then Ascii85 on the raw key; if neither
    /// fits, BadLicenseFormat is thrown.
    /// </summary>
    private string Normalize(string licenseKey)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < licenseKey.Length; i++)
        {
            char c = licenseKey[i];
            if (c == '-')
            {
                continue;
            }
            if (!char.IsControl(c))
            {
                builder.Append(c);
            }
        }
        string text = builder.ToString();
        if (_encoding == null)
        {
            if (Base32Encoding.CanDecode(text))
            {
                _encoding = new Base32Encoding();
            }
            else if (Ascii85Encoding.CanDecode(licenseKey))
            {
                _encoding = new Ascii85Encoding();
            }
            else
            {
                throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
            }
        }
        // When the chosen encoding treats '-' as a data character, dashes cannot be stripped, so
        // the raw key is returned instead of the cleaned text.
        if (_encoding.IsValidChar('-'))
        {
            return licenseKey;
        }
        return text;
    }

    /// <summary>
    /// The tag loop ends on tag 0, or right after a compact header (tag 9); the signature then
    /// follows.
    /// </summary>
    private void ReadLicenses(IList<ILicense> licenses, string text)
    {
        byte[] data = _encoding.Decode(text);
        // The decoded data must be longer than the mask; with MaskSize 4, a 4-byte result has no
        // payload and is rejected.
        if (data.Length <= MaskSize)
        {
            throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
        }
        if (MaskSize > 0)
        {
            // The first MaskSize bytes are copied into their own array before LicenseMask.Apply
            // runs on data over the payload length, data.Length - MaskSize; for 20 decoded bytes
            // and a mask of 4 that length is 16.
            byte[] mask = new byte[MaskSize];
            Array.Copy(data, mask, MaskSize);
            LicenseMask.Apply(data, mask, MaskSize, data.Length - MaskSize);
        }
        using (BitReader reader = new BitReader(new MemoryStream(data)))
        {
            // Skips the mask bytes so the first tag is read from the payload.
            reader.ReadBytes(MaskSize);
            // A first tag of 0 ends the loop at once, so no license is added and the signature
            // starts straight after the mask.
            int tag = (int)reader.ReadBits(4);
            // This initial license gives body records a target even when no header tag comes
            // first. Because pending starts true, it is added to the list after the first record.
            // With tags 2, 3, 0 it holds one assembly and one licensee.
            StringLicense license = new StringLicense(text);
            bool pending = true;
            while (tag != 0)
            {
                bool done = false;
                switch (tag)
                {
                    // Tags 1, 9 and 14 each start a new license; every later body tag fills in
                    // that license until the next header tag.
                    case 1:
                        license = new StringLicense(text);
                        ReadHeader(license, reader);
                        pending = true;
                        break;
                    case 2:
                        ReadAssembly(license, reader);
                        break;
                    case 3:
                        ReadLicensee(license, reader);
                        break;
                    case 4:
                        ReadProduct(license, reader);
                        break;
                    case 5:
                        ReadComponent(license, reader);
                        break;
                    case 6:
                        ReadField(license, reader);
                        break;
                    case 7:
                        ReadFeature(license, reader);
                        break;
                    case 8:
                        ReadRestriction(license, reader);
                        break;
                    // A compact header also ends the tag loop, so in that form nothing follows it
                    // except the signature.
                    case 9:
                        license = new StringLicense(text);
                        ReadCompactHeader(license, reader);
                        pending = true;
                        done = true;
                        break;
                    case 10:
                        ReadLicenseeV2(license, reader);
                        break;
                    case 11:
                        ReadRestrictionV2(license, reader);
                        break;
                    case 12:
                        ReadAssemblyV2(license, reader);
                        break;
                    case 13:
                        ReadSignatureProvider(license, reader);
                        break;
                    case 14:
                        license = new StringLicense(text);
                        ReadHeaderV2(license, reader);
                        pending = true;
                        break;
                    // Tag 15 and any other value outside 1 to 14 makes the whole key fail.
                    default:
                        throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
                }
                // Adds each new license once, right after its header has been read; body records
                // do not set pending again.
                if (pending)
                {
                    licenses.Add(license);
                    pending = false;
                }
                if (done)
                {
                    break;
                }
                tag = (int)reader.ReadBits(4);
            }
            // The position is an offset into the whole decoded stream, mask included, so MaskSize
            // is subtracted. A signature at byte 40 with a mask of 4 gives 36 signed bytes, copied
            // from offset 4.
            int signedLength = ReadSignature(license, reader) - MaskSize;
            _signedData = new byte[signedLength];
            // Copies from data after unmasking, so SignedData holds the unmasked payload.
            Array.Copy(data, MaskSize, _signedData, 0, signedLength);
        }
    }

    /// <summary>
    /// Four presence flags choose the fields, read in the fixed order Id, IssueDate, ExpireDate,
    /// Type; for example, flags 0b1010 read only IssueDate and then Type.
    /// </summary>
    private void ReadHeader(StringLicense license, BitReader reader)
    {
        int flags = (int)reader.ReadBits(4);
        if (IsBitSet(flags, 0))
        {
            license.Id = reader.ReadString();
        }
        if (IsBitSet(flags, 1))
        {
            license.IssueDate = reader.ReadDateTime();
        }
        if (IsBitSet(flags, 2))
        {
            license.ExpireDate = reader.ReadDateTime();
        }
        if (IsBitSet(flags, 3))
        {
            license.Type = reader.ReadString();
        }
    }

    /// <summary>
    /// Reads eight flag bits but acts only on the low six, adding SupportExpireDate and Sites to
    /// the fields of the first header form; bits 6 and 7 are consumed and ignored.
    /// </summary>
    private void ReadHeaderV2(StringLicense license, BitReader reader)
    {
        int flags = (int)reader.ReadBits(8);
        if (IsBitSet(flags, 0))
        {
            license.Id = reader.ReadString();
        }
        if (IsBitSet(flags, 1))
        {
            license.IssueDate = reader.ReadDateTime();
        }
        if (IsBitSet(flags, 2))
        {
            license.ExpireDate = reader.ReadDateTime();
        }
        if (IsBitSet(flags, 3))
        {
            license.Type = reader.ReadString();
        }
        if (IsBitSet(flags, 4))
        {
            license.SupportExpireDate = reader.ReadDateTime();
        }
        if (IsBitSet(flags, 5))
        {
            license.Sites = reader.ReadInt32();
        }
    }

    /// <summary>
    /// The Id comes from a variable-length integer turned into its decimal text, and the expiry
    /// uses ReadDate instead of ReadDateTime. Flag bit 2 adds a TrialRestriction holding only
    /// ExpireDays.
    /// </summary>
    private void ReadCompactHeader(StringLicense license, BitReader reader)
    {
        int flags = (int)reader.ReadBits(4);
        if (IsBitSet(flags, 0))
        {
            license.Id = reader.ReadVarInt().ToString();
        }
        if (IsBitSet(flags, 1))
        {
            license.ExpireDate = reader.ReadDate();
        }
        TrialRestriction trial = new TrialRestriction();
        bool hasTrial = IsBitSet(flags, 2);
        if (hasTrial)
        {
            trial.ExpireDays = (int)reader.ReadVarInt();
        }
        if (hasTrial)
        {
            license.Restrictions.Add(trial);
        }
        if (IsBitSet(flags, 3))
        {
            license.Type = reader.ReadString();
        }
    }

    /// <summary>
    /// Always reads four strings in order: name, version, culture and public key token. They are
    /// combined through AssemblyIdentity, and the result is added only when its text form is
    /// non-empty.
    /// </summary>
    private void ReadAssembly(StringLicense license, BitReader reader)
    {
        string name = reader.ReadString();
        string version = reader.ReadString();
        string fullName = new AssemblyIdentity(name, version) { Culture = reader.ReadString(), PublicKeyToken = reader.ReadString() }.ToString();
        if (!string.IsNullOrEmpty(fullName))
        {
            license.Assemblies.Add(fullName);
        }
    }

    /// <summary>
    /// Only the name is always present; three flag bits mark whether version, culture and token
    /// follow, in that order.
    /// </summary>
    private void ReadAssemblyV2(StringLicense license, BitReader reader)
    {
        int flags = (int)reader.ReadBits(3);
        AssemblyIdentity identity = new AssemblyIdentity(reader.ReadString());
        if (IsBitSet(flags, 0))
        {
            identity.Version = reader.ReadString();
        }
        if (IsBitSet(flags, 1))
        {
            identity.Culture = reader.ReadString();
        }
        if (IsBitSet(flags, 2))
        {
            identity.PublicKeyToken = reader.ReadString();
        }
        string fullName = identity.ToString();
        if (!string.IsNullOrEmpty(fullName))
        {
            license.Assemblies.Add(fullName);
        }
    }

    /// <summary>
    /// Assigns a new Licensee each time, so a later licensee record on the same license replaces an
    /// earlier one.
    /// </summary>
    private void ReadLicensee(StringLicense license, BitReader reader)
    {
        int flags = (int)reader.ReadBits(4);
        Licensee licensee = new Licensee();
        if (IsBitSet(flags, 0))
        {
            licensee.Id = reader.ReadString();
        }
        if (IsBitSet(flags, 1))
        {
            licensee.Name = reader.ReadString();
        }
        if (IsBitSet(flags, 2))
        {
            licensee.ContactInfo = reader.ReadString();
        }
        if (IsBitSet(flags, 3))
        {
            licensee.Company = reader.ReadString();
        }
        license.Licensee = licensee;
    }

    /// <summary>
    /// Extends the first licensee form with Url (bit 4) and a raw byte array (bit 5); it replaces
    /// any earlier licensee in the same way.
    /// </summary>
    private void ReadLicenseeV2(StringLicense license, BitReader reader)
    {
        int flags = (int)reader.ReadBits(6);
        Licensee licensee = new Licensee();
        if (IsBitSet(flags, 0))
        {
            licensee.Id = reader.ReadString();
        }
        if (IsBitSet(flags, 1))
        {
            licensee.Name = reader.ReadString();
        }
        if (IsBitSet(flags, 2))
        {
            licensee.ContactInfo = reader.ReadString();
        }
        if (IsBitSet(flags, 3))
        {
            licensee.Company = reader.ReadString();
        }
        if (IsBitSet(flags, 4))
        {
            licensee.Url = reader.ReadString();
        }
        if (IsBitSet(flags, 5))
        {
            licensee.Data = reader.ReadByteArray();
        }
        license.Licensee = licensee;
    }

    private void ReadProduct(StringLicense license, BitReader reader)
    {
        int flags = (int)reader.ReadBits(6);
        Product product = new Product();
        if (IsBitSet(flags, 0))
        {
            product.Id = reader.ReadString();
        }
        if (IsBitSet(flags, 1))
        {
            product.Name = reader.ReadString();
        }
        if (IsBitSet(flags, 2))
        {
            product.Version = reader.ReadString();
        }
        if (IsBitSet(flags, 3))
        {
            product.Copyright = reader.ReadString();
        }
        if (IsBitSet(flags, 4))
        {
            product.Url = reader.ReadString();
        }
        if (IsBitSet(flags, 5))
        {
            product.Description = reader.ReadString();
        }
        license.Product = product;
    }

    /// <summary>
    /// A null or empty component name is read but not added.
    /// </summary>
    private void ReadComponent(StringLicense license, BitReader reader)
    {
        string component = reader.ReadString();
        if (!string.IsNullOrEmpty(component))
        {
            license.Components.Add(component);
        }
    }

    /// <summary>
    /// An absent Id stays null and an absent name becomes empty. The value is always present as a
    /// byte array and is decoded as UTF-8. Through the factory a caller can supply its own Field
    /// type for a name.
    /// </summary>
    private void ReadField(StringLicense license, BitReader reader)
    {
        int flags = (int)reader.ReadBits(2);
        string id = null;
        if (IsBitSet(flags, 0))
        {
            id = reader.ReadString();
        }
        string name = string.Empty;
        if (IsBitSet(flags, 1))
        {
            name = reader.ReadString();
        }
        byte[] bytes = reader.ReadByteArray();
        string value = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        Field field = null;
        if (_factory != null)
        {
            field = _factory.CreateField(name);
        }
        else
        {
            field = new Field(name);
        }
        field.Value = value;
        field.Id = id;
        license.Fields.Add(field);
    }

    /// <summary>
    /// The name is read before the optional fields, because the factory needs it to create the
    /// Feature. The five flag bits then select Id, ExpireDate, Description, Key and Data.
    /// </summary>
    private void ReadFeature(StringLicense license, BitReader reader)
    {
        int flags = (int)reader.ReadBits(5);
        string name = reader.ReadString();
        Feature feature = null;
        if (_factory != null)
        {
            feature = _factory.CreateFeature(name);
        }
        else
        {
            feature = new Feature(name);
        }
        if (IsBitSet(flags, 0))
        {
            feature.Id = reader.ReadString();
        }
        if (IsBitSet(flags, 1))
        {
            feature.ExpireDate = reader.ReadDateTime();
        }
        if (IsBitSet(flags, 2))
        {
            feature.Description = reader.ReadString();
        }
        if (IsBitSet(flags, 3))
        {
            feature.Key = reader.ReadByteArray();
        }
        if (IsBitSet(flags, 4))
        {
            feature.Data = reader.ReadByteArray();
        }
        license.Features.Add(feature);
    }

    /// <summary>
    /// A 3-bit kind picks the reader for kinds 1 to 7; kind 0 reads nothing further and adds no
    /// restriction.
    /// </summary>
    private void ReadRestriction(StringLicense license, BitReader reader)
    {
        int kind = (int)reader.ReadBits(3);
        Restriction restriction = null;
        switch (kind)
        {
            case 1:
                restriction = ReadBetaRestriction(reader);
                break;
            case 2:
                restriction = ReadDomainRestriction(reader);
                break;
            case 3:
                restriction = ReadHardwareRestriction(reader);
                break;
            case 4:
                restriction = ReadTrialRestriction(reader);
                break;
            case 5:
                restriction = ReadUsageRestriction(reader);
                break;
            case 6:
                restriction = ReadUsageRestrictionV2(reader);
                break;
            case 7:
                restriction = ReadCustomRestriction(reader);
                break;
        }
        if (restriction != null)
        {
            license.Restrictions.Add(restriction);
        }
    }

    /// <summary>
    /// Maps the 3-bit kind to the same readers as the tag 8 record does.
    /// </summary>
    private void ReadRestrictionV2(StringLicense license, BitReader reader)
    {
        int kind = (int)reader.ReadBits(3);
        Restriction restriction = null;
        switch (kind)
        {
            case 1:
                restriction = ReadBetaRestriction(reader);
                break;
            case 2:
                restriction = ReadDomainRestriction(reader);
                break;
            case 3:
                restriction = ReadHardwareRestriction(reader);
                break;
            case 4:
                restriction = ReadTrialRestriction(reader);
                break;
            case 5:
                restriction = ReadUsageRestriction(reader);
                break;
            case 6:
                restriction = ReadUsageRestrictionV2(reader);
                break;
            case 7:
                restriction = ReadCustomRestriction(reader);
                break;
        }
        if (restriction != null)
        {
            license.Restrictions.Add(restriction);
        }
    }

    /// <summary>
    /// Like each built-in restriction reader, flag bit 0 reads the shared Id and expiry info first,
    /// and the type-specific fields follow in flag order.
    /// </summary>
    private Restriction ReadBetaRestriction(BitReader reader)
    {
        BetaRestriction restriction = new BetaRestriction();
        int flags = (int)reader.ReadBits(3);
        if (IsBitSet(flags, 0))
        {
            ReadRestrictionInfo(reader, restriction);
        }
        if (IsBitSet(flags, 1))
        {
            restriction.BuildType = reader.ReadString();
        }
        if (IsBitSet(flags, 2))
        {
            restriction.RecentChanges = reader.ReadString();
        }
        return restriction;
    }

    private Restriction ReadDomainRestriction(BitReader reader)
    {
        DomainRestriction restriction = new DomainRestriction();
        int flags = (int)reader.ReadBits(3);
        if (IsBitSet(flags, 0))
        {
            ReadRestrictionInfo(reader, restriction);
        }
        if (IsBitSet(flags, 1))
        {
            restriction.Domain = reader.ReadString();
        }
        if (IsBitSet(flags, 2))
        {
            restriction.Role = reader.ReadString();
        }
        return restriction;
    }

    private Restriction ReadHardwareRestriction(BitReader reader)
    {
        HardwareRestriction restriction = new HardwareRestriction();
        int flags = (int)reader.ReadBits(3);
        if (IsBitSet(flags, 0))
        {
            ReadRestrictionInfo(reader, restriction);
        }
        if (IsBitSet(flags, 1))
        {
            restriction.HardwareKey = reader.ReadString();
        }
        if (IsBitSet(flags, 2))
        {
            restriction.Data = reader.ReadByteArray();
        }
        return restriction;
    }

    /// <summary>
    /// ExpireDays, RunCount and RunInstances are variable-length integers cast to int; RunTime is a
    /// 64-bit tick count.
    /// </summary>
    private Restriction ReadTrialRestriction(BitReader reader)
    {
        TrialRestriction restriction = new TrialRestriction();
        int flags = (int)reader.ReadBits(6);
        if (IsBitSet(flags, 0))
        {
            ReadRestrictionInfo(reader, restriction);
        }
        if (IsBitSet(flags, 1))
        {
            restriction.ExpireDays = (int)reader.ReadVarInt();
        }
        if (IsBitSet(flags, 2))
        {
            restriction.RunCount = (int)reader.ReadVarInt();
        }
        if (IsBitSet(flags, 3))
        {
            restriction.RunInstances = (int)reader.ReadVarInt();
        }
        if (IsBitSet(flags, 4))
        {
            restriction.RunTime = TimeSpan.FromTicks(reader.ReadInt64());
        }
        if (IsBitSet(flags, 5))
        {
            restriction.Terms = reader.ReadString();
        }
        return restriction;
    }

    /// <summary>
    /// The boolean is not stored as such; it selects one of two resource strings for Usage.
    /// </summary>
    private Restriction ReadUsageRestriction(BitReader reader)
    {
        UsageRestriction restriction = new UsageRestriction();
        int flags = (int)reader.ReadBits(3);
        if (IsBitSet(flags, 0))
        {
            ReadRestrictionInfo(reader, restriction);
        }
        if (IsBitSet(flags, 1))
        {
            restriction.Usage = reader.ReadBoolean() ? StringResources.Get("", 62768) : StringResources.Get("", 58410);
        }
        if (IsBitSet(flags, 2))
        {
            restriction.CanRunInVirtualEnvironment = reader.ReadBoolean();
        }
        return restriction;
    }

    /// <summary>
    /// Adds ProcessList under flag bit 3, and maps the Usage boolean to a different pair of
    /// resource strings than the first form does.
    /// </summary>
    private Restriction ReadUsageRestrictionV2(BitReader reader)
    {
        UsageRestriction restriction = new UsageRestriction();
        int flags = (int)reader.ReadBits(4);
        if (IsBitSet(flags, 0))
        {
            ReadRestrictionInfo(reader, restriction);
        }
        if (IsBitSet(flags, 1))
        {
            restriction.Usage = reader.ReadBoolean() ? StringResources.Get("", 59371) : StringResources.Get("", 57733);
        }
        if (IsBitSet(flags, 2))
        {
            restriction.CanRunInVirtualEnvironment = reader.ReadBoolean();
        }
        if (IsBitSet(flags, 3))
        {
            restriction.ProcessList = reader.ReadString();
        }
        return restriction;
    }

    /// <summary>
    /// The type name must be non-empty, and the factory must return an instance for it; otherwise
    /// the parse fails with the type name in the message. Only ILicenseSerializable restrictions
    /// read a payload: a 32-bit length, then that many byte-aligned bytes handed to Read through a
    /// BinaryReader. For other types nothing more is consumed after the name.
    /// </summary>
    private Restriction ReadCustomRestriction(BitReader reader)
    {
        string typeName = reader.ReadString();
        if (typeName.Length == 0)
        {
            throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);
        }
        Restriction restriction = _factory != null ? _factory.CreateRestriction(typeName) : null;
        if (restriction == null)
        {
            throw new TorsavexLicenseException(string.Format(StringResources.Get("", 62243), typeName));
        }
        ILicenseSerializable serializable = restriction as ILicenseSerializable;
        if (serializable != null)
        {
            int length = reader.ReadInt32();
            if (length > 0)
            {
                // The raw payload starts on a byte boundary, so any leftover bits of the current
                // byte are skipped first.
                reader.AlignToByte();
                using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(reader.ReadBytes(length))))
                {
                    serializable.Read(binaryReader);
                }
            }
        }
        return restriction;
    }

    /// <summary>
    /// Three flags select Id, a boolean and ExpireDate. The boolean is read and not kept, which
    /// still keeps the stream position in step with the fields that follow.
    /// </summary>
    private void ReadRestrictionInfo(BitReader reader, Restriction restriction)
    {
        int flags = (int)reader.ReadBits(3);
        if (IsBitSet(flags, 0))
        {
            restriction.Id = reader.ReadString();
        }
        if (IsBitSet(flags, 1))
        {
            reader.ReadBoolean();
        }
        if (IsBitSet(flags, 2))
        {
            restriction.ExpireDate = reader.ReadDateTime();
        }
    }

    /// <summary>
    /// Reuses the current provider when its AlgorithmName matches the record; otherwise it asks the
    /// factory. If neither yields one, NotSupportedException names the algorithm. The provider then
    /// reads its parameters and is kept on the instance.
    /// </summary>
    private void ReadSignatureProvider(StringLicense license, BitReader reader)
    {
        string algorithm = reader.ReadString();
        ISignatureProvider provider = SignatureProvider;
        if (provider != null && provider.AlgorithmName != algorithm)
        {
            provider = null;
        }
        if (provider == null)
        {
            provider = CreateSignatureProvider(algorithm);
        }
        if (provider == null)
        {
            throw new NotSupportedException(string.Format(StringResources.Get("", 59298), algorithm));
        }
        ReadSignatureParameters(provider, reader);
        _signatureProvider = provider;
    }

    /// <summary>
    /// Only ILicenseSerializable providers consume parameter bytes; for others the record ends
    /// after the algorithm name. An empty parameter array leaves the provider unchanged.
    /// </summary>
    private static void ReadSignatureParameters(ISignatureProvider provider, BitReader reader)
    {
        ILicenseSerializable serializable = provider as ILicenseSerializable;
        if (serializable == null)
        {
            return;
        }
        reader.AlignToByte();
        byte[] data = reader.ReadByteArray();
        if (data.Length != 0)
        {
            using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(data)))
            {
                serializable.Read(binaryReader);
            }
        }
    }

    private ISignatureProvider CreateSignatureProvider(string algorithm)
    {
        if (_factory == null)
        {
            return null;
        }
        return _factory.CreateSignatureProvider(algorithm);
    }

    /// <summary>
    /// Aligns to a byte and records the stream position before the signature array is read, so the
    /// caller knows where the signed bytes end.
    /// </summary>
    private int ReadSignature(StringLicense license, BitReader reader)
    {
        reader.AlignToByte();
        int position = (int)reader.BaseStream.Position;
        _signature = reader.ReadByteArray();
        return position;
    }

    /// <summary>
    /// Bit 0 is the least significant, so flags 5 (binary 101) report bits 0 and 2 as set.
    /// </summary>
    private static bool IsBitSet(int flags, int bit)
    {
        return (flags & 1 << bit) != 0;
    }
}
