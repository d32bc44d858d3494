/*
 * Turns a license key string into a list of license objects. Parse strips dashes and control
 * characters, picks a key encoding if none was supplied, and decodes the key to bytes. When
 * HeaderLength is above zero, it decrypts everything after the leading header bytes, keyed by
 * those bytes. A bit reader then walks a stream of 4-bit record tags: tags 1, 9 and 14 start a new
 * license, and the other tags attach products, contacts, notes, properties, components,
 * constraints or a signature validator to the current license. Finally the byte-aligned signature
 * is read, and the bytes between the header and the signature are kept as SignedData; both are
 * exposed with the validator through properties. Licenses is replaced only when a whole parse
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class LicenseKeyParser : ILicenseKeyParser
{
	private ILicenseFactory factory;

	/// <summary>
	/// Stays null until the first NormalizeKey call detects an encoding, and is never reset, so
	/// later Parse calls on this instance reuse the first detected encoding.
	/// </summary>
	private IKeyEncoding encoding;

	/// <summary>
	/// Set by each tag-13 record and otherwise kept between parses; an existing validator is reused
	/// when its Name matches the next record's name.
	/// </summary>
	private SignatureValidator signatureValidator;

	private List<ILicense> licenses;

	/// <summary>
	/// Assigned only at the end of a record read that reaches the signature, so a failed parse
	/// leaves the previous value in place.
	/// </summary>
	private byte[] signedData;

	private byte[] signature;

	/// <summary>
	/// Count of leading decoded bytes that act as the decryption key and are skipped before the
	/// records; zero turns decryption off and makes SignedData start at byte 0.
	/// </summary>
	private int headerLength;

	public SignatureValidator SignatureValidator => signatureValidator;

	public byte[] SignedData => signedData;

	public byte[] Signature => signature;

	public int HeaderLength
	{
		get
		{
			return headerLength;
		}
		set
		{
			headerLength = value;
		}
	}

	public IList<ILicense> Licenses => licenses;

	/// <summary>
	/// Explicit interface member that hands out the same list as Licenses.
	/// </summary>
	IEnumerable<ILicense> ILicenseKeyParser.Licenses => Licenses;

	/// <summary>
	/// Leaves the encoding null so NormalizeKey detects it from the first key.
	/// </summary>
	public LicenseKeyParser(ILicenseFactory factory)
		: this(factory, null)
	{
	}

	public LicenseKeyParser(ILicenseFactory factory, IKeyEncoding encoding)
	{
		HeaderLength = LicenseKey.DefaultHeaderLength;
		licenses = new List<ILicense>();
		this.factory = factory;
		this.encoding = encoding;
	}

	/// <summary>
	/// Records are collected in a fresh list, so Licenses keeps its old contents if anything
	/// throws. A LicenseException propagates unchanged; any other exception is passed through
	/// ExceptionWrapper first.
	/// </summary>
	public void Parse(string key)
	{
		if (key == null)
		{
			throw new ArgumentNullException(EncryptedStrings.Get("", 58881));
		}
		List<ILicense> list = new List<ILicense>();
		try
		{
			ParseCore(list, key);
			licenses = list;
		}
		catch (Exception ex)
		{
			if (!(ex is LicenseException))
			{
				throw ExceptionWrapper.Instance.Wrap(ex);
			}
			throw;
		}
	}

	private void ParseCore(List<ILicense> list, string key)
	{
		string normalizedKey = NormalizeKey(key);
		ReadRecords(list, normalizedKey);
	}

	/// <summary>
	/// For example, "AB-C\nD" becomes "ABCD". Compact encoding is tried first on the stripped text.
	/// The text encoding check runs on the raw key instead. If neither accepts, error code 3 is
	/// thrown.
	/// </summary>
	private string NormalizeKey(string key)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < key.Length; i++)
		{
			char c = key[i];
			if (c == '-')
			{
				continue;
			}
			if (!char.IsControl(c))
			{
				stringBuilder.Append(c);
			}
		}
		string text = stringBuilder.ToString();
		if (encoding == null)
		{
			if (CompactKeyEncoding.CanDecode(text))
			{
				encoding = new CompactKeyEncoding();
			}
			else
			{
				if (!TextKeyEncoding.CanDecode(key))
				{
					throw new LicenseException(3);
				}
				encoding = new TextKeyEncoding();
			}
		}
		// An encoding that keeps '-' gets the raw key back untouched, control characters included,
		// rather than the stripped text.
		if (encoding.KeepsCharacter('-'))
		{
			return key;
		}
		return text;
	}

	/// <summary>
	/// Decodes the key, decrypts the body when a header is used, then reads tagged records until
	/// tag 0 or a compact license record. The signature read at the end fixes the length of
	/// SignedData.
	/// </summary>
	private void ReadRecords(IList<ILicense> list, string key)
	{
		byte[] array = encoding.Decode(key);
		// At least one byte must follow the header; with HeaderLength 4, a decoded array of 4
		// bytes or fewer is rejected.
		if (array.Length <= HeaderLength)
		{
			throw new LicenseException(3);
		}
		byte[] header = null;
		if (HeaderLength > 0)
		{
			header = new byte[HeaderLength];
			// The header is copied out first, so the key bytes are fixed before Decrypt touches
			// the array from offset HeaderLength onward.
			Array.Copy(array, header, HeaderLength);
			KeyCipher.Decrypt(array, header, HeaderLength, array.Length - HeaderLength);
		}
		using (LicenseBitReader reader = new LicenseBitReader(new MemoryStream(array)))
		{
			// Skips the header so the first 4-bit tag is read from the first body byte.
			reader.ReadBytes(HeaderLength);
			int recordType = (int)reader.ReadBits(4);
			// Placeholder target so attribute records that come before any license-start tag still
			// have a license to fill.
			LicenseKey license = new LicenseKey(key);
			// Starts true, so whatever license the first record leaves current (the placeholder or
			// a new one) goes into the list exactly once. An immediate tag 0 leaves the list
			// empty.
			bool pending = true;
			bool last = false;
			while (recordType != 0)
			{
				last = false;
				switch (recordType)
				{
				case 1:
					license = new LicenseKey(key);
					ReadLicenseV1(license, reader);
					pending = true;
					break;
				case 2:
					ReadProduct(license, reader);
					break;
				case 3:
					ReadLicensee(license, reader);
					break;
				case 4:
					ReadReseller(license, reader);
					break;
				case 5:
					ReadNote(license, reader);
					break;
				case 6:
					ReadProperty(license, reader);
					break;
				case 7:
					ReadComponent(license, reader);
					break;
				case 8:
					ReadConstraint(license, reader);
					break;
				case 9:
					license = new LicenseKey(key);
					ReadCompactLicense(license, reader);
					pending = true;
					// A compact license ends the record stream at once, so such a key carries one
					// compact license and nothing after it.
					last = true;
					break;
				case 10:
					ReadLicenseeV2(license, reader);
					break;
				case 11:
					ReadConstraintV2(license, reader);
					break;
				case 12:
					ReadProductV2(license, reader);
					break;
				case 13:
					ReadSignatureValidator(license, reader);
					break;
				case 14:
					license = new LicenseKey(key);
					ReadLicenseV2(license, reader);
					pending = true;
					break;
				// Any tag outside 1 to 14 aborts with the same code as a too-short key.
				default:
					throw new LicenseException(3);
				}
				if (pending)
				{
					list.Add(license);
					pending = false;
				}
				if (last)
				{
					break;
				}
				recordType = (int)reader.ReadBits(4);
			}
			// ReadSignature returns the aligned stream position where the signature starts. With
			// HeaderLength 4 and the signature at byte 40, SignedData is bytes 4 through 39, which
			// is 36 bytes.
			int signedLength = ReadSignature(license, reader) - HeaderLength;
			signedData = new byte[signedLength];
			Array.Copy(array, HeaderLength, signedData, 0, signedLength);
		}
	}

	/// <summary>
	/// A 4-bit presence mask precedes the fields, and the fields follow in bit order: id, issue
	/// date, expiration date, type. Absent fields keep whatever the new LicenseKey holds.
	/// </summary>
	private void ReadLicenseV1(LicenseKey license, LicenseBitReader reader)
	{
		int num = (int)reader.ReadBits(4);
		if (IsBitSet(num, 0))
		{
			license.Id = reader.ReadString();
		}
		if (IsBitSet(num, 1))
		{
			license.IssueDate = new DateTime?(reader.ReadDateTime());
		}
		if (IsBitSet(num, 2))
		{
			license.ExpirationDate = new DateTime?(reader.ReadDateTime());
		}
		if (IsBitSet(num, 3))
		{
			license.Type = reader.ReadString();
		}
	}

	/// <summary>
	/// Reads an 8-bit mask of which only bits 0 to 5 are consulted; bits 4 and 5 add the
	/// maintenance expiration date and an Int32 quantity after the V1 fields.
	/// </summary>
	private void ReadLicenseV2(LicenseKey license, LicenseBitReader reader)
	{
		int num = (int)reader.ReadBits(8);
		if (IsBitSet(num, 0))
		{
			license.Id = reader.ReadString();
		}
		if (IsBitSet(num, 1))
		{
			license.IssueDate = new DateTime?(reader.ReadDateTime());
		}
		if (IsBitSet(num, 2))
		{
			license.ExpirationDate = new DateTime?(reader.ReadDateTime());
		}
		if (IsBitSet(num, 3))
		{
			license.Type = reader.ReadString();
		}
		if (IsBitSet(num, 4))
		{
			license.MaintenanceExpirationDate = new DateTime?(reader.ReadDateTime());
		}
		if (IsBitSet(num, 5))
		{
			license.Quantity = new int?(reader.ReadInt32());
		}
	}

	/// <summary>
	/// The id is a compact number turned into its decimal string, and the expiration is read as a
	/// date rather than a date-time. Bit 2 produces a usage constraint carrying only Days.
	/// </summary>
	private void ReadCompactLicense(LicenseKey license, LicenseBitReader reader)
	{
		int num = (int)reader.ReadBits(4);
		if (IsBitSet(num, 0))
		{
			license.Id = reader.ReadCompactNumber().ToString();
		}
		if (IsBitSet(num, 1))
		{
			license.ExpirationDate = new DateTime?(reader.ReadDate());
		}
		UsageConstraint usageConstraint = new UsageConstraint();
		bool hasDays = IsBitSet(num, 2);
		if (hasDays)
		{
			usageConstraint.Days = new int?((int)reader.ReadCompactNumber());
		}
		if (hasDays)
		{
			license.Constraints.Add(usageConstraint);
		}
		if (IsBitSet(num, 3))
		{
			license.Type = reader.ReadString();
		}
	}

	/// <summary>
	/// All four strings are always present in the stream, in this order, even when empty. The
	/// product is recorded only if ProductInfo formats them to non-empty text.
	/// </summary>
	private void ReadProduct(LicenseKey license, LicenseBitReader reader)
	{
		string name = reader.ReadString();
		string edition = reader.ReadString();
		string text = new ProductInfo(name, edition)
		{
			Version = reader.ReadString(),
			Platform = reader.ReadString()
		}.ToString();
		if (!string.IsNullOrEmpty(text))
		{
			license.Products.Add(text);
		}
	}

	/// <summary>
	/// The name is always present; the 3-bit mask marks edition, version and platform, which follow
	/// in that order.
	/// </summary>
	private void ReadProductV2(LicenseKey license, LicenseBitReader reader)
	{
		int num = (int)reader.ReadBits(3);
		ProductInfo productInfo = new ProductInfo(reader.ReadString());
		if (IsBitSet(num, 0))
		{
			productInfo.Edition = reader.ReadString();
		}
		if (IsBitSet(num, 1))
		{
			productInfo.Version = reader.ReadString();
		}
		if (IsBitSet(num, 2))
		{
			productInfo.Platform = reader.ReadString();
		}
		string text = productInfo.ToString();
		if (!string.IsNullOrEmpty(text))
		{
			license.Products.Add(text);
		}
	}

	/// <summary>
	/// Replaces any licensee set earlier on the same license rather than merging fields.
	/// </summary>
	private void ReadLicensee(LicenseKey license, LicenseBitReader reader)
	{
		int num = (int)reader.ReadBits(4);
		ContactInfo contactInfo = new ContactInfo();
		if (IsBitSet(num, 0))
		{
			contactInfo.Name = reader.ReadString();
		}
		if (IsBitSet(num, 1))
		{
			contactInfo.Company = reader.ReadString();
		}
		if (IsBitSet(num, 2))
		{
			contactInfo.Email = reader.ReadString();
		}
		if (IsBitSet(num, 3))
		{
			contactInfo.Country = reader.ReadString();
		}
		license.Licensee = contactInfo;
	}

	/// <summary>
	/// Extends the V1 layout with bits 4 and 5 for an address string and a raw byte array.
	/// </summary>
	private void ReadLicenseeV2(LicenseKey license, LicenseBitReader reader)
	{
		int num = (int)reader.ReadBits(6);
		ContactInfo contactInfo = new ContactInfo();
		if (IsBitSet(num, 0))
		{
			contactInfo.Name = reader.ReadString();
		}
		if (IsBitSet(num, 1))
		{
			contactInfo.Company = reader.ReadString();
		}
		if (IsBitSet(num, 2))
		{
			contactInfo.Email = reader.ReadString();
		}
		if (IsBitSet(num, 3))
		{
			contactInfo.Country = reader.ReadString();
		}
		if (IsBitSet(num, 4))
		{
			contactInfo.Address = reader.ReadString();
		}
		if (IsBitSet(num, 5))
		{
			contactInfo.Data = reader.ReadByteArray();
		}
		license.Licensee = contactInfo;
	}

	/// <summary>
	/// The reseller is replaced, not merged, when several reseller records hit the same license.
	/// </summary>
	private void ReadReseller(LicenseKey license, LicenseBitReader reader)
	{
		int num = (int)reader.ReadBits(6);
		ResellerInfo resellerInfo = new ResellerInfo();
		if (IsBitSet(num, 0))
		{
			resellerInfo.Name = reader.ReadString();
		}
		if (IsBitSet(num, 1))
		{
			resellerInfo.Company = reader.ReadString();
		}
		if (IsBitSet(num, 2))
		{
			resellerInfo.Email = reader.ReadString();
		}
		if (IsBitSet(num, 3))
		{
			resellerInfo.Country = reader.ReadString();
		}
		if (IsBitSet(num, 4))
		{
			resellerInfo.Phone = reader.ReadString();
		}
		if (IsBitSet(num, 5))
		{
			resellerInfo.Website = reader.ReadString();
		}
		license.Reseller = resellerInfo;
	}

	/// <summary>
	/// Empty notes are still consumed from the stream but not stored.
	/// </summary>
	private void ReadNote(LicenseKey license, LicenseBitReader reader)
	{
		string text = reader.ReadString();
		if (!string.IsNullOrEmpty(text))
		{
			license.Notes.Add(text);
		}
	}

	/// <summary>
	/// Without their mask bits, the description stays null and the name stays empty. The value is
	/// always present as a byte array and decoded as UTF-8. The factory, when given, builds the
	/// property object instead of the base class.
	/// </summary>
	private void ReadProperty(LicenseKey license, LicenseBitReader reader)
	{
		int num = (int)reader.ReadBits(2);
		string description = null;
		if (IsBitSet(num, 0))
		{
			description = reader.ReadString();
		}
		string name = string.Empty;
		if (IsBitSet(num, 1))
		{
			name = reader.ReadString();
		}
		byte[] bytes = reader.ReadByteArray();
		string value = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
		LicenseProperty property = null;
		if (factory != null)
		{
			property = factory.CreateProperty(name);
		}
		else
		{
			property = new LicenseProperty(name);
		}
		property.Value = value;
		property.Description = description;
		license.Properties.Add(property);
	}

	/// <summary>
	/// Here the 5-bit mask comes before the always-present name, and the optional fields follow it
	/// in bit order.
	/// </summary>
	private void ReadComponent(LicenseKey license, LicenseBitReader reader)
	{
		int num = (int)reader.ReadBits(5);
		string name = reader.ReadString();
		LicensedComponent item = null;
		item = ((factory != null) ? factory.CreateComponent(name) : new LicensedComponent(name));
		if (IsBitSet(num, 0))
		{
			item.Description = reader.ReadString();
		}
		if (IsBitSet(num, 1))
		{
			item.ExpirationDate = new DateTime?(reader.ReadDateTime());
		}
		if (IsBitSet(num, 2))
		{
			item.Version = reader.ReadString();
		}
		if (IsBitSet(num, 3))
		{
			item.PublicKey = reader.ReadByteArray();
		}
		if (IsBitSet(num, 4))
		{
			item.Hash = reader.ReadByteArray();
		}
		license.Components.Add(item);
	}

	/// <summary>
	/// A 3-bit kind selects the constraint reader. Kind 0 reads nothing further and adds no
	/// constraint.
	/// </summary>
	private void ReadConstraint(LicenseKey license, LicenseBitReader reader)
	{
		LicenseConstraint item = null;
		int num = (int)reader.ReadBits(3);
		switch (num)
		{
		case 1:
			item = ReadComputerConstraint(reader);
			break;
		case 2:
			item = ReadNetworkConstraint(reader);
			break;
		case 3:
			item = ReadHardwareConstraint(reader);
			break;
		case 4:
			item = ReadUsageConstraint(reader);
			break;
		case 5:
			item = ReadEnvironmentConstraint(reader);
			break;
		case 6:
			item = ReadEnvironmentConstraintV2(reader);
			break;
		case 7:
			item = ReadCustomConstraint(reader);
			break;
		}
		if (item != null)
		{
			license.Constraints.Add(item);
		}
	}

	private void ReadConstraintV2(LicenseKey license, LicenseBitReader reader)
	{
		LicenseConstraint item = null;
		int num = (int)reader.ReadBits(3);
		switch (num)
		{
		case 1:
			item = ReadComputerConstraint(reader);
			break;
		case 2:
			item = ReadNetworkConstraint(reader);
			break;
		case 3:
			item = ReadHardwareConstraint(reader);
			break;
		case 4:
			item = ReadUsageConstraint(reader);
			break;
		case 5:
			item = ReadEnvironmentConstraint(reader);
			break;
		case 6:
			item = ReadEnvironmentConstraintV2(reader);
			break;
		case 7:
			item = ReadCustomConstraint(reader);
			break;
		}
		if (item != null)
		{
			license.Constraints.Add(item);
		}
	}

	/// <summary>
	/// Bit 0 of every constraint mask marks the shared base fields, which come before the
	/// type-specific ones.
	/// </summary>
	private LicenseConstraint ReadComputerConstraint(LicenseBitReader reader)
	{
		ComputerConstraint computerConstraint = new ComputerConstraint();
		int num = (int)reader.ReadBits(3);
		if (IsBitSet(num, 0))
		{
			ReadConstraintBase(reader, computerConstraint);
		}
		if (IsBitSet(num, 1))
		{
			computerConstraint.ComputerName = reader.ReadString();
		}
		if (IsBitSet(num, 2))
		{
			computerConstraint.DomainName = reader.ReadString();
		}
		return computerConstraint;
	}

	private LicenseConstraint ReadNetworkConstraint(LicenseBitReader reader)
	{
		NetworkConstraint networkConstraint = new NetworkConstraint();
		int num = (int)reader.ReadBits(3);
		if (IsBitSet(num, 0))
		{
			ReadConstraintBase(reader, networkConstraint);
		}
		if (IsBitSet(num, 1))
		{
			networkConstraint.Address = reader.ReadString();
		}
		if (IsBitSet(num, 2))
		{
			networkConstraint.Mask = reader.ReadString();
		}
		return networkConstraint;
	}

	private LicenseConstraint ReadHardwareConstraint(LicenseBitReader reader)
	{
		HardwareConstraint hardwareConstraint = new HardwareConstraint();
		int num = (int)reader.ReadBits(3);
		if (IsBitSet(num, 0))
		{
			ReadConstraintBase(reader, hardwareConstraint);
		}
		if (IsBitSet(num, 1))
		{
			hardwareConstraint.HardwareId = reader.ReadString();
		}
		if (IsBitSet(num, 2))
		{
			hardwareConstraint.HardwareData = reader.ReadByteArray();
		}
		return hardwareConstraint;
	}

	/// <summary>
	/// The counts are compact numbers cast to int, and the duration is a raw Int64 tick count.
	/// </summary>
	private LicenseConstraint ReadUsageConstraint(LicenseBitReader reader)
	{
		UsageConstraint usageConstraint = new UsageConstraint();
		int num = (int)reader.ReadBits(6);
		if (IsBitSet(num, 0))
		{
			ReadConstraintBase(reader, usageConstraint);
		}
		if (IsBitSet(num, 1))
		{
			usageConstraint.Days = new int?((int)reader.ReadCompactNumber());
		}
		if (IsBitSet(num, 2))
		{
			usageConstraint.Executions = new int?((int)reader.ReadCompactNumber());
		}
		if (IsBitSet(num, 3))
		{
			usageConstraint.Instances = new int?((int)reader.ReadCompactNumber());
		}
		if (IsBitSet(num, 4))
		{
			usageConstraint.Duration = new TimeSpan?(TimeSpan.FromTicks(reader.ReadInt64()));
		}
		if (IsBitSet(num, 5))
		{
			usageConstraint.Scope = reader.ReadString();
		}
		return usageConstraint;
	}

	private LicenseConstraint ReadEnvironmentConstraint(LicenseBitReader reader)
	{
		EnvironmentConstraint environmentConstraint = new EnvironmentConstraint();
		int num = (int)reader.ReadBits(3);
		if (IsBitSet(num, 0))
		{
			ReadConstraintBase(reader, environmentConstraint);
		}
		if (IsBitSet(num, 1))
		{
			// The stored Boolean picks one of two fixed environment strings instead of carrying
			// the text itself.
			environmentConstraint.Environment = (reader.ReadBoolean() ? EncryptedStrings.Get("", 61621) : EncryptedStrings.Get("", 59015));
		}
		if (IsBitSet(num, 2))
		{
			environmentConstraint.Required = new bool?(reader.ReadBoolean());
		}
		return environmentConstraint;
	}

	private LicenseConstraint ReadEnvironmentConstraintV2(LicenseBitReader reader)
	{
		EnvironmentConstraint environmentConstraint = new EnvironmentConstraint();
		int num = (int)reader.ReadBits(4);
		if (IsBitSet(num, 0))
		{
			ReadConstraintBase(reader, environmentConstraint);
		}
		if (IsBitSet(num, 1))
		{
			// The same Boolean-to-string choice as the V1 reader, but drawing on a different pair
			// of stored strings.
			environmentConstraint.Environment = (reader.ReadBoolean() ? EncryptedStrings.Get("", 63173) : EncryptedStrings.Get("", 62670));
		}
		if (IsBitSet(num, 2))
		{
			environmentConstraint.Required = new bool?(reader.ReadBoolean());
		}
		if (IsBitSet(num, 3))
		{
			environmentConstraint.Version = reader.ReadString();
		}
		return environmentConstraint;
	}

	/// <summary>
	/// The type name must be non-empty (code 10), and the factory must recognise it. The payload is
	/// present only for IBinarySerializable constraints: an Int32 length, then after byte alignment
	/// that many bytes handed to the constraint. A length of zero or less reads nothing more.
	/// </summary>
	private LicenseConstraint ReadCustomConstraint(LicenseBitReader reader)
	{
		string text = reader.ReadString();
		if (text.Length == 0)
		{
			throw new LicenseException(10);
		}
		LicenseConstraint constraint = factory.CreateConstraint(text);
		if (constraint == null)
		{
			throw new LicenseException(string.Format(EncryptedStrings.Get("", 59967), text));
		}
		if (constraint is IBinarySerializable serializable)
		{
			int length = reader.ReadInt32();
			if (length > 0)
			{
				reader.AlignToByte();
				using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(reader.ReadBytes(length))))
				{
					serializable.Read(binaryReader);
				}
			}
		}
		return constraint;
	}

	/// <summary>
	/// Bit 1's Boolean is read only to move the reader past it; its value is not stored.
	/// </summary>
	private void ReadConstraintBase(LicenseBitReader reader, LicenseConstraint constraint)
	{
		int num = (int)reader.ReadBits(3);
		if (IsBitSet(num, 0))
		{
			constraint.Description = reader.ReadString();
		}
		if (IsBitSet(num, 1))
		{
			reader.ReadBoolean();
		}
		if (IsBitSet(num, 2))
		{
			constraint.ExpirationDate = new DateTime?(reader.ReadDateTime());
		}
	}

	/// <summary>
	/// A current validator is reused when its name matches; otherwise the factory builds one, and a
	/// missing result raises NotSupportedException. Either way, the stream's parameters are loaded
	/// into it before it becomes the stored validator.
	/// </summary>
	private void ReadSignatureValidator(LicenseKey license, LicenseBitReader reader)
	{
		string name = reader.ReadString();
		SignatureValidator validator = SignatureValidator;
		if (validator != null && validator.Name != name)
		{
			validator = null;
		}
		if (validator == null)
		{
			validator = CreateSignatureValidator(name);
		}
		if (validator == null)
		{
			throw new NotSupportedException(string.Format(EncryptedStrings.Get("", 60167), name));
		}
		LoadValidatorParameters(validator, reader);
		signatureValidator = validator;
	}

	/// <summary>
	/// Validators that are not IBinarySerializable consume no bytes here. Others align to a byte,
	/// read a byte array and deserialize it, and an empty array leaves them as they were.
	/// </summary>
	private static void LoadValidatorParameters(SignatureValidator validator, LicenseBitReader reader)
	{
		IBinarySerializable serializable = validator as IBinarySerializable;
		if (serializable == null)
		{
			return;
		}
		reader.AlignToByte();
		byte[] parameters = reader.ReadByteArray();
		if (parameters.Length == 0)
		{
			return;
		}
		using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(parameters)))
		{
			serializable.Read(binaryReader);
		}
	}

	private SignatureValidator CreateSignatureValidator(string name)
	{
		if (factory == null)
		{
			return null;
		}
		return factory.CreateSignatureValidator(name);
	}

	/// <summary>
	/// Aligning first puts the signature on a byte boundary, so the returned position is a
	/// whole-byte offset into the decoded array.
	/// </summary>
	private int ReadSignature(LicenseKey license, LicenseBitReader reader)
	{
		reader.AlignToByte();
		int result = (int)reader.BaseStream.Position;
		signature = reader.ReadByteArray();
		return result;
	}

	/// <summary>
	/// Tests one bit of a presence mask; for flags 5 (binary 101), bits 0 and 2 are set and bit 1
	/// is not.
	/// </summary>
	private static bool IsBitSet(int flags, int bit)
	{
		return (flags & (1 << bit)) != 0;
	}
}
