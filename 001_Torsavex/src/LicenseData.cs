/*
 * Decodes a license text into license objects and keeps the bytes needed to check its signature.
 * Load normalizes the text, picks or reuses a text encoding, decodes it to bytes and unmasks them.
 * It then walks a bit stream of 4-bit record tags: header tags start a new license, and later tags
 * add assembly, licensee, product, field, feature, restriction or signature-provider details to
 * the current one. After the last record the stream is byte-aligned and the signature is read; the
 * bytes between the mask and the signature become SignedData. The encoding, signature provider,
 * signature and signed data live in fields and carry over from one Load call to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class LicenseData : ILicenseData {
    /// <summary>
    /// Optional factory for fields, features, custom restrictions and signature providers; when
    /// null, plain Field and Feature objects are built and no signature provider can be created.
    /// </summary>
    private Torsavex.Licensing.ILicenseFactory factory;
    /// <summary>
    /// Null until the first Normalize call detects one, after which the detected encoding is reused
    /// by every later Load on this instance.
    /// </summary>
    private Torsavex.Licensing.IEncoding encoding;
    private Torsavex.Licensing.ISignatureProvider signatureProvider;
    /// <summary>
    /// Replaced as a whole only when a Load succeeds, so a failed Load leaves the previous list in
    /// place.
    /// </summary>
    private List<Torsavex.Licensing.ILicense> licenses;
    /// <summary>
    /// Bytes that follow the mask and come before the signature, set by ReadLicenses.
    /// </summary>
    private byte[] signedData;
    private byte[] signature;
    /// <summary>
    /// Count of leading decoded bytes that form the mask; 0 turns unmasking off, but decoded data
    /// must still be at least one byte long.
    /// </summary>
    private int maskSize;
    public Torsavex.Licensing.ISignatureProvider SignatureProvider => signatureProvider;
    public byte[] Signature => signature;
    public byte[] SignedData => signedData;
    /// <summary>
    /// Returns the same array as Signature, not a copy.
    /// </summary>
    public byte[] SignatureBytes => signature;
    /// <summary>
    /// False both before any Load and when the decoded signature array is empty.
    /// </summary>
    public bool IsSigned => signature != null && signature.Length > 0;
    public int MaskSize {
        get {
            return maskSize;
        }
        set {
            maskSize = value;
        }
    }
    public IList<Torsavex.Licensing.ILicense> Licenses => licenses;
    /// <summary>
    /// The explicit interface member exposes the same list that Licenses returns.
    /// </summary>
    IEnumerable<Torsavex.Licensing.ILicense> ILicenseData.Licenses => Licenses;

    /// <summary>
    /// Passing a null encoding defers the choice to Normalize, which picks one from the first text
    /// loaded.
    /// </summary>
    public LicenseData(Torsavex.Licensing.ILicenseFactory factory) : this(factory, null) {
    }

    public LicenseData(Torsavex.Licensing.ILicenseFactory factory, Torsavex.Licensing.IEncoding encoding) {
        MaskSize = Torsavex.Licensing.StringLicense.DefaultMaskSize;
        licenses = new List<Torsavex.Licensing.ILicense>();
        this.factory = factory;
        this.encoding = encoding;
    }

    /// <summary>
    /// Exceptions that are not TorsavexLicenseException, such as the NotSupportedException from
    /// ReadSignatureProvider, are wrapped by LicenseErrors.BadLicenseData.CreateException before
    /// they are rethrown.
    /// </summary>
    public void Load(string text) {
        if (text == null) {
            throw new ArgumentNullException(StringTable.Get("ef", 58768));
        }
        // Parsing fills a fresh list so that a failure partway through cannot leave Licenses half
        // filled, although fields like signature and encoding may already have changed.
        var parsed = new List<Torsavex.Licensing.ILicense>();
        try {
            Parse(parsed, text);
            licenses = parsed;
        } catch (Exception ex) {
            if (ex is Torsavex.Licensing.TorsavexLicenseException) {
                throw;
            }
            throw LicenseErrors.BadLicenseData.CreateException(ex);
        }
    }

    private void Parse(List<Torsavex.Licensing.ILicense> target, string text) {
        var normalized = Normalize(text);
        ReadLicenses(target, normalized);
    }

    /// <summary>
    /// Example: "ABCD-EFGH\r\n" becomes "ABCDEFGH" once the dash and the control characters are
    /// removed; that stripped form is returned unless the chosen encoding accepts '-' itself.
    /// </summary>
    private string Normalize(string text) {
        int index = default;
        char current = default;
        var builder = new StringBuilder();
        for (index = 0; index < text.Length; index++) {
            current = text[index];
            if (current == '-') {
                continue;
            }
            if (char.IsControl(current)) {
                continue;
            }
            builder.Append(current);
        }
        string stripped = builder.ToString();
        if (encoding == null) {
            // Base32 is tried first, on the stripped text; Ascii85 is checked against the
            // unstripped input; any other text fails with BadLicenseFormat.
            if (Torsavex.Licensing.Base32Encoding.CanDecode(stripped)) {
                encoding = new Torsavex.Licensing.Base32Encoding();
            } else if (Torsavex.Licensing.Ascii85Encoding.CanDecode(text)) {
                encoding = new Torsavex.Licensing.Ascii85Encoding();
            } else {
                throw new Torsavex.Licensing.TorsavexLicenseException(Torsavex.Licensing.LicenseStatus.BadLicenseFormat);
            }
        }
        // If '-' is a real character of the encoding, removing dashes would corrupt the data, so
        // the original text, control characters included, is decoded instead.
        if (encoding.IsValidChar('-')) {
            return text;
        }
        return stripped;
    }

    /// <summary>
    /// The text here is the normalized form, and each StringLicense created below keeps it.
    /// </summary>
    private void ReadLicenses(IList<Torsavex.Licensing.ILicense> target, string text) {
        byte[] data = encoding.Decode(text);
        // Data must be longer than the mask; with MaskSize 4, a decoded array of 4 bytes or fewer
        // is rejected before any record is read.
        if (data.Length <= MaskSize) {
            throw new Torsavex.Licensing.TorsavexLicenseException(Torsavex.Licensing.LicenseStatus.BadLicenseFormat);
        }
        if (MaskSize > 0) {
            // The first MaskSize bytes serve as the mask, and ByteMask.Apply rewrites the bytes
            // after them in place, so the reader below sees unmasked records.
            var mask = new byte[MaskSize];
            Array.Copy(data, mask, MaskSize);
            ByteMask.Apply(data, mask, MaskSize, data.Length - MaskSize);
        }
        using (var reader = new BitReader(new MemoryStream(data))) {
            // Skips the mask bytes so that bit reading starts at the first record tag.
            reader.ReadBytes(MaskSize);
            int recordType = (int)reader.ReadBits(4);
            // Placeholder that receives detail records appearing before any header; it is never
            // added to target.
            var license = new Torsavex.Licensing.StringLicense(text);
            // Tracks whether the license just started by a header still has to be added to target;
            // it is added right after its header, and later records then change the same object.
            bool pending = true;
            bool stop = false;
            // Tag 0 ends the record list; the 4-bit tag allows 0 to 15, and 15 or any other
            // unlisted value throws BadLicenseFormat.
            while (recordType != 0) {
                switch (recordType) {
                    case 1:
                        license = new Torsavex.Licensing.StringLicense(text);
                        ReadHeader(license, reader);
                        pending = true;
                        break;
                    case 14:
                        license = new Torsavex.Licensing.StringLicense(text);
                        ReadHeaderV2(license, reader);
                        pending = true;
                        break;
                    case 9:
                        license = new Torsavex.Licensing.StringLicense(text);
                        ReadTrialHeader(license, reader);
                        pending = true;
                        // A trial header ends the record loop at once, so no further tags are read
                        // before the signature.
                        stop = true;
                        break;
                    case 2:
                        ReadAssembly(license, reader);
                        break;
                    case 12:
                        ReadAssemblyV2(license, reader);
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
                    case 10:
                        ReadLicenseeV2(license, reader);
                        break;
                    case 11:
                        ReadRestrictionV2(license, reader);
                        break;
                    case 13:
                        ReadSignatureProvider(license, reader);
                        break;
                    default:
                        throw new Torsavex.Licensing.TorsavexLicenseException(Torsavex.Licensing.LicenseStatus.BadLicenseFormat);
                }
                if (pending) {
                    target.Add(license);
                    pending = false;
                }
                if (stop) {
                    break;
                }
                recordType = (int)reader.ReadBits(4);
            }
            // ReadSignature returns the stream position of the signature, which counts the mask
            // bytes; with MaskSize 4 and a signature at position 50, length is 46 and data[4..50)
            // is copied.
            int length = ReadSignature(license, reader) - MaskSize;
            signedData = new byte[length];
            Array.Copy(data, MaskSize, signedData, 0, length);
        }
    }

    /// <summary>
    /// The four flag bits are tested in order and each set bit is followed by its value; flags
    /// 0b1001 means an Id string and then a Type string, with no dates.
    /// </summary>
    private void ReadHeader(Torsavex.Licensing.StringLicense license, BitReader reader) {
        int flags = (int)reader.ReadBits(4);
        if (HasFlag(flags, 0)) {
            license.Id = reader.ReadString();
        }
        if (HasFlag(flags, 1)) {
            license.IssueDate = new DateTime?(reader.ReadDateTime());
        }
        if (HasFlag(flags, 2)) {
            license.ExpireDate = new DateTime?(reader.ReadDateTime());
        }
        if (HasFlag(flags, 3)) {
            license.Type = reader.ReadString();
        }
    }

    private void ReadHeaderV2(Torsavex.Licensing.StringLicense license, BitReader reader) {
        // Eight flag bits are read although only bits 0 to 5 are used, so the unused bits still
        // have to be present in the stream.
        int flags = (int)reader.ReadBits(8);
        if (HasFlag(flags, 0)) {
            license.Id = reader.ReadString();
        }
        if (HasFlag(flags, 1)) {
            license.IssueDate = new DateTime?(reader.ReadDateTime());
        }
        if (HasFlag(flags, 2)) {
            license.ExpireDate = new DateTime?(reader.ReadDateTime());
        }
        if (HasFlag(flags, 3)) {
            license.Type = reader.ReadString();
        }
        if (HasFlag(flags, 4)) {
            license.SupportExpireDate = new DateTime?(reader.ReadDateTime());
        }
        if (HasFlag(flags, 5)) {
            license.Sites = new int?(reader.ReadInt32());
        }
    }

    /// <summary>
    /// The compact form stores the Id as a number, turned into a string here, and the expiry as a
    /// short date.
    /// </summary>
    private void ReadTrialHeader(Torsavex.Licensing.StringLicense license, BitReader reader) {
        int flags = (int)reader.ReadBits(4);
        if (HasFlag(flags, 0)) {
            license.Id = reader.ReadCompactInt().ToString();
        }
        if (HasFlag(flags, 1)) {
            license.ExpireDate = new DateTime?(reader.ReadShortDate());
        }
        var trial = new Torsavex.Licensing.TrialRestriction();
        var hasExpireDays = HasFlag(flags, 2);
        // The trial restriction is added to the license only when bit 2 supplies ExpireDays;
        // otherwise it is dropped.
        if (hasExpireDays) {
            trial.ExpireDays = new int?((int)reader.ReadCompactInt());
        }
        if (hasExpireDays) {
            license.Restrictions.Add(trial);
        }
        if (HasFlag(flags, 3)) {
            license.Type = reader.ReadString();
        }
    }

    /// <summary>
    /// Four strings are always present, in the order name, version, culture, public key token; the
    /// object initializer runs after the constructor, so Culture and PublicKeyToken are read in
    /// that stream order.
    /// </summary>
    private void ReadAssembly(Torsavex.Licensing.StringLicense license, BitReader reader) {
        string name = reader.ReadString();
        string version = reader.ReadString();
        string assembly = new AssemblyNameBuilder(name, version) {
            Culture = reader.ReadString(),
            PublicKeyToken = reader.ReadString()
        }.ToString();
        // An assembly name built to an empty string is skipped rather than added.
        if (!string.IsNullOrEmpty(assembly)) {
            license.Assemblies.Add(assembly);
        }
    }

    private void ReadAssemblyV2(Torsavex.Licensing.StringLicense license, BitReader reader) {
        // Only the name is mandatory; the three flag bits mark, in order, whether version, culture
        // and public key token follow it.
        int flags = (int)reader.ReadBits(3);
        AssemblyNameBuilder builder = new AssemblyNameBuilder(reader.ReadString());
        if (HasFlag(flags, 0)) {
            builder.Version = reader.ReadString();
        }
        if (HasFlag(flags, 1)) {
            builder.Culture = reader.ReadString();
        }
        if (HasFlag(flags, 2)) {
            builder.PublicKeyToken = reader.ReadString();
        }
        string assembly = builder.ToString();
        if (!string.IsNullOrEmpty(assembly)) {
            license.Assemblies.Add(assembly);
        }
    }

    private void ReadLicensee(Torsavex.Licensing.StringLicense license, BitReader reader) {
        int flags = (int)reader.ReadBits(4);
        var licensee = new Torsavex.Licensing.Licensee();
        if (HasFlag(flags, 0)) {
            licensee.Id = reader.ReadString();
        }
        if (HasFlag(flags, 1)) {
            licensee.Name = reader.ReadString();
        }
        if (HasFlag(flags, 2)) {
            licensee.ContactInfo = reader.ReadString();
        }
        if (HasFlag(flags, 3)) {
            licensee.Company = reader.ReadString();
        }
        license.Licensee = licensee;
    }

    private void ReadLicenseeV2(Torsavex.Licensing.StringLicense license, BitReader reader) {
        // Same layout as ReadLicensee plus two more flag bits for Url and a raw Data byte array.
        int flags = (int)reader.ReadBits(6);
        var licensee = new Torsavex.Licensing.Licensee();
        if (HasFlag(flags, 0)) {
            licensee.Id = reader.ReadString();
        }
        if (HasFlag(flags, 1)) {
            licensee.Name = reader.ReadString();
        }
        if (HasFlag(flags, 2)) {
            licensee.ContactInfo = reader.ReadString();
        }
        if (HasFlag(flags, 3)) {
            licensee.Company = reader.ReadString();
        }
        if (HasFlag(flags, 4)) {
            licensee.Url = reader.ReadString();
        }
        if (HasFlag(flags, 5)) {
            licensee.Data = reader.ReadByteArray();
        }
        license.Licensee = licensee;
    }

    private void ReadProduct(Torsavex.Licensing.StringLicense license, BitReader reader) {
        int flags = (int)reader.ReadBits(6);
        var product = new Torsavex.Licensing.Product();
        if (HasFlag(flags, 0)) {
            product.Id = reader.ReadString();
        }
        if (HasFlag(flags, 1)) {
            product.Name = reader.ReadString();
        }
        if (HasFlag(flags, 2)) {
            product.Version = reader.ReadString();
        }
        if (HasFlag(flags, 3)) {
            product.Copyright = reader.ReadString();
        }
        if (HasFlag(flags, 4)) {
            product.Url = reader.ReadString();
        }
        if (HasFlag(flags, 5)) {
            product.Description = reader.ReadString();
        }
        license.Product = product;
    }

    private void ReadComponent(Torsavex.Licensing.StringLicense license, BitReader reader) {
        string component = reader.ReadString();
        // An empty component name is consumed but not added.
        if (!string.IsNullOrEmpty(component)) {
            license.Components.Add(component);
        }
    }

    private void ReadField(Torsavex.Licensing.StringLicense license, BitReader reader) {
        // Bit 0 marks an Id and bit 1 a name; without them the field keeps a null Id and an empty
        // name, and the value bytes are always present.
        int flags = (int)reader.ReadBits(2);
        string id = null;
        if (HasFlag(flags, 0)) {
            id = reader.ReadString();
        }
        string name = string.Empty;
        if (HasFlag(flags, 1)) {
            name = reader.ReadString();
        }
        byte[] bytes = reader.ReadByteArray();
        // The value is stored as a byte array and decoded as UTF-8 text.
        string value = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        Torsavex.Licensing.Field field = null;
        if (factory != null) {
            field = factory.CreateField(name);
        } else {
            field = new Torsavex.Licensing.Field(name);
        }
        field.Value = value;
        field.Id = id;
        license.Fields.Add(field);
    }

    private void ReadFeature(Torsavex.Licensing.StringLicense license, BitReader reader) {
        // Unlike the other records, the feature name comes before the flagged values and is always
        // present.
        int flags = (int)reader.ReadBits(5);
        string name = reader.ReadString();
        Torsavex.Licensing.Feature feature = null;
        if (factory != null) {
            feature = factory.CreateFeature(name);
        } else {
            feature = new Torsavex.Licensing.Feature(name);
        }
        if (HasFlag(flags, 0)) {
            feature.Id = reader.ReadString();
        }
        if (HasFlag(flags, 1)) {
            feature.ExpireDate = new DateTime?(reader.ReadDateTime());
        }
        if (HasFlag(flags, 2)) {
            feature.Description = reader.ReadString();
        }
        if (HasFlag(flags, 3)) {
            feature.Key = reader.ReadByteArray();
        }
        if (HasFlag(flags, 4)) {
            feature.Data = reader.ReadByteArray();
        }
        license.Features.Add(feature);
    }

    private void ReadRestriction(Torsavex.Licensing.StringLicense license, BitReader reader) {
        Torsavex.Licensing.Restriction restriction = null;
        // The 3-bit kind covers 0 to 7; kind 0 consumes nothing more and adds no restriction.
        var kind = (int)reader.ReadBits(3);
        switch (kind) {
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
        if (restriction != null) {
            license.Restrictions.Add(restriction);
        }
    }

    /// <summary>
    /// Reads exactly the same layout as ReadRestriction; tag 11 and tag 8 differ only by their tag.
    /// </summary>
    private void ReadRestrictionV2(Torsavex.Licensing.StringLicense license, BitReader reader) {
        Torsavex.Licensing.Restriction restriction = null;
        var kind = (int)reader.ReadBits(3);
        switch (kind) {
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
        if (restriction != null) {
            license.Restrictions.Add(restriction);
        }
    }

    private Torsavex.Licensing.Restriction ReadBetaRestriction(BitReader reader) {
        var beta = new Torsavex.Licensing.BetaRestriction();
        // Bit 0 marks the shared base values from ReadRestrictionBase, which must be read before
        // the type-specific values.
        int flags = (int)reader.ReadBits(3);
        if (HasFlag(flags, 0)) {
            ReadRestrictionBase(reader, beta);
        }
        if (HasFlag(flags, 1)) {
            beta.BuildType = reader.ReadString();
        }
        if (HasFlag(flags, 2)) {
            beta.RecentChanges = reader.ReadString();
        }
        return beta;
    }

    private Torsavex.Licensing.Restriction ReadDomainRestriction(BitReader reader) {
        var domain = new Torsavex.Licensing.DomainRestriction();
        int flags = (int)reader.ReadBits(3);
        if (HasFlag(flags, 0)) {
            ReadRestrictionBase(reader, domain);
        }
        if (HasFlag(flags, 1)) {
            domain.Domain = reader.ReadString();
        }
        if (HasFlag(flags, 2)) {
            domain.Role = reader.ReadString();
        }
        return domain;
    }

    private Torsavex.Licensing.Restriction ReadHardwareRestriction(BitReader reader) {
        var hardware = new Torsavex.Licensing.HardwareRestriction();
        int flags = (int)reader.ReadBits(3);
        if (HasFlag(flags, 0)) {
            ReadRestrictionBase(reader, hardware);
        }
        if (HasFlag(flags, 1)) {
            hardware.HardwareKey = reader.ReadString();
        }
        if (HasFlag(flags, 2)) {
            hardware.Data = reader.ReadByteArray();
        }
        return hardware;
    }

    private Torsavex.Licensing.Restriction ReadTrialRestriction(BitReader reader) {
        var trial = new Torsavex.Licensing.TrialRestriction();
        // Six flag bits; counts are compact integers and RunTime is a 64-bit tick count, so
        // 600000000 ticks gives one minute.
        int flags = (int)reader.ReadBits(6);
        if (HasFlag(flags, 0)) {
            ReadRestrictionBase(reader, trial);
        }
        if (HasFlag(flags, 1)) {
            trial.ExpireDays = new int?((int)reader.ReadCompactInt());
        }
        if (HasFlag(flags, 2)) {
            trial.RunCount = new int?((int)reader.ReadCompactInt());
        }
        if (HasFlag(flags, 3)) {
            trial.RunInstances = new int?((int)reader.ReadCompactInt());
        }
        if (HasFlag(flags, 4)) {
            trial.RunTime = new TimeSpan?(TimeSpan.FromTicks(reader.ReadInt64()));
        }
        if (HasFlag(flags, 5)) {
            trial.Terms = reader.ReadString();
        }
        return trial;
    }

    private Torsavex.Licensing.Restriction ReadUsageRestriction(BitReader reader) {
        var usage = new Torsavex.Licensing.UsageRestriction();
        int flags = (int)reader.ReadBits(3);
        if (HasFlag(flags, 0)) {
            ReadRestrictionBase(reader, usage);
        }
        if (HasFlag(flags, 1)) {
            // The boolean picks one of two strings from StringTable.
            usage.Usage = reader.ReadBoolean() ? StringTable.Get("", 62978) : StringTable.Get("", 60783);
        }
        if (HasFlag(flags, 2)) {
            usage.CanRunInVirtualEnvironment = new bool?(reader.ReadBoolean());
        }
        return usage;
    }

    private Torsavex.Licensing.Restriction ReadUsageRestrictionV2(BitReader reader) {
        var usage = new Torsavex.Licensing.UsageRestriction();
        // Version 2 adds a fourth flag bit for a ProcessList string after the fields of
        // ReadUsageRestriction.
        int flags = (int)reader.ReadBits(4);
        if (HasFlag(flags, 0)) {
            ReadRestrictionBase(reader, usage);
        }
        if (HasFlag(flags, 1)) {
            usage.Usage = reader.ReadBoolean() ? StringTable.Get("", 63429) : StringTable.Get("", 61218);
        }
        if (HasFlag(flags, 2)) {
            usage.CanRunInVirtualEnvironment = new bool?(reader.ReadBoolean());
        }
        if (HasFlag(flags, 3)) {
            usage.ProcessList = reader.ReadString();
        }
        return usage;
    }

    private Torsavex.Licensing.Restriction ReadCustomRestriction(BitReader reader) {
        string name = reader.ReadString();
        // A custom restriction needs a name to look up in the factory, so an empty name throws
        // BadRestrictionFormat.
        if (name.Length == 0) {
            throw new Torsavex.Licensing.TorsavexLicenseException(Torsavex.Licensing.LicenseStatus.BadRestrictionFormat);
        }
        Torsavex.Licensing.Restriction restriction = factory.CreateRestriction(name);
        if (restriction == null) {
            throw new Torsavex.Licensing.TorsavexLicenseException(string.Format(StringTable.Get("ef", 57589), name));
        }
        // Only restrictions that implement ILicenseSerializable read a payload; others consume
        // nothing after the name.
        if (restriction is Torsavex.Licensing.ILicenseSerializable) {
            var serializable = (Torsavex.Licensing.ILicenseSerializable)restriction;
            // The Int32 length is read before alignment, and then exactly that many bytes are
            // handed to the restriction through a BinaryReader; a length of 0 or less skips the
            // payload.
            int length = reader.ReadInt32();
            if (length > 0) {
                reader.Align();
                using (var binaryReader = new BinaryReader(new MemoryStream(reader.ReadBytes(length)))) {
                    serializable.Read(binaryReader);
                }
            }
        }
        return restriction;
    }

    private void ReadRestrictionBase(BitReader reader, Torsavex.Licensing.Restriction restriction) {
        // Three flag bits mark Id, a boolean and ExpireDate; the boolean is read only to move past
        // it and is not stored.
        var flags = (int)reader.ReadBits(3);
        if (HasFlag(flags, 0)) {
            restriction.Id = reader.ReadString();
        }
        if (HasFlag(flags, 1)) {
            reader.ReadBoolean();
        }
        if (HasFlag(flags, 2)) {
            restriction.ExpireDate = new DateTime?(reader.ReadDateTime());
        }
    }

    private void ReadSignatureProvider(Torsavex.Licensing.StringLicense license, BitReader reader) {
        string algorithm = reader.ReadString();
        // An existing provider is reused only when its AlgorithmName matches the name in the
        // stream; otherwise a new one is requested from the factory.
        var provider = SignatureProvider;
        if (provider != null) {
            if (provider.AlgorithmName != algorithm) {
                provider = null;
            }
        }
        if (provider == null) {
            provider = CreateSignatureProvider(algorithm);
        }
        if (provider == null) {
            // This exception is not a TorsavexLicenseException, so Load wraps it as bad license
            // data.
            throw new NotSupportedException(string.Format(StringTable.Get("ef", 61160), algorithm));
        }
        ReadSignatureProviderData(provider, reader);
        // The provider is stored only after its data has been read, so a failure in
        // ReadSignatureProviderData keeps the previous provider.
        signatureProvider = provider;
    }

    private static void ReadSignatureProviderData(Torsavex.Licensing.ISignatureProvider provider, BitReader reader) {
        var serializable = provider as Torsavex.Licensing.ILicenseSerializable;
        if (serializable != null) {
            // Provider data starts on a byte boundary; an empty array is consumed without calling
            // Read, and providers that are not serializable consume nothing.
            reader.Align();
            byte[] bytes = reader.ReadByteArray();
            if (bytes.Length > 0) {
                using (var binaryReader = new BinaryReader(new MemoryStream(bytes))) {
                    serializable.Read(binaryReader);
                }
            }
        }
    }

    private Torsavex.Licensing.ISignatureProvider CreateSignatureProvider(string algorithm) {
        if (factory == null) {
            // Without a factory no provider can be built, and ReadSignatureProvider then throws
            // NotSupportedException.
            return null;
        }
        return factory.CreateSignatureProvider(algorithm);
    }

    private int ReadSignature(Torsavex.Licensing.StringLicense license, BitReader reader) {
        // The signature starts on a byte boundary, so the position taken after alignment also
        // marks where the signed bytes end.
        reader.Align();
        int position = (int)reader.BaseStream.Position;
        signature = reader.ReadByteArray();
        return position;
    }

    /// <summary>
    /// Bit 0 is the least significant bit; flags 5 (binary 101) has bits 0 and 2 set and bit 1
    /// clear.
    /// </summary>
    private static bool HasFlag(int flags, int bit) {
        return (flags & 1 << bit) != 0;
    }
}
