/*
 * Decodes a text license key into one or more license objects, plus the signed byte range and the
 * signature bytes that follow it. Read strips separators and control characters and picks an
 * encoding, either the one supplied or Base32 or Ascii85 found by probing. ReadLicenseText then
 * decodes the text, unmasks the payload and walks a stream of 4-bit record tags. Start tags open a
 * new license and the other tags fill in the current one. The chosen encoding, the signature
 * provider, the protected bytes and the signature bytes are kept in fields after a read, so later
 * calls reuse the encoding found on the first call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
/// <summary>
/// Reads licenses from an encoded license string.
/// </summary>
internal sealed class StringLicenseReader : ILicenseReader
{
	#region Instance Fields (7) 

	/// <summary>
	/// Null until a license is read without one being supplied; the first detected encoding then
	/// stays fixed for this instance.
	/// </summary>
	private IEncoding _encoding;
	/// <summary>
	/// Optional; when null, fields and features fall back to plain constructors, and custom
	/// restrictions or unknown signature algorithms cannot be resolved.
	/// </summary>
	private ILicenseFactory _factory;
	/// <summary>
	/// Replaced only when a whole read succeeds, so a failed read leaves the previous licenses in
	/// place.
	/// </summary>
	private List<ILicense> _licenses;
	/// <summary>
	/// Bytes of the decoded payload from just after the mask up to the start of the signature
	/// block.
	/// </summary>
	private byte[] _protectData;
	private ISignatureProvider _signatureProvider;
	private byte[] _signatureData;
	/// <summary>
	/// Number of leading payload bytes used as the mask; zero disables unmasking.
	/// </summary>
	private int _maskSize;

	#endregion Instance Fields 

	#region Public Properties (7) 

	public ISignatureProvider SignatureProvider
	{
		get { return _signatureProvider; }
	}
    
    public byte[] Signature
    {
        get { return _signatureData; }
    }

    public byte[] ProtectData
    {
        get { return _protectData; }
    }

    public byte[] SignatureData
    {
        get { return _signatureData; }
    }

    /// <summary>
    /// False both before any read and when the signature block was present but empty.
    /// </summary>
    public bool IsSigned
    {
        get { return _signatureData != null && _signatureData.Length != 0; }
    }

    /// <summary>
    /// Must be set before Read to take effect, and must match the mask length used when the key was
    /// produced.
    /// </summary>
    public int MaskSize
    {
        get { return _maskSize; }
        set { _maskSize = value; }
    }

    /// <summary>
    /// Returns the current list itself; a later successful Read swaps in a new list rather than
    /// clearing this one.
    /// </summary>
    public IList<ILicense> Licenses
    {
        get { return _licenses; }
    }

	#endregion Public Properties 

	#region Explicit Interface Implementations (1) 

    IEnumerable<ILicense> ILicenseReader.Licenses
    {
        get { return Licenses; }
    }

	#endregion Explicit Interface Implementations 

	#region Constructors (2) 

	/// <summary>
	/// Passes a null encoding, so the encoding is detected from the text on the first read.
	/// </summary>
	public StringLicenseReader
		(ILicenseFactory factory)
		: this(factory, null)
	{
	}

	public StringLicenseReader
		(ILicenseFactory factory, IEncoding baseEncoding)
	{
        MaskSize = StringLicense.DefaultMaskSize;
		_encoding = baseEncoding;
		_factory = factory;
        _licenses = new List<ILicense>();
	}

	#endregion Constructors 

	#region Public Methods (1) 

	/// <summary>
	/// Parses into a fresh list and publishes it only after ReadLicense returns. Any exception that
	/// is not already a TorsavexLicenseException is wrapped by LicenseExceptionFactory, so callers
	/// see one exception family.
	/// </summary>
	public void Read(string reader)
	{
        if (reader == null)
        {
            throw new ArgumentNullException("reader");
        }
        List<ILicense> licenses = new List<ILicense>();
        try
        {
            ReadLicense(licenses, reader);
            _licenses = licenses;
        }
        catch (Exception ex)
        {
            if (ex is TorsavexLicenseException)
            {
                throw;
            }
            else
            {
                throw LicenseExceptionFactory.Default.Create(ex);
            }
        }
	}

	#endregion Public Methods 

	#region Private Methods (29) 

    /// <summary>
    /// The cleanup step must run first because it also picks the encoding that ReadLicenseText
    /// depends on.
    /// </summary>
    private void ReadLicense(List<ILicense> licenses, string licenseText)
    {
        string protectText = ReadLicenseLine(licenseText);
        ReadLicenseText(licenses, protectText);
    }

    /// <summary>
    /// Removes every control character and hyphen, so "AB-CD\r\n" becomes "ABCD". If no encoding is
    /// set yet, it probes the text and fails with BadLicenseFormat when neither Base32 nor Ascii85
    /// accepts it.
    /// </summary>
    private string ReadLicenseLine(string licenseText)
    {
        StringBuilder buffer = new StringBuilder();
        for (int i = 0; i < licenseText.Length; i++)
        {
            char ch = licenseText[i];
            if (char.IsControl(ch))
            {
                continue;
            }
            if (ch == '-')
            {
                continue;
            }
            buffer.Append(ch);
        }
        string text = buffer.ToString();

        if (_encoding == null)
        {
            if (Base32Encoding.CanDecode(text))
            {
                _encoding = new Base32Encoding();
            }
            else if (Ascii85Encoding.CanDecode(licenseText))
            {
                _encoding = new Ascii85Encoding();
            }
            else
            {
                throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
            }
        }

        // When the encoding treats '-' as data, stripping it would corrupt the key, so the
        // untouched input is returned, control characters included.
        if (_encoding.IsValidChar('-'))
        {
            return licenseText;
        }

        return text;
    }

    /// <summary>
    /// Decodes the text and unmasks everything after the first _maskSize bytes, using those bytes
    /// as the mask. It then reads records until a zero tag or a stop tag. Finally it records the
    /// signed range and the signature bytes.
    /// </summary>
    private void ReadLicenseText(IList<ILicense> licenses, string licenseText)
    {
        byte[] licenseData = _encoding.Decode(licenseText);
        // The payload must be strictly longer than the mask; with the mask size at zero, any
        // non-empty payload passes.
        if (licenseData.Length > _maskSize)
        {
            if (_maskSize > 0)
            {
                byte[] mask = new byte[_maskSize];
                Array.Copy(licenseData, mask, _maskSize);
                // The mask bytes themselves stay as they are, and only the remaining Length -
                // _maskSize bytes are passed to Utils.Mask.
                Utils.Mask(licenseData, mask, _maskSize, licenseData.Length - _maskSize);
            }
        }
        else
        {
            throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
        }

        using (BitLicenseReader licenseReader = new BitLicenseReader(new MemoryStream(licenseData)))
        {
            // The stream covers the whole payload, so the mask bytes are skipped here to reach the
            // first tag.
            licenseReader.ReadBytes(_maskSize);
            bool valid = true;
            int state = (int)licenseReader.ReadBits(4);
            // A placeholder that is never added to the result; records that arrive before any
            // start tag change only this object and are lost.
            StringLicense newLicense = new StringLicense(licenseText);
            bool stop = false;
            // Tags 1, 9 and 14 start a new license and add it at once. Every other tag adds data
            // to the most recently started license, so for tags 1, 2, 3, 0 one license gets an
            // assembly and a licensee.
            while (state != 0)
            {
                switch (state)
                {
                    case 1:
                        newLicense = new StringLicense(licenseText);
                        ReadB0010(newLicense, licenseReader);
                        valid = true;
                        break;
                    case 2:
                        ReadB1000(newLicense, licenseReader);
                        break;
                    case 3:
                        ReadB1100(newLicense, licenseReader);
                        break;
                    case 4:
                        ReadS1010(newLicense, licenseReader);
                        break;
                    case 5:
                        ReadS1100(newLicense, licenseReader);
                        break;
                    case 6:
                        ReadS1110(newLicense, licenseReader);
                        break;
                    case 7:
                        ReadS1001(newLicense, licenseReader);
                        break;
                    case 8:
                        ReadS0010(newLicense, licenseReader);
                        break;
                    case 9:
                        newLicense = new StringLicense(licenseText);
                        ReadB0110(newLicense, licenseReader);
                        valid = true;
                        // Tag 9 ends the loop right after its license is added, so no zero tag is
                        // read after it.
                        stop = true;
                        break;
                    case 10:
                        ReadB1110(newLicense, licenseReader);
                        break;
                    case 11:
                        ReadS0011(newLicense, licenseReader);
                        break;
                    case 12:
                        ReadB1010(newLicense, licenseReader);
                        break;
                    case 13:
                        ReadS1111(newLicense, licenseReader);
                        break;
                    case 14:
                        newLicense = new StringLicense(licenseText);
                        ReadB0100(newLicense, licenseReader);
                        valid = true;
                        break;
                    // A zero tag ends the loop, so any value not in the table stops the read with
                    // BadLicenseFormat.
                    default:
                        throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
                }
                if (valid)
                {
                    licenses.Add(newLicense);
                    valid = false;
                }
                if (stop)
                {
                    break;
                }
                state = (int)licenseReader.ReadBits(4);
            }
            // The signature block starts at a byte offset measured from the start of the payload,
            // so the mask length is taken off. With a 4-byte mask and the block at offset 40,
            // bytes 4 to 39 (36 bytes) are copied.
            state = ReadSignature(newLicense, licenseReader) - _maskSize;
            _protectData = new byte[state];
            Array.Copy(licenseData, _maskSize, _protectData, 0, state);
        }
    }

    /// <summary>
    /// A 4-bit presence mask controls Id, IssueDate, ExpireDate and Type, which are read in that
    /// fixed order; the order must match the writer exactly because fields are not tagged.
    /// </summary>
    private void ReadB0010(StringLicense license, BitLicenseReader reader)
	{
        int controllers = (int)reader.ReadBits(4);
        if (HasBit(controllers, 0))
        {
            license.Id = reader.ReadString();
        }
        if (HasBit(controllers, 1))
        {
            license.IssueDate = reader.ReadDateTime();
        }
        if (HasBit(controllers, 2))
        {
            license.ExpireDate = reader.ReadDateTime();
        }
        if (HasBit(controllers, 3))
        {
            license.Type = reader.ReadString();
        }
	}

	/// <summary>
	/// Same as ReadB0010 but with an 8-bit mask that adds SupportExpireDate and Sites; bits 6 and 7
	/// are consumed but read nothing.
	/// </summary>
	private void ReadB0100(StringLicense license, BitLicenseReader reader)
	{
        int controllers = (int)reader.ReadBits(8);
        if (HasBit(controllers, 0))
        {
            license.Id = reader.ReadString();
        }
        if (HasBit(controllers, 1))
        {
            license.IssueDate = reader.ReadDateTime();
        }
        if (HasBit(controllers, 2))
        {
            license.ExpireDate = reader.ReadDateTime();
        }
        if (HasBit(controllers, 3))
        {
            license.Type = reader.ReadString();
        }
        if (HasBit(controllers, 4))
        {
            license.SupportExpireDate = reader.ReadDateTime();
        }
        if (HasBit(controllers, 5))
        {
            license.Sites = reader.ReadS32();
        }
	}

    /// <summary>
    /// The Id is stored as a compact integer and turned into a string, and the expiry is read as a
    /// local date. Bit 2 adds a trial restriction whose only setting is ExpireDays.
    /// </summary>
    private void ReadB0110(StringLicense license, BitLicenseReader reader)
    {
        int controllers = (int)reader.ReadBits(4);
        if (HasBit(controllers, 0))
        {
            license.Id = reader.ReadCompactS64().ToString();
        }
        if (HasBit(controllers, 1))
        {
            license.ExpireDate = reader.ReadLocalDateTime();
        }
        TrialRestriction restriction = new TrialRestriction();
        bool trial = HasBit(controllers, 2);
        if (trial)
        {
            restriction.ExpireDays = (int)reader.ReadCompactS64();
        }
        if (trial)
        {
            license.Restrictions.Add(restriction);
        }
        if (HasBit(controllers, 3))
        {
            license.Type = reader.ReadString();
        }
    }

	/// <summary>
	/// All four strings are always read, and the object initializer reads Culture before
	/// PublicKeyToken. An assembly is added only when its text form is non-empty.
	/// </summary>
	private void ReadB1000(StringLicense license, BitLicenseReader reader)
	{
        string name = reader.ReadString();
        string version = reader.ReadString();
        string signature = new AssemblySignature(name, version)
        {
            Culture = reader.ReadString(),
            PublicKeyToken = reader.ReadString(),
        }.ToString();
        if (!string.IsNullOrEmpty(signature))
        {
            license.Assemblies.Add(signature);
        }
	}

	/// <summary>
	/// The assembly name is always read first; version, culture and token follow only when their
	/// bits in the 3-bit mask are set.
	/// </summary>
	private void ReadB1010(StringLicense license, BitLicenseReader reader)
	{
        int controllers = (int)reader.ReadBits(3);
        AssemblySignature assembly = new AssemblySignature(reader.ReadString());
        if (HasBit(controllers, 0))
        {
            assembly.Version = reader.ReadString();
        }
        if (HasBit(controllers, 1))
        {
            assembly.Culture = reader.ReadString();
        }
        if (HasBit(controllers, 2))
        {
            assembly.PublicKeyToken = reader.ReadString();
        }
        string signature = assembly.ToString();
        if (!string.IsNullOrEmpty(signature))
        {
            license.Assemblies.Add(signature);
        }
	}

	/// <summary>
	/// Replaces any licensee set earlier on this license; fields whose bits are clear stay at their
	/// defaults.
	/// </summary>
	private void ReadB1100(StringLicense license, BitLicenseReader reader)
	{
        int controllers = (int)reader.ReadBits(4);
        Licensee licensee = new Licensee();
        if (HasBit(controllers, 0))
        {
            licensee.Id = reader.ReadString();
        }
        if (HasBit(controllers, 1))
        {
            licensee.Name = reader.ReadString();
        }
        if (HasBit(controllers, 2))
        {
            licensee.ContactInfo = reader.ReadString();
        }
        if (HasBit(controllers, 3))
        {
            licensee.Company = reader.ReadString();
        }
        license.Licensee = licensee;
	}

	/// <summary>
	/// Extends the ReadB1100 layout with a 6-bit mask that adds Url and a binary Data block.
	/// </summary>
	private void ReadB1110(StringLicense license, BitLicenseReader reader)
	{
        int controllers = (int)reader.ReadBits(6);
        Licensee licensee = new Licensee();
        if (HasBit(controllers, 0))
        {
            licensee.Id = reader.ReadString();
        }
        if (HasBit(controllers, 1))
        {
            licensee.Name = reader.ReadString();
        }
        if (HasBit(controllers, 2))
        {
            licensee.ContactInfo = reader.ReadString();
        }
        if (HasBit(controllers, 3))
        {
            licensee.Company = reader.ReadString();
        }
        if (HasBit(controllers, 4))
        {
            licensee.Url = reader.ReadString();
        }
        if (HasBit(controllers, 5))
        {
            licensee.Data = reader.ReadBinary();
        }
        license.Licensee = licensee;
	}

    /// <summary>
    /// Builds a product from a 6-bit mask and replaces any product already on the license.
    /// </summary>
    private void ReadS1010(StringLicense license, BitLicenseReader reader)
    {
        int controllers = (int)reader.ReadBits(6);
        Product product = new Product();
        if (HasBit(controllers, 0))
        {
            product.Id = reader.ReadString();
        }
        if (HasBit(controllers, 1))
        {
            product.Name = reader.ReadString();
        }
        if (HasBit(controllers, 2))
        {
            product.Version = reader.ReadString();
        }
        if (HasBit(controllers, 3))
        {
            product.Copyright = reader.ReadString();
        }
        if (HasBit(controllers, 4))
        {
            product.Url = reader.ReadString();
        }
        if (HasBit(controllers, 5))
        {
            product.Description = reader.ReadString();
        }
        license.Product = product;
    }

    /// <summary>
    /// Components are plain strings; an empty string is read but not added.
    /// </summary>
    private void ReadS1100(StringLicense license, BitLicenseReader reader)
    {
        string sign = reader.ReadString();
        if (!string.IsNullOrEmpty(sign))
        {
            license.Components.Add(sign);
        }
    }

    /// <summary>
    /// Without their bits, the id stays null and the name is an empty string. The value is always
    /// present as raw bytes and is decoded as UTF-8, and the factory can supply a field subtype for
    /// the name.
    /// </summary>
    private void ReadS1110(StringLicense license, BitLicenseReader reader)
    {
        int controllers = (int)reader.ReadBits(2);
        string id = null;
        if (HasBit(controllers, 0))
        {
            id = reader.ReadString();
        }
        string name = string.Empty;
        if (HasBit(controllers, 1))
        {
            name = reader.ReadString();
        }
        byte[] value = reader.ReadBinary();
        string data = Encoding.UTF8.GetString(value, 0, value.Length);
        Field result;
        if (_factory != null)
        {
            result = _factory.CreateField(name);
        }
        else
        {
            result = new Field(name);
        }
        result.Value = data;
        result.Id = id;
        license.Fields.Add(result);
    }

    /// <summary>
    /// The name is read before the optional parts so the factory can choose the feature type by
    /// name. Id, expiry, description, key and data follow the 5-bit mask in that order.
    /// </summary>
    private void ReadS1001(StringLicense license, BitLicenseReader reader)
	{
        int controllers = (int)reader.ReadBits(5);
		Feature feature;
        string name = reader.ReadString();
        if (_factory != null)
        {
            feature = _factory.CreateFeature(name);
        }
        else
        {
            feature = new Feature(name);
        }
        if (HasBit(controllers, 0))
        {
            feature.Id = reader.ReadString();
        }
        if (HasBit(controllers, 1))
        {
            feature.ExpireDate = reader.ReadDateTime();
        }
        if (HasBit(controllers, 2))
        {
            feature.Description = reader.ReadString();
        }
        if (HasBit(controllers, 3))
        {
            feature.Key = reader.ReadBinary();
        }
        if (HasBit(controllers, 4))
        {
            feature.Data = reader.ReadBinary();
        }
        license.Features.Add(feature);
	}

    /// <summary>
    /// A 3-bit kind selects the restriction reader; kind 0 reads nothing more and adds nothing.
    /// </summary>
    private void ReadS0010(StringLicense license, BitLicenseReader reader)
    {
        Restriction result;
        switch ((int)reader.ReadBits(3))
        {
            case 1:
                result = ReadS0010n001(reader);
                break;
            case 2:
                result = ReadS0010n010(reader);
                break;
            case 3:
                result = ReadS0010n011(reader);
                break;
            case 4:
                result = ReadS0010n100(reader);
                break;
            case 5:
                result = ReadS0010n101(reader);
                break;
            case 6:
                result = ReadS0010n110(reader);
                break;
            case 7:
                result = ReadS0010n111(reader);
                break;
            default:
                result = null;
                break;
        }
        if (result != null)
        {
            license.Restrictions.Add(result);
        }
    }

    /// <summary>
    /// Uses the same kind table and behaviour as ReadS0010, reached through tag 11 instead of tag
    /// 8.
    /// </summary>
    private void ReadS0011(StringLicense license, BitLicenseReader reader)
    {
        Restriction result;
        int kind = (int)reader.ReadBits(3);
        switch (kind)
        {
            case 1:
                result = ReadS0010n001(reader);
                break;
            case 2:
                result = ReadS0010n010(reader);
                break;
            case 3:
                result = ReadS0010n011(reader);
                break;
            case 4:
                result = ReadS0010n100(reader);
                break;
            case 5:
                result = ReadS0010n101(reader);
                break;
            case 6:
                result = ReadS0010n110(reader);
                break;
            case 7:
                result = ReadS0010n111(reader);
                break;
            default:
                result = null;
                break;
        }
        if (result != null)
        {
            license.Restrictions.Add(result);
        }
    }

    /// <summary>
    /// Bit 0 reads the common restriction header through ReadR before the beta-specific strings.
    /// </summary>
    private Restriction ReadS0010n001(BitLicenseReader reader)
    {
        BetaRestriction result = new BetaRestriction();
        int controllers = (int)reader.ReadBits(3);
        if (HasBit(controllers, 0))
        {
            ReadR(reader, result);
        }
        if (HasBit(controllers, 1))
        {
            result.BuildType = reader.ReadString();
        }
        if (HasBit(controllers, 2))
        {
            result.RecentChanges = reader.ReadString();
        }
        return result;
    }

    /// <summary>
    /// Same layout as the beta reader, with Domain and Role after the optional common header.
    /// </summary>
    private Restriction ReadS0010n010(BitLicenseReader reader)
    {
        DomainRestriction result = new DomainRestriction();
        int controllers = (int)reader.ReadBits(3);
        if (HasBit(controllers, 0))
        {
            ReadR(reader, result);
        }
        if (HasBit(controllers, 1))
        {
            result.Domain = reader.ReadString();
        }
        if (HasBit(controllers, 2))
        {
            result.Role = reader.ReadString();
        }
        return result;
    }

    /// <summary>
    /// HardwareKey is a string and Data is a length-prefixed binary block.
    /// </summary>
    private Restriction ReadS0010n011(BitLicenseReader reader)
    {
        HardwareRestriction result = new HardwareRestriction();
        int controllers = (int)reader.ReadBits(3);
        if (HasBit(controllers, 0))
        {
            ReadR(reader, result);
        }
        if (HasBit(controllers, 1))
        {
            result.HardwareKey = reader.ReadString();
        }
        if (HasBit(controllers, 2))
        {
            result.Data = reader.ReadBinary();
        }
        return result;
    }

    /// <summary>
    /// Counts use the compact integer form and are cast to int. RunTime is a full 64-bit tick
    /// count, so 600000000 ticks gives 60 seconds.
    /// </summary>
    private Restriction ReadS0010n100(BitLicenseReader reader)
    {
        TrialRestriction result = new TrialRestriction();
        int controllers = (int)reader.ReadBits(6);
        if (HasBit(controllers, 0))
        {
            ReadR(reader, result);
        }
        if (HasBit(controllers, 1))
        {
            result.ExpireDays = (int)reader.ReadCompactS64();
        }
        if (HasBit(controllers, 2))
        {
            result.RunCount = (int)reader.ReadCompactS64();
        }
        if (HasBit(controllers, 3))
        {
            result.RunInstances = (int)reader.ReadCompactS64();
        }
        if (HasBit(controllers, 4))
        {
            result.RunTime = TimeSpan.FromTicks(reader.ReadS64());
        }
        if (HasBit(controllers, 5))
        {
            result.Terms = reader.ReadString();
        }
        return result;
    }

    /// <summary>
    /// The boolean chooses between the Demo and Normal values from Utils.Literatus.
    /// </summary>
    private Restriction ReadS0010n101(BitLicenseReader reader)
    {
        UsageRestriction result = new UsageRestriction();
        int controllers = (int)reader.ReadBits(3);
        if (HasBit(controllers, 0))
        {
            ReadR(reader, result);
        }
        if (HasBit(controllers, 1))
        {
            result.Usage = reader.ReadBoolean() ? Utils.Literatus.Demo : Utils.Literatus.Normal;
        }
        if (HasBit(controllers, 2))
        {
            result.CanRunInVirtualEnvironment = reader.ReadBoolean();
        }
        return result;
    }

    /// <summary>
    /// Like ReadS0010n101, but the usage values come from Utils.Artifex and a fourth bit adds
    /// ProcessList.
    /// </summary>
    private Restriction ReadS0010n110(BitLicenseReader reader)
    {
        UsageRestriction result = new UsageRestriction();
        int controllers = (int)reader.ReadBits(4);
        if (HasBit(controllers, 0))
        {
            ReadR(reader, result);
        }
        if (HasBit(controllers, 1))
        {
            result.Usage = reader.ReadBoolean() ? Utils.Artifex.Demo : Utils.Artifex.Normal;
        }
        if (HasBit(controllers, 2))
        {
            result.CanRunInVirtualEnvironment = reader.ReadBoolean();
        }
        if (HasBit(controllers, 3))
        {
            result.ProcessList = reader.ReadString();
        }
        return result;
    }

    /// <summary>
    /// Resolves a custom restriction by type name through the factory. An empty name fails with
    /// BadRestrictionFormat, and a missing factory or unknown name fails with an
    /// unknown-restriction error.
    /// </summary>
    private Restriction ReadS0010n111(BitLicenseReader reader)
    {
        Restriction result = null;
        string typeName = reader.ReadString();
        if (typeName.Length == 0)
        {
            throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);
        }
        if (_factory != null)
        {
            result = _factory.CreateRestriction(typeName);
        }
        if (result == null)
        {
            throw new TorsavexLicenseException(string.Format(SR.Exception.UnknownLicenseRestriction, typeName));
        }
        else if (result is ILicenseSerializable)
        {
            ILicenseSerializable value = (ILicenseSerializable)result;
            // The 32-bit length comes before byte alignment, and then exactly that many bytes are
            // handed to the restriction. A zero or negative length means no payload, and a
            // restriction that is not serializable reads no length at all.
            int length = reader.ReadS32();
            if (length > 0)
            {
                reader.Align();
                using (BinaryReader streamValue = new BinaryReader(new MemoryStream(reader.ReadBytes(length))))
                {
                    value.Read(streamValue);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Reads the optional id, one boolean and the expiry shared by every restriction kind, driven
    /// by a 3-bit mask.
    /// </summary>
    private void ReadR(BitLicenseReader reader, Restriction restriction)
    {
        int controllers = (int)reader.ReadBits(3);
        if (HasBit(controllers, 0))
        {
            restriction.Id = reader.ReadString();
        }
        if (HasBit(controllers, 1))
        {
            // The boolean is read and not stored, which still moves the reader past it so later
            // fields line up.
            reader.ReadBoolean();
        }
        if (HasBit(controllers, 2))
        {
            restriction.ExpireDate = reader.ReadDateTime();
        }
    }

    /// <summary>
    /// Reuses the current provider only if its algorithm name matches the record; otherwise it asks
    /// the factory. A NotSupportedException raised here reaches callers wrapped by Read.
    /// </summary>
    private void ReadS1111(StringLicense license, BitLicenseReader reader)
    {
        string name = reader.ReadString();
        ISignatureProvider provider = SignatureProvider;
        if (provider != null && provider.AlgorithmName != name)
        {
            provider = null;
        }
        if (provider == null)
        {
            provider = FindSignatureProvider(name);
        }
        if (provider == null)
        {
            throw new NotSupportedException(string.Format(SR.Exception.UnknownSignatureName, name));
        }
        // The provider's own parameters are loaded from the stream before it is kept as the
        // current provider.
        ReadSignature(provider, reader);
        _signatureProvider = provider;
    }

    /// <summary>
    /// Only serializable providers have parameters in the stream. The block is byte-aligned and
    /// length-prefixed, and an empty block leaves the provider unchanged.
    /// </summary>
    private static void ReadSignature(ISignatureProvider provider, BitLicenseReader reader)
    {
        ILicenseSerializable serializable = provider as ILicenseSerializable;
        if (serializable != null)
        {
            reader.Align();
            byte[] value = reader.ReadBinary();
            if (value.Length != 0)
            {
                using (BinaryReader streamValue = new BinaryReader(new MemoryStream(value)))
                {
                    serializable.Read(streamValue);
                }
            }
        }
    }

	private ISignatureProvider FindSignatureProvider(string signature)
	{
        if (_factory == null)
        {
            return null;
        }
        return _factory.CreateSignatureProvider(signature);
    }

	/// <summary>
	/// Aligns to a byte boundary and returns the stream offset there, which ends the protected
	/// range, before reading the signature bytes.
	/// </summary>
	private int ReadSignature(StringLicense license, BitLicenseReader reader)
	{
        reader.Align();
        int start = (int)reader.BaseStream.Position;
        _signatureData = reader.ReadBinary();
        return start;
    }

    /// <summary>
    /// Tests one bit of a presence mask; for a value of 5 (binary 101), bits 0 and 2 are set and
    /// bit 1 is not.
    /// </summary>
    private static bool HasBit(int value, int bit)
    {
        return (value & (1 << bit)) != 0;
    }

#endregion Private Methods 

}
}
