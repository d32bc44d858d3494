/*
 * Turns license text into a list of license objects. LoadLicenses cleans the text, picks or
 * detects a text encoding, decodes the text to bytes and unmasks them. It then walks a bit stream
 * of 4-bit tagged records: some tags open a new license and the rest fill in the most recently
 * opened one. Each record's Parse method first reads a small bit mask saying which optional fields
 * follow, so every read must stay in the writer's exact order. After the records, their byte span
 * is kept as Payload, a trailing length-prefixed block as Data, and the encoding and any signature
 * provider stay cached on the instance across loads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Torsavex.Licensing;

internal sealed partial class LicenseLoader : ILicenseContainer
{
	#region Members

	private ILicenseFactory _licenseFactory;
	/// <summary>
	/// Null means detect on first load; once GetLicenseContent detects an encoding it is stored
	/// here and reused for every later call.
	/// </summary>
	private IEncoding _defaultEncoding;
	/// <summary>
	/// Set only by ParseSignature, and reused there when the next license names the same algorithm.
	/// </summary>
	private ISignatureProvider _signatureProvider;
	/// <summary>
	/// Replaced as a whole by LoadLicenses only after a parse succeeds, so a failed load leaves the
	/// previous list in place.
	/// </summary>
	private List<ILicense> _licenses;

	/// <summary>
	/// Holds the length-prefixed block that ParseHeader reads after the tag records end.
	/// </summary>
	private byte[] _value;
	/// <summary>
	/// Holds the decoded bytes from the end of the mask prefix up to the start of the trailing
	/// block, i.e. the tag records themselves.
	/// </summary>
	private byte[] _signature;

	/// <summary>
	/// Number of leading decoded bytes used as the mask; zero skips unmasking, but the decoded data
	/// must still be longer than this value.
	/// </summary>
	private int _maskSize;

	#endregion

	#region Properties

	public ISignatureProvider SignatureProvider
	{
		get { return _signatureProvider; }
	}

	/// <summary>
	/// Data and RawData both return the trailing block stored by ParseHeader, not the record bytes.
	/// </summary>
	public byte[] Data
	{
		get { return _value; }
	}

	/// <summary>
	/// Returns the record bytes copied at the end of DoParseContent, despite the field's name.
	/// </summary>
	public byte[] Payload
	{
		get { return _signature; }
	}

	public byte[] RawData
	{
		get { return _value; }
	}

	public bool HasData
	{
		get { return _value != null && _value.Length > 0; }
	}

	public int MaskSize
	{
		get { return _maskSize; }
		set { _maskSize = value; }
	}

	public IList<ILicense> Licenses
	{
		get { return _licenses; }
	}

	IEnumerable<ILicense> ILicenseContainer.Licenses
	{
		get { return Licenses; }
	}

	#endregion

	#region Constructor

	public LicenseLoader(ILicenseFactory licenseFactory)
		: this(licenseFactory, null)
	{
	}

	/// <summary>
	/// A null defaultEncoding lets GetLicenseContent choose between Base32 and Ascii85 from the
	/// text itself.
	/// </summary>
	public LicenseLoader(ILicenseFactory licenseFactory, IEncoding defaultEncoding)
	{
		_licenseFactory = licenseFactory;
		_defaultEncoding = defaultEncoding;
		_maskSize = StringLicense.DefaultMaskSize;
		_licenses = new List<ILicense>();
	}

	#endregion

	#region Methods

	/// <summary>
	/// Builds into a local list so a partial result is never exposed. The instance's encoding,
	/// provider and byte fields can still be updated before a failure.
	/// </summary>
	public void LoadLicenses(string licenseText)
	{
		if (licenseText == null)
			throw new ArgumentNullException("licenseText");

		List<ILicense> licenses = new List<ILicense>();

		try
		{
			DoParse(licenses, licenseText);
			_licenses = licenses;
		}
		catch (Exception ex)
		{
			// License exceptions pass through unchanged; any other failure, such as
			// NotSupportedException from ParseSignature, is wrapped first.
			if (ex is TorsavexLicenseException)
				throw;
			throw ExceptionTranslator.ExceptionWrapper.Wrap(ex);
		}
	}

	private void DoParse(List<ILicense> licenses, string licenseText)
	{
		string licenseContent = GetLicenseContent(licenseText);
		DoParseContent(licenses, licenseContent);
	}

	/// <summary>
	/// Drops control characters and dashes to get a candidate string. When no encoding is set,
	/// Base32 is tried on the stripped text and Ascii85 on the untouched text, otherwise the format
	/// is rejected.
	/// </summary>
	private string GetLicenseContent(string licenseText)
	{
		char chr;
		StringBuilder sb = new StringBuilder();

		for (int i = 0; i < licenseText.Length; i++)
		{
			chr = licenseText[i];

			if (Char.IsControl(chr))
				continue;
			if (chr == '-')
				continue;

			sb.Append(chr);
		}

		string st = sb.ToString();

		if (_defaultEncoding == null)
		{
			if (Base32Encoding.CanDecode(st))
			{
				_defaultEncoding = new Base32Encoding();
			}
			else if (Ascii85Encoding.CanDecode(licenseText))
			{
				_defaultEncoding = new Ascii85Encoding();
			}
			else
			{
				throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
			}
		}

		// If the chosen encoding treats '-' as a data character, the whole untouched text is
		// returned, control characters included, because stripping would lose real data.
		if (_defaultEncoding.IsValidChar('-'))
			return licenseText;
		return st;
	}

	/// <summary>
	/// Decodes, unmasks and then reads records until tag 0 or tag 9. The first tag is read without
	/// a zero check, so a stream starting with tag 0 reaches the default branch and is rejected.
	/// </summary>
	private void DoParseContent(IList<ILicense> licenses, string licenseContent)
	{
		byte[] licenseValue = _defaultEncoding.Decode(licenseContent);
		byte[] value = licenseValue;

		// Requires at least one byte beyond the mask; with mask size 4, a 4-byte decode is
		// rejected.
		if (value.Length <= _maskSize)
			throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);

		if (_maskSize > 0)
		{
			// The first _maskSize bytes serve as the mask and are handed to ApplyMask together
			// with the offset and count of the remaining bytes.
			byte[] mask = new byte[_maskSize];
			Array.Copy(value, mask, _maskSize);
			ArrayCheck.ApplyMask(value, mask, _maskSize, value.Length - _maskSize);
		}

		BitStreamReader reader = new BitStreamReader(new MemoryStream(value));

		try
		{
			// Skips the mask prefix so the first tag is read from the first byte after it.
			reader.ReadBytes(_maskSize);
			int tag = (int)reader.ReadBits(4);
			// Placeholder license: attribute tags that come before any opening tag fill this
			// object, which is never added to the list.
			StringLicense license = new StringLicense(licenseContent);
			bool licenseCreated = false;
			bool allLicenseProcessed = false;

			while (true)
			{
				switch (tag)
				{
					// Tags 0x01, 0x09 and 0x0E open a new license and mark it for adding; every
					// other listed tag modifies the current one.
					case 0x01:
						license = new StringLicense(licenseContent);
						ParseLice(license, reader);
						licenseCreated = true;
						break;
					case 0x02:
						ParseAssemblyText(license, reader);
						break;
					case 0x03:
						ParseLicensee(license, reader);
						break;
					case 0x04:
						ParseProduct(license, reader);
						break;
					case 0x05:
						ParseComponent(license, reader);
						break;
					case 0x06:
						ParseData(license, reader);
						break;
					case 0x07:
						ParseFeature(license, reader);
						break;
					case 0x08:
						ParsePerpetual(license, reader);
						break;
					// Compact license record; it also ends the loop right after the license is
					// added, so nothing after it is read as a tag.
					case 0x09:
						license = new StringLicense(licenseContent);
						ParseLidc(license, reader);
						licenseCreated = true;
						allLicenseProcessed = true;
						break;
					case 0x0A:
						ParseLicenseeEx(license, reader);
						break;
					case 0x0B:
						ParseRestrictionEx(license, reader);
						break;
					case 0x0C:
						ParseAssemblyResource(license, reader);
						break;
					case 0x0D:
						ParseSignature(license, reader);
						break;
					case 0x0E:
						license = new StringLicense(licenseContent);
						ParseLipc(license, reader);
						licenseCreated = true;
						break;
					// Tag 0x0F, and 0x00 as the very first tag, fall here.
					default:
						throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
				}

				if (licenseCreated)
				{
					licenses.Add(license);
					licenseCreated = false;
				}

				if (allLicenseProcessed)
					break;

				tag = (int)reader.ReadBits(4);
				if (tag == 0x00)
					break;
			}

			// ParseHeader returns the absolute stream position, so subtracting the mask size gives
			// the record length. Example: mask 4 and position 40 give 36 bytes copied from offset
			// 4.
			int length = ParseHeader(license, reader) - _maskSize;
			_signature = new byte[length];
			// Copies from value after ApplyMask ran on it, not from the raw decode.
			Array.Copy(value, _maskSize, _signature, 0, length);
		}
		finally
		{
			if (reader != null)
				((IDisposable)reader).Dispose();
		}
	}

	/// <summary>
	/// Mask bits 0 to 3 select id, issue date, expiry date and type, read in that order.
	/// </summary>
	private void ParseLice(StringLicense license, BitStreamReader reader)
	{
		int mask = (int)reader.ReadBits(4);

		if (HasProperty(mask, 0))
			license.Id = reader.ReadString();
		if (HasProperty(mask, 1))
			license.IssueDate = reader.ReadDateTime();
		if (HasProperty(mask, 2))
			license.ExpireDate = reader.ReadDateTime();
		if (HasProperty(mask, 3))
			license.Type = reader.ReadString();
	}

	/// <summary>
	/// Same as ParseLice but with an 8-bit mask whose bit 4 adds a support expiry date.
	/// </summary>
	private void ParseLipc(StringLicense license, BitStreamReader reader)
	{
		int mask = (int)reader.ReadBits(8);

		if (HasProperty(mask, 0))
			license.Id = reader.ReadString();
		if (HasProperty(mask, 1))
			license.IssueDate = reader.ReadDateTime();
		if (HasProperty(mask, 2))
			license.ExpireDate = reader.ReadDateTime();
		if (HasProperty(mask, 3))
			license.Type = reader.ReadString();
		if (HasProperty(mask, 4))
			license.SupportExpireDate = reader.ReadDateTime();
	}

	/// <summary>
	/// Compact form: the id is stored as a packed unsigned number, the expiry as a date only, and
	/// bit 2 adds a trial restriction holding just a day count.
	/// </summary>
	private void ParseLidc(StringLicense license, BitStreamReader reader)
	{
		int mask = (int)reader.ReadBits(4);

		if (HasProperty(mask, 0))
			license.Id = reader.ReadPackedUInt32().ToString();
		if (HasProperty(mask, 1))
			license.ExpireDate = reader.ReadDate();
		if (HasProperty(mask, 2))
		{
			TrialRestriction restriction = new TrialRestriction();
			restriction.ExpireDays = (int)reader.ReadPackedUInt32();
			license.Restrictions.Add(restriction);
		}
		if (HasProperty(mask, 3))
			license.Type = reader.ReadString();
	}

	/// <summary>
	/// Always reads four strings in order: name and version for the constructor, then owner and
	/// features through the initializer, which runs after the constructor arguments.
	/// </summary>
	private void ParseAssemblyText(StringLicense license, BitStreamReader reader)
	{
		string name = reader.ReadString();
		string version = reader.ReadString();
		string text = new LicenseDescriptor(name, version)
					  {
						  Owner = reader.ReadString(),
						  Features = reader.ReadString()
					  }.ToString();
		// A descriptor whose text form is empty is still consumed from the stream but not stored.
		if (!String.IsNullOrEmpty(text))
			license.Assemblies.Add(text);
	}

	/// <summary>
	/// The mask is read before the always-present name string; bits 0 to 2 add signature, owner and
	/// features.
	/// </summary>
	private void ParseAssemblyResource(StringLicense license, BitStreamReader reader)
	{
		int mask = (int)reader.ReadBits(3);
		LicenseDescriptor assembly = new LicenseDescriptor(reader.ReadString());
		if (HasProperty(mask, 0))
			assembly.Signature = reader.ReadString();
		if (HasProperty(mask, 1))
			assembly.Owner = reader.ReadString();
		if (HasProperty(mask, 2))
			assembly.Features = reader.ReadString();
		string text = assembly.ToString();
		if (!String.IsNullOrEmpty(text))
			license.Assemblies.Add(text);
	}

	private void ParseLicensee(StringLicense license, BitStreamReader reader)
	{
		int mask = (int)reader.ReadBits(4);
		Licensee licensee = new Licensee();

		if (HasProperty(mask, 0))
			licensee.Id = reader.ReadString();
		if (HasProperty(mask, 1))
			licensee.Name = reader.ReadString();
		if (HasProperty(mask, 2))
			licensee.ContactInfo = reader.ReadString();

		// The loop runs at most once because of the break, so it acts as an if.
		while (HasProperty(mask, 3))
		{
			licensee.Company = reader.ReadString();
			break;
		}

		license.Licensee = licensee;
	}

	/// <summary>
	/// Extended licensee with a 6-bit mask: bit 4 adds a URL and bit 5 a length-prefixed data
	/// block.
	/// </summary>
	private void ParseLicenseeEx(StringLicense license, BitStreamReader reader)
	{
		int mask = (int)reader.ReadBits(6);
		Licensee licensee = new Licensee();

		if (HasProperty(mask, 0))
			licensee.Id = reader.ReadString();
		if (HasProperty(mask, 1))
			licensee.Name = reader.ReadString();
		if (HasProperty(mask, 2))
			licensee.ContactInfo = reader.ReadString();
		if (HasProperty(mask, 3))
			licensee.Company = reader.ReadString();
		if (HasProperty(mask, 4))
			licensee.Url = reader.ReadString();

		while (HasProperty(mask, 5))
		{
			licensee.Data = reader.ReadPrefixedBytes();
			break;
		}

		license.Licensee = licensee;
	}

	private void ParseProduct(StringLicense license, BitStreamReader reader)
	{
		int mask = (int)reader.ReadBits(6);
		Product product = new Product();

		if (HasProperty(mask, 0))
			product.Id = reader.ReadString();
		if (HasProperty(mask, 1))
			product.Name = reader.ReadString();
		if (HasProperty(mask, 2))
			product.Version = reader.ReadString();
		if (HasProperty(mask, 3))
			product.Copyright = reader.ReadString();
		if (HasProperty(mask, 4))
			product.Url = reader.ReadString();
		if (HasProperty(mask, 5))
			product.Description = reader.ReadString();

		license.Product = product;
	}

	/// <summary>
	/// The string is always consumed; only a non-empty one is added.
	/// </summary>
	private void ParseComponent(StringLicense license, BitStreamReader reader)
	{
		string component = reader.ReadString();

		if (!String.IsNullOrEmpty(component))
			license.Components.Add(component);
	}

	/// <summary>
	/// An absent id stays null while an absent name becomes an empty string; the content is always
	/// present as length-prefixed UTF-8 bytes.
	/// </summary>
	private void ParseData(StringLicense license, BitStreamReader reader)
	{
		Field field = null;
		int mask = (int)reader.ReadBits(2);
		string id = null;

		if (HasProperty(mask, 0))
			id = reader.ReadString();

		string name = String.Empty;

		if (HasProperty(mask, 1))
			name = reader.ReadString();

		byte[] data = reader.ReadPrefixedBytes();
		string content = Encoding.UTF8.GetString(data, 0, data.Length);

		field = new Field(name, content);
		field.Id = id;

		license.Fields.Add(field);
	}

	private void ParseFeature(StringLicense license, BitStreamReader reader)
	{
		// The mask comes before the always-present feature name, and optional fields follow in bit
		// order.
		int mask = (int)reader.ReadBits(5);
		Feature feature = new Feature(reader.ReadString());

		if (HasProperty(mask, 0))
			feature.Id = reader.ReadString();
		if (HasProperty(mask, 1))
			feature.ExpireDate = reader.ReadDateTime();
		if (HasProperty(mask, 2))
			feature.Description = reader.ReadString();
		if (HasProperty(mask, 3))
			feature.Key = reader.ReadPrefixedBytes();

		while (HasProperty(mask, 4))
		{
			feature.Data = reader.ReadPrefixedBytes();
			break;
		}

		license.Features.Add(feature);
	}

	/// <summary>
	/// The 3-bit value selects one restriction kind rather than acting as flags; 0 consumes only
	/// those 3 bits and adds nothing.
	/// </summary>
	private void ParsePerpetual(StringLicense license, BitStreamReader reader)
	{
		int mask = (int)reader.ReadBits(3);
		Restriction restriction = null;

		switch (mask)
		{
			case 0x01:
				restriction = ParseBeta(reader);
				break;
			case 0x02:
				restriction = ParseDomain(reader);
				break;
			case 0x03:
				restriction = ParseHardware(reader);
				break;
			case 0x04:
				restriction = ParseTrial(reader);
				break;
			case 0x05:
				restriction = ParseUsage(reader);
				break;
			case 0x06:
				restriction = ParseProcessUsage(reader);
				break;
			case 0x07:
				restriction = ParseCustom(reader);
				break;
		}

		if (restriction != null)
			license.Restrictions.Add(restriction);
	}

	/// <summary>
	/// Uses the same selector values as ParsePerpetual.
	/// </summary>
	private void ParseRestrictionEx(StringLicense license, BitStreamReader reader)
	{
		int mask = (int)reader.ReadBits(3);
		Restriction restriction = null;

		switch (mask)
		{
			case 0x01:
				restriction = ParseBeta(reader);
				break;
			case 0x02:
				restriction = ParseDomain(reader);
				break;
			case 0x03:
				restriction = ParseHardware(reader);
				break;
			case 0x04:
				restriction = ParseTrial(reader);
				break;
			case 0x05:
				restriction = ParseUsage(reader);
				break;
			case 0x06:
				restriction = ParseProcessUsage(reader);
				break;
			case 0x07:
				restriction = ParseCustom(reader);
				break;
		}

		if (restriction != null)
			license.Restrictions.Add(restriction);
	}

	/// <summary>
	/// In each restriction parser, bit 0 of the sub-mask pulls in the shared fields via
	/// ParseRestriction before the kind-specific fields.
	/// </summary>
	private Restriction ParseBeta(BitStreamReader reader)
	{
		BetaRestriction restriction = new BetaRestriction();
		int mask = (int)reader.ReadBits(3);

		if (HasProperty(mask, 0))
			ParseRestriction(reader, restriction);
		if (HasProperty(mask, 1))
			restriction.BuildType = reader.ReadString();

		while (HasProperty(mask, 2))
		{
			restriction.RecentChanges = reader.ReadString();
			break;
		}

		return restriction;
	}

	private Restriction ParseDomain(BitStreamReader reader)
	{
		DomainRestriction restriction = new DomainRestriction();
		int mask = (int)reader.ReadBits(3);

		if (HasProperty(mask, 0))
			ParseRestriction(reader, restriction);
		if (HasProperty(mask, 1))
			restriction.Domain = reader.ReadString();

		while (HasProperty(mask, 2))
		{
			restriction.Role = reader.ReadString();
			break;
		}

		return restriction;
	}

	private Restriction ParseHardware(BitStreamReader reader)
	{
		HardwareRestriction restriction = new HardwareRestriction();
		int mask = (int)reader.ReadBits(3);

		if (HasProperty(mask, 0))
			ParseRestriction(reader, restriction);
		if (HasProperty(mask, 1))
			restriction.HardwareKey = reader.ReadString();

		while (HasProperty(mask, 2))
		{
			restriction.Data = reader.ReadPrefixedBytes();
			break;
		}

		return restriction;
	}

	private Restriction ParseTrial(BitStreamReader reader)
	{
		TrialRestriction restriction = new TrialRestriction();
		int mask = (int)reader.ReadBits(6);

		if (HasProperty(mask, 0))
			ParseRestriction(reader, restriction);
		if (HasProperty(mask, 1))
			restriction.ExpireDays = (int)reader.ReadPackedUInt32();
		if (HasProperty(mask, 2))
			restriction.RunCount = (int)reader.ReadPackedUInt32();
		if (HasProperty(mask, 3))
			restriction.RunInstances = (int)reader.ReadPackedUInt32();
		// The run time is stored as a 64-bit tick count.
		if (HasProperty(mask, 4))
			restriction.RunTime = TimeSpan.FromTicks(reader.ReadInt64());

		while (HasProperty(mask, 5))
		{
			restriction.Terms = reader.ReadString();
			break;
		}

		return restriction;
	}

	private Restriction ParseUsage(BitStreamReader reader)
	{
		UsageRestriction restriction = new UsageRestriction();
		int mask = (int)reader.ReadBits(3);

		if (HasProperty(mask, 0))
			ParseRestriction(reader, restriction);
		if (HasProperty(mask, 1))
			restriction.Usage = reader.ReadBoolean() ? UsageConst.Web : UsageConst.Desktop;
		if (HasProperty(mask, 2))
			restriction.CanRunInVirtualEnvironment = reader.ReadBoolean();

		return restriction;
	}

	/// <summary>
	/// Same layout as ParseUsage with a 4-bit mask, where bit 3 adds a process list string.
	/// </summary>
	private Restriction ParseProcessUsage(BitStreamReader reader)
	{
		UsageRestriction restriction = new UsageRestriction();
		int mask = (int)reader.ReadBits(4);

		if (HasProperty(mask, 0))
			ParseRestriction(reader, restriction);
		if (HasProperty(mask, 1))
			restriction.Usage = reader.ReadBoolean() ? UsageConst.Web : UsageConst.Desktop;
		if (HasProperty(mask, 2))
			restriction.CanRunInVirtualEnvironment = reader.ReadBoolean();

		while (HasProperty(mask, 3))
		{
			restriction.ProcessList = reader.ReadString();
			break;
		}

		return restriction;
	}

	/// <summary>
	/// Reads a type name and asks the factory for an instance; an empty name or an unknown type is
	/// rejected.
	/// </summary>
	private Restriction ParseCustom(BitStreamReader reader)
	{
		string ser = reader.ReadString();

		if (String.IsNullOrEmpty(ser))
			throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);

		Restriction restriction = _licenseFactory.CreateRestriction(ser);

		if (restriction == null)
			throw new TorsavexLicenseException(String.Format(ERR_RESTRICTION_NOT_FOUND, ser));
		if (restriction is ILicenseSerializable)
		{
			ILicenseSerializable serializable = (ILicenseSerializable)restriction;
			// The 32-bit size is read only for restrictions that implement ILicenseSerializable;
			// other custom restrictions carry no extra bytes.
			int size = reader.ReadInt32();

			if (size > 0)
			{
				// Aligns to a byte boundary before taking exactly size bytes, which the
				// restriction reads through its own BinaryReader.
				reader.ResetBitPosition();
				BinaryReader newReader = new BinaryReader(new MemoryStream(reader.ReadBytes(size)));
				try
				{
					serializable.Read(newReader);
				}
				finally
				{
					if (newReader != null)
						newReader.Close();
				}
			}
		}

		return restriction;
	}

	private void ParseRestriction(BitStreamReader reader, Restriction restriction)
	{
		int mask = (int)reader.ReadBits(3);

		if (HasProperty(mask, 0))
			restriction.Id = reader.ReadString();
		if (HasProperty(mask, 1))
			reader.ReadBoolean();
		if (HasProperty(mask, 2))
			restriction.ExpireDate = reader.ReadDateTime();
	}

	/// <summary>
	/// Reuses the cached provider only when its AlgorithmName equals the name in the stream.
	/// Otherwise it asks the factory, and with no factory or no match it throws
	/// NotSupportedException.
	/// </summary>
	private void ParseSignature(StringLicense license, BitStreamReader reader)
	{
		string signatureProviderName = reader.ReadString();
		ISignatureProvider provider = _signatureProvider;

		if (provider != null)
		{
			if (provider.AlgorithmName != signatureProviderName)
				provider = null;
		}
		if (provider == null)
			provider = GetSignatureProvider(signatureProviderName);
		if (provider == null)
			throw new NotSupportedException(String.Format(ERR_SIGNATURE_PROVIDER_NOT_FOUND, signatureProviderName));

		LoadSignatureProvider(provider, reader);
		_signatureProvider = provider;
	}

	private static void LoadSignatureProvider(ISignatureProvider provider, BitStreamReader reader)
	{
		ILicenseSerializable serializable = provider as ILicenseSerializable;

		if (serializable != null)
		{
			// Aligns to a byte boundary before the length-prefixed settings block; an empty block
			// leaves the provider unchanged.
			reader.ResetBitPosition();
			byte[] data = reader.ReadPrefixedBytes();

			if (data.Length > 0)
			{
				BinaryReader newReader = new BinaryReader(new MemoryStream(data));
				try
				{
					serializable.Read(newReader);
				}
				finally
				{
					if (newReader != null)
						newReader.Close();
				}
			}
		}
	}

	private ISignatureProvider GetSignatureProvider(string signatureProviderName)
	{
		if (_licenseFactory == null)
			return null;
		return _licenseFactory.CreateSignatureProvider(signatureProviderName);
	}

	/// <summary>
	/// Byte-aligns first so the returned position marks where the records end, then reads the
	/// trailing block into _value.
	/// </summary>
	private int ParseHeader(StringLicense license, BitStreamReader reader)
	{
		reader.ResetBitPosition();
		int size = (int)reader.BaseStream.Position;
		_value = reader.ReadPrefixedBytes();
		return size;
	}

	/// <summary>
	/// Tests one bit of a mask; for example mask 5 (binary 101) has bits 0 and 2 set.
	/// </summary>
	private static bool HasProperty(int mask, int bit)
	{
		return (mask & (1 << bit)) != 0;
	}

	#endregion
}
