/*
 * Holds licensing helpers, which share no state with each other. VersionPattern parses a dotted
 * pattern such as "1.*.3" and tests concrete versions against it, with -1 meaning any value.
 * RestrictionCollection stores restrictions keyed by name and stamps its license onto each one it
 * stores. LicenseMessages turns a status or signature algorithm into user-facing text.
 * StrongNamePublicKey reads a fixed-layout binary key blob into exponent and modulus bytes and
 * writes the same layout back.
 */
namespace Torsavex.Licensing
{
	using System;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.IO;

	/// <summary>
	/// A version pattern made of up to four parts.  Each part may be an asterisk (*), in which case any value
	/// of that part is allowed.
	/// </summary>
	
	internal sealed class VersionPattern
	{
		/// <summary>
		/// -1 means any major value; a null minor, build or revision means the pattern never named
		/// that part, so any value matches it.
		/// </summary>
		private int major;
		private int? minor;
		private int? build;
		private int? revision;

		/// <summary>
		/// Returns a new instance of a <see cref="VersionPattern"/> if the supplied version is syntactically valid.
		/// </summary>
		
		public static bool TryParse(string value, out VersionPattern pattern)
		{
			pattern = null;

			if (string.IsNullOrEmpty(value))
				return false;

			// Each part must parse through ParsePart, or the whole pattern fails. For "1.*.3" this
			// gives major 1, minor -1, build 3 and a null revision. Parts after the fourth are not
			// examined.
			string[] parts = value.Split(new char[] { '.' });
			int count = parts.Length;
			int? majorPart = default(int?);

			if (!(count > 0
				&& (majorPart = ParsePart(parts[0])).HasValue)) return false;

			if (count > 1)
			{
				int? minorPart;

				if ((minorPart = ParsePart(parts[1])).HasValue)
				{
					if (count > 2)
					{
						int? buildPart;

						if ((buildPart = ParsePart(parts[2])).HasValue)
						{
							if (count > 3)
							{
								int? revisionPart;

								if ((revisionPart = ParsePart(parts[3])).HasValue)
								{
									pattern = new VersionPattern(majorPart.Value, minorPart.Value, buildPart.Value, revisionPart.Value);
									return true;
								}
							}
							else
							{
								pattern = new VersionPattern(majorPart.Value, minorPart.Value, buildPart.Value);
								return true;
							}
						}
					}
					else
					{
						pattern = new VersionPattern(majorPart.Value, minorPart.Value);
						return true;
					}
				}
			}
			else
			{
				pattern = new VersionPattern(majorPart.Value);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Indicates whether the supplied string is a valid representation of this object.
		/// </summary>
		
		public bool IsMatch(string version)
		{
			if (version == null)
				throw new ArgumentNullException("version");

			Version parsed;
			// A string that Version.TryParse rejects gives false rather than an exception.
			if (Version.TryParse(version, out parsed))
			{
				if (IsMatch(parsed))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Indicates whether the specified version is a valid representation of this object.
		/// </summary>
		
		public bool IsMatch(Version version)
		{
			if (version == null)
				throw new ArgumentNullException("value");

			// Version leaves unstated parts at -1. So pattern "1.2.3" rejects "1.2", because its
			// build -1 differs from 3, while pattern "1.2.*" accepts it.
			if (major != -1 && version.Major != major)
				return false;

			if (minor.HasValue)
			{
				switch (minor.Value)
				{
					case -1:
						break;
					default:
						if (minor.Value != version.Minor)
							return false;
						break;
				}
			}

			if (build.HasValue && build.Value != -1 && build.Value != version.Build)
				return false;

			if (revision.HasValue && revision.Value != -1 && revision.Value != version.Revision)
				return false;

			return true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VersionPattern"/> class.  The other parts allow any value.
		/// </summary>
		
		public VersionPattern(int major)
		{
			// -1 is the wildcard produced by "*"; anything lower is rejected.
			if (major < -1)
				throw new ArgumentOutOfRangeException("major");

			this.major = major;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VersionPattern"/> class.  The other parts allow any value.
		/// </summary>
		
		public VersionPattern(int major, int minor)
		{
			if (major < -1)
				throw new ArgumentOutOfRangeException("major");

			if (minor < -1)
				throw new ArgumentOutOfRangeException("minor");

			this.major = major;
			this.minor = minor;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VersionPattern"/> class.  The revision allows any value.
		/// </summary>
		
		public VersionPattern(int major, int minor, int build)
		{
			if (major < -1)
				throw new ArgumentOutOfRangeException("major");

			if (minor < -1)
				throw new ArgumentOutOfRangeException("minor");

			if (build < -1)
				throw new ArgumentOutOfRangeException("build");

			this.major = major;
			this.build = build;
			this.minor = minor;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VersionPattern"/> class.
		/// </summary>
		
		public VersionPattern(int major, int minor, int build, int revision)
		{
			if (major < -1)
				throw new ArgumentOutOfRangeException("major");

			if (minor < -1)
				throw new ArgumentOutOfRangeException("minor");

			if (build < -1)
				throw new ArgumentOutOfRangeException("build");

			if (revision < -1)
				throw new ArgumentOutOfRangeException("revision");

			this.major = major;
			this.minor = minor;
			this.revision = revision;
			this.build = build;
		}

		/// <summary>
		/// Returns -1 for "*", the number for a non-negative integer, and null otherwise. Because
		/// "-1" parses to a negative number, it is refused, so a wildcard can only come from "*".
		/// Invariant parsing keeps the result independent of the current culture.
		/// </summary>
		private static int? ParsePart(string part)
		{
			if (part == "*")
				return -1;

			int number;
			if (int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
			{
				if (number >= 0)
					return number;
			}

			return default(int?);
		}
	}

	internal sealed class RestrictionCollection : KeyedCollection<string, Restriction>
	{
		/// <summary>
		/// Assigned to every restriction added or replaced through this collection.
		/// </summary>
		private ILicense license;

		
		public ILicense License
		{
			get
			{
				return license;
			}
		}

		
		public RestrictionCollection(ILicense license)
		{
			this.license = license;
		}

		
		public Restriction Find(string name)
		{
			// KeyedCollection only builds its lookup dictionary once an item is added, so an empty
			// collection needs this check before the lookup.
			if (this.Dictionary != null)
			{
				Restriction restriction;
				if (this.Dictionary.TryGetValue(name, out restriction))
					return restriction;
			}

			return null;
		}

		
		/// <summary>
		/// Restrictions are keyed by Name, so adding two restrictions with the same name throws.
		/// </summary>
		protected override string GetKeyForItem(Restriction item)
		{
			return item.Name;
		}

		
		/// <summary>
		/// The license is stamped before the base insert, so the item already carries it once it is
		/// stored and indexed.
		/// </summary>
		protected override void InsertItem(int index, Restriction item)
		{
			if (item != null)
				item.License = License;

			base.InsertItem(index, item);
		}

		
		protected override void SetItem(int index, Restriction item)
		{
			if (item != null)
				item.License = License;

			base.SetItem(index, item);
		}
	}

	internal static class LicenseMessages
	{
		public static string GetStatusMessage(LicenseStatus status)
		{
			switch (status)
			{
				case LicenseStatus.InternalError:
					return "An internal error occurred.  Please contact support";
				case LicenseStatus.TimeRollback:
					return "An invalid system clock was detected";
				case LicenseStatus.LicenseExpired:
					return "The license has expired";
				case LicenseStatus.BadLicenseFormat:
					return "The license is corrupt";
				case LicenseStatus.AssemblyNotLicensed:
					return "The component is not licensed";
				case LicenseStatus.AssemblyNotSigned:
					return "The component is not signed";
				case LicenseStatus.NoSignature:
					return "The license is not signed";
				case LicenseStatus.NoPublicKey:
					return "The public key is missing";
				case LicenseStatus.InvalidSignature:
					return "The signature is invalid";
				case LicenseStatus.BadRestrictionFormat:
					return "Some parameters of the license are corrupt";
				case LicenseStatus.InvalidRestriction:
					return "Some license parameters are invalid";
				case LicenseStatus.RestrictionExpired:
					return "Some license parameters have expired";
				case LicenseStatus.ComponentNotLicensed:
					return "The specified component is not licensed";
				case LicenseStatus.MultipleLicenseValidationErrors:
					return "Multiple validation errors were detected";
				// Valid, and any status not listed, has no message and yields an empty string.
				case LicenseStatus.Valid:
				default:
					break;
			}

			return string.Empty;
		}

		/// <summary>
		/// Only the two algorithm strings below have a message, and any other string yields an
		/// empty string. The args fill the {0} placeholder.
		/// </summary>
		public static string GetSignatureError(string algorithm, params object[] args)
		{
			string format = null;

			if (algorithm == "rsa-sha1")
				format = "The specified public key is not suitable for RSA-SHA1 signatures (made by '{0}').";
			else if (algorithm == "xmldsig-rsa-sha1")
				format = "The specified signature algorithm '{0}' is not supported.";

			if (format == null)
				return string.Empty;

			return string.Format(format, args);
		}
	}

	internal sealed class StrongNamePublicKey
	{
		private uint signatureAlgorithm;
		private uint hashAlgorithm;
		private byte[] modulus;
		private byte[] exponent;

		
		public byte[] Modulus
		{
			get
			{
				return modulus;
			}
		}

		public byte[] Exponent
		{
			get
			{
				return exponent;
			}
		}

		
		public StrongNamePublicKey()
		{
		}

		public StrongNamePublicKey(byte[] blob)
		{
			Read(new BinaryReader(new MemoryStream(blob)));
		}

		/// <summary>
		/// Reads fields in the same order that CreateBlob writes them, and rejects any header byte
		/// or value that differs from what CreateBlob writes. Running out of data raises an
		/// IOException, which is rethrown as InvalidOperationException, so callers see one
		/// exception type for bad input.
		/// </summary>
		private void Read(BinaryReader reader)
		{
			try
			{
				signatureAlgorithm = reader.ReadUInt32();
				hashAlgorithm = reader.ReadUInt32();
				// This length field is skipped, and the modulus size is taken from the bit length
				// read further down.
				reader.ReadInt32();

				if (reader.ReadByte() != 0x06)
					throw new InvalidOperationException("Unknown");
				if (reader.ReadByte() != 0x02)
					throw new InvalidOperationException("Unknown");
				reader.ReadUInt16();
				if (reader.ReadUInt32() != 0x00002400)
					throw new InvalidOperationException("Unknown");
				if (reader.ReadUInt32() != 0x31415352)
					throw new InvalidOperationException("Unknown");

				uint bitLength = reader.ReadUInt32();
				exponent = wohvulss.rmjbtvth(reader, 4);
				// The bit length sets the modulus size: 1024 bits gives 128 bytes.
				modulus = wohvulss.rmjbtvth(reader, (int)(bitLength / 8));
			}
			catch (IOException ex)
			{
				throw new InvalidOperationException("The public key format is invalid", ex);
			}
		}

		public byte[] ToArray()
		{
			return CreateBlob(signatureAlgorithm, hashAlgorithm, modulus, exponent);
		}

		
		/// <summary>
		/// The signature algorithm value is written twice, once in the outer header and once in the
		/// inner one. Read checks the inner copy against this same constant, so any other value is
		/// refused up front.
		/// </summary>
		internal static byte[] CreateBlob(uint signatureAlgorithm, uint hashAlgorithm, byte[] modulus, byte[] exponent)
		{
			if (signatureAlgorithm != 0x00002400)
				throw new ArgumentException("Unexpected blob type");

			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);

			writer.Write(signatureAlgorithm);
			writer.Write(hashAlgorithm);
			// For a 128-byte modulus this writes 148, and the bit length below becomes 1024.
			writer.Write(0x14 + modulus.Length);

			writer.Write((byte)0x06);
			writer.Write((byte)0x02);
			writer.Write((ushort)0x0000);

			writer.Write(signatureAlgorithm);
			writer.Write(0x31415352u);
			writer.Write(modulus.Length * 8);
			wohvulss.rmjbtvti(writer, exponent);
			wohvulss.rmjbtvti(writer, modulus);

			return stream.ToArray();
		}

		
		public override string ToString()
		{
			// Serializes the blob with ToArray first, so the text reflects the current fields.
			return wohvulss.rmjbtvtf(ToArray(), false);
		}
	}
}
