/*
 * Serializes a list of license objects into a tagged bit stream and builds the final license bytes
 * from it. CreateLicenseData writes each license in turn. The first license that IsValidLicense
 * accepts is written as one compact record and ends the loop; every license before it is written
 * as a run of records, each opened by a 4-bit tag. After an end marker, the bytes so far are kept
 * as Data and the current SignatureData is appended. A non-empty Rights buffer is then placed in
 * front and handed to BufferUtils.Encode. Most records start with a GetFlags bitmask whose set
 * bits say which optional values follow, in bit order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;

namespace Torsavex.Licensing
{
	/// <summary>
	/// Responsible for writing out license data.
	/// </summary>
	internal sealed class LicenseDataManager
	{
		#region Private Fields

		/// <summary>
		/// Bytes written up to and including the end marker, without the appended signature;
		/// replaced by each CreateLicenseData call that has at least one license.
		/// </summary>
		private byte[] _data;
		/// <summary>
		/// The final output: the stream with the signature appended, and with the rights prefix
		/// when Rights is non-empty.
		/// </summary>
		private byte[] _licenseData;
		/// <summary>
		/// May stay null; GetSignatureData turns null into an empty buffer before it is appended.
		/// </summary>
		private byte[] _signatureData;
		/// <summary>
		/// Prefix bytes that CreateLicenseData puts before the license stream when non-empty.
		/// </summary>
		private byte[] _rights;
		/// <summary>
		/// Decides the compact form (only an ECDsaSignature qualifies) and is described by the
		/// signature record written in the full form.
		/// </summary>
		private ISignatureProvider _signatureProvider;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets all the license data to sign.
		/// </summary>
		public byte[] Data
		{
			get { return _data; }
		}

		/// <summary>
		/// Gets the license data.
		/// </summary>
		public byte[] LicenseData
		{
			get { return _licenseData; }
		}

		/// <summary>
		/// Gets/sets the signature data.
		/// </summary>
		public byte[] SignatureData
		{
			get { return _signatureData; }
			set { _signatureData = value; }
		}

		/// <summary>
		/// Gets/sets the rights data.
		/// </summary>
		public byte[] Rights
		{
			get { return _rights; }
			set { _rights = value; }
		}

		/// <summary>
		/// Gets/sets the signature provider.
		/// </summary>
		public ISignatureProvider SignatureProvider
		{
			get { return _signatureProvider; }
			set { _signatureProvider = value; }
		}

		#endregion

		#region Constructors

		public LicenseDataManager()
		{
			// Starting as empty arrays lets Data and LicenseData be read before any write, and
			// lets the Length check on _rights run without a null test.
			_data = new byte[0];
			_licenseData = new byte[0];
			_rights = new byte[0];
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Creates/writes the license data.
		/// </summary>
		/// <param name="licenses"></param>
		internal void CreateLicenseData(IList<ILicense> licenses)
		{
			// An empty list writes nothing and keeps the previous Data and LicenseData.
			if (licenses.Count == 0)
				return;
			// MemoryStream.ToArray still works after the stream is closed, so the stream can also
			// be read after the using block.
			MemoryStream ms = new MemoryStream();
			using (var bitwriter = new BitWriter(ms))
			{
				bool written = false;
				foreach (var l in licenses)
				{
					// A false return means the license was written in full and the loop goes on;
					// true means a compact record was written and nothing more is added.
					written = WriteLicense(bitwriter, l);
					if (written)
						break;
				}
				// Tag 0 is written only when no compact record was written, so it follows the
				// full-form records.
				if (!written)
					bitwriter.WriteUInt32(0, 4);
				bitwriter.WriteEndMarker();
				// This snapshot stops at the end marker, so the signature buffer written next is
				// not part of Data.
				_data = ms.ToArray();
				byte[] signature = GetSignatureData();
				bitwriter.WriteBuffer(signature);
			}
			byte[] licenseData = ms.ToArray();
			if (_rights.Length > 0)
			{
				// For example, 16 rights bytes and a 100-byte stream give a 116-byte array whose
				// stream part starts at offset 16; Encode gets that offset and length along with
				// the rights bytes.
				byte[] data = new byte[_rights.Length + licenseData.Length];
				Array.Copy(_rights, data, _rights.Length);
				Array.Copy(licenseData, 0, data, _rights.Length, licenseData.Length);
				BufferUtils.Encode(data, _rights, _rights.Length, licenseData.Length);
				licenseData = data;
			}
			_licenseData = licenseData;
		}

		private byte[] GetSignatureData()
		{
			byte[] data = SignatureData;
			if (data == null)
				return new byte[0];
			return data;
		}

		private bool WriteLicense(BitWriter bitwriter, ILicense license)
		{
			// The same check decides both which form is written and the value returned to the
			// caller's loop.
			bool isValidLicense = IsValidLicense(license);
			if (isValidLicense)
			{
				WriteCompactLicense(bitwriter, license);
				return isValidLicense;
			}
			WriteLicenseHeader(bitwriter, license);
			return isValidLicense;
		}

		/// <summary>
		/// Writes the full form. The records always go out in this order, and each writer skips its
		/// record when the license has nothing for it.
		/// </summary>
		private void WriteLicenseHeader(BitWriter bitwriter, ILicense license)
		{
			// Support expiry date or sites force the tag-14 record, since only its 6-bit mask has
			// bits for them.
			if (HasExtendedValues(license))
				WriteExtendedLicenseValues(bitwriter, license);
			else
				WriteLicenseValues(bitwriter, license);
			WriteLicensee(bitwriter, license);
			WriteProduct(bitwriter, license);
			WriteAssemblies(bitwriter, license);
			WriteComponents(bitwriter, license);
			WriteFields(bitwriter, license);
			WriteFeatures(bitwriter, license);
			WriteRestrictions(bitwriter, license);
			WriteSignature(bitwriter, license);
		}

		/// <summary>
		/// Accepts a license for the compact form when it has no issue date, support date,
		/// licensee, assemblies, components, fields or features. It may have at most one
		/// restriction, which must be a trial restriction with no run count, run instances, expire
		/// date or run time. Its Id must be absent or parse as an int, its expiry year must be
		/// between 2000 and 2127, and the signature provider must be an ECDsaSignature.
		/// </summary>
		private bool IsValidLicense(ILicense license)
		{
			if (license.IssueDate != null)
				return false;
			if (license.SupportExpireDate != null)
				return false;
			if (license.Licensee != null)
				return false;
			if (license.Assemblies != null && license.Assemblies.Count > 0)
				return false;
			if (license.Components != null && license.Components.Count > 0)
				return false;
			if (license.Fields != null && license.Fields.Count > 0)
				return false;
			if (license.Features != null && license.Features.Count > 0)
				return false;
			if (license.Restrictions != null)
			{
				if (license.Restrictions.Count > 1)
					return false;
				if (license.Restrictions.Count == 1)
				{
					foreach (var r in license.Restrictions)
					{
						TrialRestriction tr = r as TrialRestriction;
						if (tr == null)
							return false;
						if (tr.RunCount != null || tr.RunInstances != null || tr.ExpireDate != null)
							return false;
						if (tr.RunTime != null)
							return false;
					}
				}
			}

			var id = license.Id;
			if (id != null)
			{
				int i;
				// For example, an Id of "42" keeps the compact form, while "A-42" forces the full
				// form.
				if (!int.TryParse(id, out i))
					return false;
			}

			if (license.ExpireDate != null)
			{
				DateTime dt = license.ExpireDate.Value;
				// The year range is enforced before the expiry date is written with
				// WriteCompactDate.
				if (dt.Year < 2000)
					return false;
				if (dt.Year > 2127)
					return false;
			}

			return _signatureProvider is ECDsaSignature;
		}

		private void WriteCompactLicense(BitWriter bitwriter, ILicense license)
		{
			// Tag 9 marks the compact record, which is followed by a 4-bit mask.
			bitwriter.WriteUInt32(9, 4);

			int id = 0;
			bool hasId = license.Id != null && int.TryParse(license.Id, out id);

			int expireDays = 0;
			bool hasExpireDays = false;
			var restrictions = license.Restrictions;
			if (restrictions != null && restrictions.Count != 0)
			{
				// Only the first trial restriction is looked at; if it has no ExpireDays, no days
				// value is written.
				foreach (var r in license.Restrictions)
				{
					TrialRestriction tr = r as TrialRestriction;
					if (tr == null)
						continue;
					if (tr.ExpireDays == null)
						break;
					hasExpireDays = true;
					expireDays = tr.ExpireDays.Value;
					break;
				}
			}

			// For example, Id "42", an expiry date, no trial days and Type "Pro" give flags 1 + 2
			// + 8 = 11.
			uint flags = GetFlags(
				hasId,
				license.ExpireDate != null,
				hasExpireDays,
				!string.IsNullOrEmpty(license.Type));

			bitwriter.WriteUInt32(flags, 4);

			if ((flags & 1) != 0)
				bitwriter.WriteVariableNumber((uint)id);
			if ((flags & 2) != 0)
				bitwriter.WriteCompactDate((DateTime)license.ExpireDate);
			if ((flags & 4) != 0)
				bitwriter.WriteVariableNumber((uint)expireDays);
			if ((flags & 8) != 0)
				bitwriter.WriteString(license.Type);
		}

		private bool HasExtendedValues(ILicense license)
		{
			if (license.SupportExpireDate != null)
				return true;
			if (license.Sites != null)
				return true;
			return false;
		}

		private static void WriteLicenseValues(BitWriter bitwriter, ILicense license)
		{
			uint flags = GetFlags(
				!string.IsNullOrEmpty(license.Id),
				license.IssueDate != null,
				license.ExpireDate != null,
				!string.IsNullOrEmpty(license.Type));

			// With every value empty, no tag-1 record is written at all.
			if (flags == 0)
				return;

			bitwriter.WriteUInt32(1, 4);
			bitwriter.WriteUInt32(flags, 4);

			if ((flags & 1) != 0)
				bitwriter.WriteString(license.Id);
			if ((flags & 2) != 0)
				bitwriter.WriteDateTime((DateTime)license.IssueDate);
			if ((flags & 4) != 0)
				bitwriter.WriteDateTime((DateTime)license.ExpireDate);
			if ((flags & 8) != 0)
				bitwriter.WriteString(license.Type);
		}

		private static void WriteExtendedLicenseValues(BitWriter bitwriter, ILicense license)
		{
			uint flags = GetFlags(
				!string.IsNullOrEmpty(license.Id),
				license.IssueDate != null,
				license.ExpireDate != null,
				!string.IsNullOrEmpty(license.Type),
				license.SupportExpireDate != null,
				license.Sites != null);

			if (flags == 0)
				return;

			bitwriter.WriteUInt32(14, 4);
			// The mask field is 8 bits wide, though only the low 6 bits are ever set here.
			bitwriter.WriteUInt32(flags, 8);

			if ((flags & 1) != 0)
				bitwriter.WriteString(license.Id);
			if ((flags & 2) != 0)
				bitwriter.WriteDateTime((DateTime)license.IssueDate);
			if ((flags & 4) != 0)
				bitwriter.WriteDateTime((DateTime)license.ExpireDate);
			if ((flags & 8) != 0)
				bitwriter.WriteString(license.Type);
			if ((flags & 16) != 0)
				bitwriter.WriteDateTime((DateTime)license.SupportExpireDate);
			if ((flags & 32) != 0)
				bitwriter.WriteInt32Var(license.Sites.Value);
		}

		private static void WriteLicensee(BitWriter bitwriter, ILicense license)
		{
			if (license.Licensee == null)
				return;
			Licensee licensee = license.Licensee;
			// A URL or non-empty Data selects tag 10 with a 6-bit mask; otherwise tag 3 with a
			// 4-bit mask.
			if (IsExtendedLicensee(licensee))
				WriteExtendedLicensee(bitwriter, licensee);
			else
				WriteSimpleLicensee(bitwriter, licensee);
		}

		private void WriteSignature(BitWriter bitwriter, ILicense license)
		{
			ISignatureProvider signatureProvider = _signatureProvider;
			if (signatureProvider == null)
				return;

			// Tag 13 is followed by the algorithm name, and then by serialized provider state only
			// when the provider implements ILicenseSerializable.
			bitwriter.WriteUInt32(13, 4);
			bitwriter.WriteString(signatureProvider.AlgorithmName);
			var serializable = signatureProvider as ILicenseSerializable;
			if (serializable == null)
				return;

			// The provider writes its state with a BinaryWriter into a separate buffer, which then
			// goes out after an end marker, the same pattern CreateLicenseData uses for the
			// signature.
			MemoryStream ms = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(ms))
			{
				serializable.Write(writer);
			}
			bitwriter.WriteEndMarker();
			bitwriter.WriteBuffer(ms.ToArray());
		}

		private void WriteRestrictions(BitWriter bitwriter, ILicense license)
		{
			if (license.Restrictions == null)
				return;
			foreach (var restriction in license.Restrictions)
				WriteRestriction(bitwriter, restriction);
		}

		/// <summary>
		/// Every record written here starts with tag 8 and a 3-bit kind: 4 trial, 3 hardware, 2
		/// domain, 1 beta, 5 or 6 usage, 7 custom. Any known kind whose mask is zero writes nothing
		/// at all.
		/// </summary>
		private void WriteRestriction(BitWriter bitwriter, Restriction value)
		{
			if (value is TrialRestriction)
			{
				TrialRestriction restriction = (TrialRestriction)value;
				// Bit 0 means the restriction has an Id or expire date, which are written first by
				// WriteLicenseComponentData.
				uint restrictionFlags = GetFlags(
					IsValidLicenseComponent(restriction),
					restriction.ExpireDays != null,
					restriction.RunCount != null,
					restriction.RunInstances != null,
					restriction.RunTime != null,
					!string.IsNullOrEmpty(restriction.Terms)
				);
				if (restrictionFlags != 0)
				{
					bitwriter.WriteUInt32(8, 4);
					bitwriter.WriteUInt32(4, 3);
					bitwriter.WriteUInt32(restrictionFlags, 6);
					if ((restrictionFlags & 1) != 0)
						WriteLicenseComponentData(bitwriter, restriction);
					if ((restrictionFlags & 2) != 0)
						bitwriter.WriteVariableNumber((uint)restriction.ExpireDays);
					if ((restrictionFlags & 4) != 0)
						bitwriter.WriteVariableNumber((uint)restriction.RunCount);
					if ((restrictionFlags & 8) != 0)
						bitwriter.WriteVariableNumber((uint)restriction.RunInstances);
					if ((restrictionFlags & 16) != 0)
						bitwriter.WriteInt64(restriction.RunTime.Value.Ticks);
					if ((restrictionFlags & 32) != 0)
						bitwriter.WriteString(restriction.Terms);
				}
				return;
			}

			if (value is HardwareRestriction)
			{
				HardwareRestriction restriction = (HardwareRestriction)value;
				uint restrictionFlags = GetFlags(
					IsValidLicenseComponent(restriction),
					!string.IsNullOrEmpty(restriction.HardwareKey),
					!BufferUtils.AreEmpty(restriction.Data)
				);
				if (restrictionFlags != 0)
				{
					bitwriter.WriteUInt32(8, 4);
					bitwriter.WriteUInt32(3, 3);
					bitwriter.WriteUInt32(restrictionFlags, 3);
					if ((restrictionFlags & 1) != 0)
						WriteLicenseComponentData(bitwriter, restriction);
					if ((restrictionFlags & 2) != 0)
						bitwriter.WriteString(restriction.HardwareKey);
					if ((restrictionFlags & 4) != 0)
						bitwriter.WriteBuffer(restriction.Data);
				}
				return;
			}

			if (value is DomainRestriction)
			{
				DomainRestriction restriction = (DomainRestriction)value;
				uint restrictionFlags = GetFlags(
					IsValidLicenseComponent(restriction),
					!string.IsNullOrEmpty(restriction.Domain),
					!string.IsNullOrEmpty(restriction.Role)
				);
				if (restrictionFlags != 0)
				{
					bitwriter.WriteUInt32(8, 4);
					bitwriter.WriteUInt32(2, 3);
					bitwriter.WriteUInt32(restrictionFlags, 3);
					if ((restrictionFlags & 1) != 0)
						WriteLicenseComponentData(bitwriter, restriction);
					if ((restrictionFlags & 2) != 0)
						bitwriter.WriteString(restriction.Domain);
					if ((restrictionFlags & 4) != 0)
						bitwriter.WriteString(restriction.Role);
				}
				return;
			}

			if (value is UsageRestriction)
			{
				UsageRestriction restriction = (UsageRestriction)value;
				// A process list switches the record to kind 6 with a 4-bit mask; without one it
				// keeps kind 5 and a 3-bit mask, so bit 3 cannot be set there.
				bool hasRunInVirtualEnvironment = !string.IsNullOrEmpty(restriction.ProcessList);
				bool writeFieldsCount = hasRunInVirtualEnvironment;
				string usage = restriction.Usage;
				uint restrictionFlags = GetFlags(
					IsValidLicenseComponent(restriction),
					!string.IsNullOrEmpty(usage),
					restriction.CanRunInVirtualEnvironment != null,
					hasRunInVirtualEnvironment
				);
				if (restrictionFlags != 0)
				{
					bitwriter.WriteUInt32(8, 4);
					bitwriter.WriteUInt32(writeFieldsCount ? (uint)6 : 5u, 3);
					bitwriter.WriteUInt32(restrictionFlags, writeFieldsCount ? 4 : 3);
					if ((restrictionFlags & 1) != 0)
						WriteLicenseComponentData(bitwriter, restriction);
					if ((restrictionFlags & 2) != 0)
						bitwriter.WriteBoolean(string.Equals("runtime", usage, StringComparison.OrdinalIgnoreCase));
					if ((restrictionFlags & 4) != 0)
						bitwriter.WriteBoolean((bool)restriction.CanRunInVirtualEnvironment);
					if ((restrictionFlags & 8) != 0)
						bitwriter.WriteString(restriction.ProcessList);
				}
				return;
			}

			if (value is BetaRestriction)
			{
				BetaRestriction restriction = (BetaRestriction)value;
				uint restrictionFlags = GetFlags(
					IsValidLicenseComponent(restriction),
					!string.IsNullOrEmpty(restriction.BuildType),
					!string.IsNullOrEmpty(restriction.RecentChanges)
				);
				if (restrictionFlags != 0)
				{
					bitwriter.WriteUInt32(8, 4);
					bitwriter.WriteUInt32(1, 3);
					bitwriter.WriteUInt32(restrictionFlags, 3);
					if ((restrictionFlags & 1) != 0)
						WriteLicenseComponentData(bitwriter, restriction);
					if ((restrictionFlags & 2) != 0)
						bitwriter.WriteString(restriction.BuildType);
					if ((restrictionFlags & 4) != 0)
						bitwriter.WriteString(restriction.RecentChanges);
				}
				return;
			}

			// Any other restriction type is written as kind 7 with its name. A length and payload
			// follow only for ILicenseSerializable restrictions, and a zero length is written with
			// no end marker or bytes.
			bitwriter.WriteUInt32(8, 4);
			bitwriter.WriteUInt32(7, 3);		// CustomType
			bitwriter.WriteString(value.Name);
			if (!(value is ILicenseSerializable))
				return;
			ILicenseSerializable serializable = (ILicenseSerializable)value;
			MemoryStream ms = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(ms))
				serializable.Write(writer);
			var buf = ms.ToArray();
			bitwriter.WriteInt32Var(buf.Length);
			if (buf.Length > 0)
			{
				bitwriter.WriteEndMarker();
				bitwriter.WriteBytes(buf);
			}
		}

		private static void WriteFeatures(BitWriter bitwriter, ILicense license)
		{
			if (license.Features == null)
				return;
			foreach (var feature in license.Features)
			{
				// The name is written unconditionally, so the mask covers only Id, expiry,
				// description, key and data, in that bit order.
				uint featureFlags = GetFlags(
					!string.IsNullOrEmpty(feature.Id),
					feature.ExpireDate != null,
					!string.IsNullOrEmpty(feature.Description),
					feature.Key != null && feature.Key.Length != 0,
					feature.Data != null && feature.Data.Length != 0
				);
				bitwriter.WriteUInt32(7, 4);
				bitwriter.WriteUInt32(featureFlags, 5);
				bitwriter.WriteString(feature.Name);

				if ((featureFlags & 1) != 0)
					bitwriter.WriteString(feature.Id);

				if ((featureFlags & 2) != 0)
					bitwriter.WriteDateTime((DateTime)feature.ExpireDate);

				if ((featureFlags & 4) != 0)
					bitwriter.WriteString(feature.Description);

				if ((featureFlags & 8) != 0)
					bitwriter.WriteBuffer(feature.Key);

				if ((featureFlags & 16) != 0)
					bitwriter.WriteBuffer(feature.Data);
			}
		}

		private static void WriteFields(BitWriter bitwriter, ILicense license)
		{
			if (license.Fields == null)
				return;
			foreach (var field in license.Fields)
			{
				uint fieldFlags = GetFlags(
					!string.IsNullOrEmpty(field.Id),
					!string.IsNullOrEmpty(field.Name)
				);

				// Tag 6 with a 2-bit mask. The value is always written, as UTF-8 bytes.
				bitwriter.WriteUInt32(6, 4);
				bitwriter.WriteUInt32(fieldFlags, 2);
				if ((fieldFlags & 1) != 0)
					bitwriter.WriteString(field.Id);
				if ((fieldFlags & 2) != 0)
					bitwriter.WriteString(field.Name);
				var bytes = System.Text.Encoding.UTF8.GetBytes(field.Value);
				bitwriter.WriteBuffer(bytes);
			}
		}

		private static void WriteComponents(BitWriter bitwriter, ILicense license)
		{
			if (license.Components == null)
				return;
			foreach (var component in license.Components)
			{
				// Each component name gets its own tag-5 record.
				bitwriter.WriteUInt32(5, 4);
				bitwriter.WriteString(component);
			}
		}

		private static void WriteAssemblies(BitWriter bitwriter, ILicense license)
		{
			if (license.Assemblies == null)
				return;
			foreach (var assembly in license.Assemblies)
			{
				// Each assembly string is split into name, public key token, version and culture.
				// The name is always written; the mask has bit 0 for the token, bit 1 for the
				// version and bit 2 for the culture.
				var a = AssemblyName.Parse(assembly);
				uint assemblyFlags = GetFlags(
					!string.IsNullOrEmpty(a.PublicKeyToken),
					!string.IsNullOrEmpty(a.Version),
					!string.IsNullOrEmpty(a.Culture)
				);
				bitwriter.WriteUInt32(12, 4);
				bitwriter.WriteUInt32(assemblyFlags, 3);
				bitwriter.WriteString(a.Name);

				if ((assemblyFlags & 1) != 0)
					bitwriter.WriteString(a.PublicKeyToken);

				if ((assemblyFlags & 2) != 0)
					bitwriter.WriteString(a.Version);

				if ((assemblyFlags & 4) != 0)
					bitwriter.WriteString(a.Culture);
			}
		}

		private static void WriteProduct(BitWriter bitwriter, ILicense license)
		{
			if (license.Product == null)
				return;
			var product = license.Product;
			uint productFlags = GetFlags(
				!string.IsNullOrEmpty(product.Id),
				!string.IsNullOrEmpty(product.Name),
				!string.IsNullOrEmpty(product.Version),
				!string.IsNullOrEmpty(product.Copyright),
				!string.IsNullOrEmpty(product.Url),
				!string.IsNullOrEmpty(product.Description)
			);
			// A product with every string empty writes no record.
			if (productFlags != 0)
			{
				bitwriter.WriteUInt32(4, 4);
				bitwriter.WriteUInt32(productFlags, 6);
				if ((productFlags & 1) != 0)
					bitwriter.WriteString(product.Id);
				if ((productFlags & 2) != 0)
					bitwriter.WriteString(product.Name);
				if ((productFlags & 4) != 0)
					bitwriter.WriteString(product.Version);
				if ((productFlags & 8) != 0)
					bitwriter.WriteString(product.Copyright);
				if ((productFlags & 16) != 0)
					bitwriter.WriteString(product.Url);
				if ((productFlags & 32) != 0)
					bitwriter.WriteString(product.Description);
			}
		}

		private static bool IsExtendedLicensee(Licensee licensee)
		{
			if (!string.IsNullOrEmpty(licensee.Url))
				return true;

			// A non-null but empty Data array does not make the licensee extended.
			if (licensee.Data != null)
				return licensee.Data.Length != 0;

			return false;
		}

		private static void WriteSimpleLicensee(BitWriter bitwriter, Licensee licensee)
		{
			bool hasId = !string.IsNullOrEmpty(licensee.Id);
			bool hasName = !string.IsNullOrEmpty(licensee.Name);
			bool hasContactInfo = !string.IsNullOrEmpty(licensee.ContactInfo);
			bool hasCompany = !string.IsNullOrEmpty(licensee.Company);

			var flags = GetFlags(
				hasId,
				hasName,
				hasContactInfo,
				hasCompany);

			if (flags == 0)
				return;

			bitwriter.WriteUInt32(3, 4);
			bitwriter.WriteUInt32(flags, 4);

			if ((flags & 1) != 0)
				bitwriter.WriteString(licensee.Id);

			if ((flags & 2) != 0)
				bitwriter.WriteString(licensee.Name);

			if ((flags & 4) != 0)
				bitwriter.WriteString(licensee.ContactInfo);

			if ((flags & 8) != 0)
				bitwriter.WriteString(licensee.Company);
		}

		private static void WriteExtendedLicensee(BitWriter bitwriter, Licensee licensee)
		{
			bool hasId = !string.IsNullOrEmpty(licensee.Id);
			bool hasName = !string.IsNullOrEmpty(licensee.Name);
			bool hasContactInfo = !string.IsNullOrEmpty(licensee.ContactInfo);
			bool hasCompany = !string.IsNullOrEmpty(licensee.Company);
			bool hasUrl = !string.IsNullOrEmpty(licensee.Url);
			bool hasData = licensee.Data != null && licensee.Data.Length != 0;

			var flags = GetFlags(
				hasId,
				hasName,
				hasContactInfo,
				hasCompany,
				hasUrl,
				hasData);

			if (flags == 0)
				return;

			bitwriter.WriteUInt32(10, 4);
			bitwriter.WriteUInt32(flags, 6);

			if ((flags & 1) != 0)
				bitwriter.WriteString(licensee.Id);

			if ((flags & 2) != 0)
				bitwriter.WriteString(licensee.Name);

			if ((flags & 4) != 0)
				bitwriter.WriteString(licensee.ContactInfo);

			if ((flags & 8) != 0)
				bitwriter.WriteString(licensee.Company);

			if ((flags & 16) != 0)
				bitwriter.WriteString(licensee.Url);

			if ((flags & 32) != 0)
				bitwriter.WriteBuffer(licensee.Data);
		}

		/// <summary>
		/// Decides bit 0 of each restriction mask, so a restriction with only an Id or only an
		/// expire date still produces a record.
		/// </summary>
		private bool IsValidLicenseComponent(Restriction restriction)
		{
			bool hasId = !string.IsNullOrEmpty(restriction.Id);
			if (hasId)
				return true;
			return restriction.ExpireDate != null;
		}

		private void WriteLicenseComponentData(BitWriter bitwriter, Restriction restriction)
		{
			bool writeId = !string.IsNullOrEmpty(restriction.Id);
			// The name bit is always clear, so the 3-bit mask is only 1, 4 or 5: for example, an
			// Id alone gives 1 and an expire date alone gives 4.
			const bool writeName = false;
			bool writeExpireDate = restriction.ExpireDate != null;
			var restrictionFlags = GetFlags(
				writeId,
				writeName,
				writeExpireDate
			);
			bitwriter.WriteUInt32(restrictionFlags, 3);
			if ((restrictionFlags & 1) != 0)
				bitwriter.WriteString(restriction.Id);
			if ((restrictionFlags & 4) != 0)
				bitwriter.WriteDateTime((DateTime)restriction.ExpireDate);
		}
	
		/// <summary>
		/// Packs values[0] into bit 0, values[1] into bit 1, and so on, walking from the last value
		/// down and shifting left. For example, (true, false, true): i = 2 gives 1, i = 1 gives 2,
		/// and i = 0 gives 4 | 1 = 5. A uint holds at most 32 values.
		/// </summary>
		private static uint GetFlags(params bool[] values)
		{
			uint result = 0;
			for (int i = values.Length - 1; i >= 0; i--)
			{
				result <<= 1;
				result |= (values[i] ? (uint)1 : 0);
			}
			return result;
		}
		#endregion
	}
}
