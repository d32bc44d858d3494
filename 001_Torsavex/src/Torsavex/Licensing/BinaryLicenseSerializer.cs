/*
 * Turns a list of license objects into a tagged bit stream and keeps two byte arrays: the license
 * bytes without the signature, and the final encoded output. Serialize walks the list and asks
 * WriteLicense for each entry. WriteLicense picks a short compact record when CanUseCompactFormat
 * allows it, or a full sequence of tagged records. Each record starts with a 4-bit tag and usually
 * a bit mask built by BuildFlags, and only the fields whose bit is set follow. After the licenses,
 * Serialize appends the signature bytes and can put Prefix in front of the whole result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
	internal sealed class BinaryLicenseSerializer
	{
		/// <summary>
		/// Bytes written up to the byte-aligned end of the license records, captured before the
		/// signature is appended, so it holds no signature bytes.
		/// </summary>
		private byte[] licenseData;
		/// <summary>
		/// Final output of Serialize: license bytes plus signature, with Prefix in front when
		/// Prefix is non-empty.
		/// </summary>
		private byte[] encodedData;
		private byte[] signature;
		private byte[] prefix;
		private ISignatureProvider signatureProvider;

		public byte[] LicenseData
		{
			get
			{
				return this.licenseData;
			}
		}

		public byte[] EncodedData
		{
			get
			{
				return this.encodedData;
			}
		}

		public byte[] Signature
		{
			get
			{
				return this.signature;
			}
			set
			{
				this.signature = value;
			}
		}

		/// <summary>
		/// Must not be null when Serialize runs on a non-empty list, because Serialize reads
		/// Prefix.Length.
		/// </summary>
		public byte[] Prefix
		{
			get
			{
				return this.prefix;
			}
			set
			{
				this.prefix = value;
			}
		}

		/// <summary>
		/// Also decides the compact format: CanUseCompactFormat returns true only when this is an
		/// ECDsaSignature.
		/// </summary>
		public ISignatureProvider SignatureProvider
		{
			get
			{
				return this.signatureProvider;
			}
			set
			{
				this.signatureProvider = value;
			}
		}

		/// <summary>
		/// Starts with empty arrays so LicenseData and EncodedData are never null before the first
		/// Serialize; Signature stays null, and GetSignatureBytes handles that.
		/// </summary>
		public BinaryLicenseSerializer()
		{
			this.licenseData = new byte[0];
			this.encodedData = new byte[0];
			this.Prefix = new byte[0];
		}

		internal void Serialize(IList<ILicense> licenses)
		{
			// An empty list returns at once and leaves LicenseData and EncodedData as they were
			// before the call.
			if (licenses.Count == 0)
			{
				return;
			}
			MemoryStream memoryStream = new MemoryStream();
			byte[] array;
			using (BitWriter writer = new BitWriter(memoryStream))
			{
				// Becomes true once a license has been written in the compact format. The loop
				// then stops, so any later licenses are not written. For [full, compact, full],
				// only the first two are written.
				bool flag = false;
				using (IEnumerator<ILicense> enumerator = licenses.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ILicense license = enumerator.Current;
						flag = this.WriteLicense(writer, license);
						if (flag)
						{
							break;
						}
					}
				}
				// A 4-bit zero tag closes the record list, but only when no compact record ended
				// it.
				if (!flag)
				{
					writer.WriteBits(0L, 4);
				}
				// Aligns before the snapshot so that LicenseData ends on a whole byte and the
				// signature buffer starts after it.
				writer.Align();
				this.licenseData = memoryStream.ToArray();
				writer.WriteBuffer(this.GetSignatureBytes());
			}
			array = memoryStream.ToArray();
			if (this.Prefix.Length != 0)
			{
				byte[] array2 = new byte[this.Prefix.Length + array.Length];
				Array.Copy(this.Prefix, array2, this.Prefix.Length);
				Array.Copy(array, 0, array2, this.Prefix.Length, array.Length);
				// ByteUtils.Encode is called on the combined buffer with the prefix, the offset
				// where the payload starts, and the payload length.
				ByteUtils.Encode(array2, this.Prefix, this.Prefix.Length, array.Length);
				array = array2;
			}
			this.encodedData = array;
		}

		/// <summary>
		/// Allows the compact record only when the license carries nothing that record cannot hold:
		/// no issue or support dates, no licensee, no assemblies, components, fields or features.
		/// At most one restriction is allowed, and it must be a TrialRestriction without RunCount,
		/// RunInstances, ExpireDate or RunTime. Id must be null or parse as an int. ExpireDate, if
		/// set, must fall in years 2000 through 2127, a span of 128 years. The signature provider
		/// must be an ECDsaSignature.
		/// </summary>
		private bool CanUseCompactFormat(ILicense license)
		{
			if (license.IssueDate.HasValue || license.SupportExpireDate.HasValue || license.Licensee != null)
			{
				return false;
			}
			if (license.Assemblies != null && license.Assemblies.Count > 0)
			{
				return false;
			}
			if (license.Components != null && license.Components.Count > 0)
			{
				return false;
			}
			if (license.Fields != null && license.Fields.Count > 0)
			{
				return false;
			}
			if (license.Features != null && license.Features.Count > 0)
			{
				return false;
			}
			if (license.Restrictions != null)
			{
				if (license.Restrictions.Count > 1)
				{
					return false;
				}
				if (license.Restrictions.Count == 1)
				{
					using (IEnumerator<Restriction> enumerator = license.Restrictions.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							TrialRestriction trialRestriction = enumerator.Current as TrialRestriction;
							if (trialRestriction == null)
							{
								return false;
							}
							if (trialRestriction.RunCount.HasValue || trialRestriction.RunInstances.HasValue || trialRestriction.ExpireDate.HasValue || trialRestriction.RunTime.HasValue)
							{
								return false;
							}
						}
					}
				}
			}
			string id = license.Id;
			int num;
			if (id == null || int.TryParse(id, out num))
			{
				if (license.ExpireDate != null)
				{
					DateTime value = license.ExpireDate.Value;
					if (value.Year < 2000 || value.Year > 2127)
					{
						return false;
					}
				}
				return this.SignatureProvider is ECDsaSignature;
			}
			return false;
		}

		/// <summary>
		/// Returns an empty array instead of null, so WriteBuffer always gets a buffer.
		/// </summary>
		private byte[] GetSignatureBytes()
		{
			byte[] array = this.Signature;
			if (array == null)
			{
				return new byte[0];
			}
			return array;
		}

		/// <summary>
		/// The return value tells Serialize whether this record ended the stream, which happens
		/// when the compact form was used.
		/// </summary>
		private bool WriteLicense(BitWriter writer, ILicense license)
		{
			bool flag = this.CanUseCompactFormat(license);
			if (flag)
			{
				this.WriteCompactLicense(writer, license);
				return flag;
			}
			this.WriteFullLicense(writer, license);
			return flag;
		}

		/// <summary>
		/// Writes tag 9 followed by a 4-bit mask. Bit 0 is a numeric Id, bit 1 ExpireDate, bit 2
		/// trial ExpireDays and bit 3 Type. Example: Id "42", Type "Pro" and no expiry give mask 1
		/// | 8 = 9.
		/// </summary>
		private void WriteCompactLicense(BitWriter writer, ILicense license)
		{
			bool flag = false;
			writer.WriteBits(9L, 4);
			int num = 0;
			bool flag2 = license.Id != null && int.TryParse(license.Id, out num);
			ICollection<Restriction> restrictions = license.Restrictions;
			int num2 = 0;
			// Takes ExpireDays from the first TrialRestriction only; when that restriction has no
			// ExpireDays, bit 2 stays clear.
			if (restrictions != null && restrictions.Count != 0)
			{
				using (IEnumerator<Restriction> enumerator = license.Restrictions.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TrialRestriction trialRestriction = enumerator.Current as TrialRestriction;
						if (trialRestriction != null)
						{
							if (trialRestriction.ExpireDays == null)
							{
								break;
							}
							flag = true;
							num2 = trialRestriction.ExpireDays.Value;
							break;
						}
					}
				}
			}
			int num3 = BuildFlags(new bool[]
			{
				flag2,
				license.ExpireDate != null,
				flag,
				!string.IsNullOrEmpty(license.Type)
			});
			writer.WriteBits(num3, 4);
			if ((num3 & 1) != 0)
			{
				// The int Id is cast to uint unchecked, so a parsed "-1" is written as 4294967295.
				writer.WriteUInt32((uint)num);
			}
			if ((num3 & 2) != 0)
			{
				// Uses WriteDate here, while the full records use WriteDateTime for the same
				// ExpireDate.
				writer.WriteDate(license.ExpireDate.Value);
			}
			if ((num3 & 4) != 0)
			{
				writer.WriteUInt32((uint)num2);
			}
			if ((num3 & 8) != 0)
			{
				writer.WriteString(license.Type);
			}
		}

		/// <summary>
		/// Record order is license info, licensee, product, assemblies, components, fields,
		/// features, restrictions, then signature provider. Empty parts write no record.
		/// </summary>
		private void WriteFullLicense(BitWriter writer, ILicense license)
		{
			if (this.HasExtendedInfo(license))
			{
				WriteExtendedLicenseInfo(writer, license);
			}
			else
			{
				WriteLicenseInfo(writer, license);
			}
			WriteLicensee(writer, license);
			WriteProduct(writer, license);
			WriteAssemblies(writer, license);
			WriteComponents(writer, license);
			WriteFields(writer, license);
			WriteFeatures(writer, license);
			this.WriteRestrictions(writer, license);
			this.WriteSignatureProvider(writer, license);
		}

		/// <summary>
		/// Either value moves the license info into the tag 14 record, which has an 8-bit mask
		/// instead of 4 bits.
		/// </summary>
		private bool HasExtendedInfo(ILicense license)
		{
			return license.SupportExpireDate != null || license.Sites != null;
		}

		/// <summary>
		/// Writes tag 13 and the algorithm name only when a provider is set. A provider that is
		/// also ILicenseSerializable writes its own state through a BinaryWriter into a separate
		/// stream. The writer is aligned, and that data follows as a buffer.
		/// </summary>
		private void WriteSignatureProvider(BitWriter writer, ILicense license)
		{
			ISignatureProvider signatureProvider = this.SignatureProvider;
			if (signatureProvider != null)
			{
				writer.WriteBits(13L, 4);
				writer.WriteString(signatureProvider.AlgorithmName);
				ILicenseSerializable licenseSerializable = signatureProvider as ILicenseSerializable;
				if (licenseSerializable != null)
				{
					MemoryStream memoryStream = new MemoryStream();
					using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
					{
						licenseSerializable.Write(binaryWriter);
					}
					writer.Align();
					writer.WriteBuffer(memoryStream.ToArray());
				}
			}
		}

		private void WriteRestrictions(BitWriter writer, ILicense license)
		{
			if (license.Restrictions == null)
			{
				return;
			}
			using (IEnumerator<Restriction> enumerator = license.Restrictions.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Restriction restriction = enumerator.Current;
					this.WriteRestriction(writer, restriction);
				}
			}
		}

		/// <summary>
		/// Each known restriction type writes tag 8, a 3-bit subtype, a mask and the flagged
		/// values. A known type whose mask is zero writes nothing at all, so it does not appear in
		/// the output. Subtypes are 4 trial, 3 hardware, 2 domain, 1 beta, 5 or 6 usage, and 7 for
		/// any other type.
		/// </summary>
		private void WriteRestriction(BitWriter writer, Restriction restriction)
		{
			if (restriction is TrialRestriction)
			{
				TrialRestriction trialRestriction = (TrialRestriction)restriction;
				int num = BuildFlags(new bool[]
				{
					this.HasRestrictionInfo(trialRestriction),
					trialRestriction.ExpireDays != null,
					trialRestriction.RunCount != null,
					trialRestriction.RunInstances != null,
					trialRestriction.RunTime != null,
					!string.IsNullOrEmpty(trialRestriction.Terms)
				});
				if (num != 0)
				{
					writer.WriteBits(8L, 4);
					writer.WriteBits(4L, 3);
					writer.WriteBits(num, 6);
					if ((num & 1) != 0)
					{
						this.WriteRestrictionInfo(writer, trialRestriction);
					}
					if ((num & 2) != 0)
					{
						writer.WriteUInt32((uint)trialRestriction.ExpireDays.Value);
					}
					if ((num & 4) != 0)
					{
						writer.WriteUInt32((uint)trialRestriction.RunCount.Value);
					}
					if ((num & 8) != 0)
					{
						writer.WriteUInt32((uint)trialRestriction.RunInstances.Value);
					}
					if ((num & 16) != 0)
					{
						// RunTime is stored as its TimeSpan tick count in 64 bits.
						writer.WriteInt64(trialRestriction.RunTime.Value.Ticks);
					}
					if ((num & 32) != 0)
					{
						writer.WriteString(trialRestriction.Terms);
						return;
					}
				}
			}
			else
			{
				if (restriction is HardwareRestriction)
				{
					HardwareRestriction hardwareRestriction = (HardwareRestriction)restriction;
					int num2 = BuildFlags(new bool[]
					{
						this.HasRestrictionInfo(hardwareRestriction),
						!string.IsNullOrEmpty(hardwareRestriction.HardwareKey),
						!ByteUtils.IsNullOrEmpty(hardwareRestriction.Data)
					});
					if (num2 != 0)
					{
						writer.WriteBits(8L, 4);
						writer.WriteBits(3L, 3);
						writer.WriteBits(num2, 3);
						if ((num2 & 1) != 0)
						{
							this.WriteRestrictionInfo(writer, hardwareRestriction);
						}
						if ((num2 & 2) != 0)
						{
							writer.WriteString(hardwareRestriction.HardwareKey);
						}
						if ((num2 & 4) != 0)
						{
							writer.WriteBuffer(hardwareRestriction.Data);
							return;
						}
					}
				}
				else
				{
					if (restriction is DomainRestriction)
					{
						DomainRestriction domainRestriction = (DomainRestriction)restriction;
						int num3 = BuildFlags(new bool[]
						{
							this.HasRestrictionInfo(domainRestriction),
							!string.IsNullOrEmpty(domainRestriction.Domain),
							!string.IsNullOrEmpty(domainRestriction.Role)
						});
						if (num3 != 0)
						{
							writer.WriteBits(8L, 4);
							writer.WriteBits(2L, 3);
							writer.WriteBits(num3, 3);
							if ((num3 & 1) != 0)
							{
								this.WriteRestrictionInfo(writer, domainRestriction);
							}
							if ((num3 & 2) != 0)
							{
								writer.WriteString(domainRestriction.Domain);
							}
							if ((num3 & 4) != 0)
							{
								writer.WriteString(domainRestriction.Role);
								return;
							}
						}
					}
					else
					{
						if (restriction is UsageRestriction)
						{
							UsageRestriction usageRestriction = (UsageRestriction)restriction;
							bool flag = !string.IsNullOrEmpty(usageRestriction.ProcessList);
							int num4 = BuildFlags(new bool[]
							{
								this.HasRestrictionInfo(usageRestriction),
								!string.IsNullOrEmpty(usageRestriction.Usage),
								usageRestriction.CanRunInVirtualEnvironment != null,
								flag
							});
							if (num4 != 0)
							{
								writer.WriteBits(8L, 4);
								// Subtype 6 means a process list follows and the mask has 4 bits.
								// Subtype 5 uses 3 bits, because bit 3 can only be set when the
								// process list is present.
								writer.WriteBits(flag ? 6 : 5, 3);
								writer.WriteBits(num4, flag ? 4 : 3);
								if ((num4 & 1) != 0)
								{
									this.WriteRestrictionInfo(writer, usageRestriction);
								}
								if ((num4 & 2) != 0)
								{
									// Usage is not written as text. Only a boolean is stored:
									// whether Usage equals the value returned by
									// StringDecryptor.Decrypt, ignoring case.
									writer.WriteBoolean(string.Equals(StringDecryptor.Decrypt("Á¨ïÁ¨þ", 60003), usageRestriction.Usage, StringComparison.OrdinalIgnoreCase));
								}
								if ((num4 & 4) != 0)
								{
									writer.WriteBoolean(usageRestriction.CanRunInVirtualEnvironment.Value);
								}
								if ((num4 & 8) != 0)
								{
									writer.WriteString(usageRestriction.ProcessList);
									return;
								}
							}
						}
						else
						{
							if (restriction is BetaRestriction)
							{
								BetaRestriction betaRestriction = (BetaRestriction)restriction;
								int num5 = BuildFlags(new bool[]
								{
									this.HasRestrictionInfo(betaRestriction),
									!string.IsNullOrEmpty(betaRestriction.BuildType),
									!string.IsNullOrEmpty(betaRestriction.RecentChanges)
								});
								if (num5 != 0)
								{
									writer.WriteBits(8L, 4);
									writer.WriteBits(1L, 3);
									writer.WriteBits(num5, 3);
									if ((num5 & 1) != 0)
									{
										this.WriteRestrictionInfo(writer, betaRestriction);
									}
									if ((num5 & 2) != 0)
									{
										writer.WriteString(betaRestriction.BuildType);
									}
									if ((num5 & 4) != 0)
									{
										writer.WriteString(betaRestriction.RecentChanges);
										return;
									}
								}
							}
							else
							{
								// Any other restriction type writes tag 8, subtype 7 and its Name.
								// A type that is not ILicenseSerializable stops after the name.
								writer.WriteBits(8L, 4);
								writer.WriteBits(7L, 3);
								writer.WriteString(restriction.Name);
								if (restriction is ILicenseSerializable)
								{
									ILicenseSerializable licenseSerializable = (ILicenseSerializable)restriction;
									MemoryStream memoryStream = new MemoryStream();
									using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
									{
										licenseSerializable.Write(binaryWriter);
									}
									byte[] array = memoryStream.ToArray();
									// The byte count is written even when it is zero. Alignment
									// and the raw bytes follow only when there is data.
									writer.WriteInt32(array.Length);
									if (array.Length != 0)
									{
										writer.Align();
										writer.WriteBytes(array);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each feature gets its own tag 7 record with a 5-bit mask. Name is written
		/// unconditionally, and Id, ExpireDate, Description, Key and Data follow only when their
		/// bit is set.
		/// </summary>
		private static void WriteFeatures(BitWriter writer, ILicense license)
		{
			if (license.Features == null)
			{
				return;
			}
			using (IEnumerator<Feature> enumerator = license.Features.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Feature feature = enumerator.Current;
					int num = BuildFlags(new bool[]
					{
						!string.IsNullOrEmpty(feature.Id),
						feature.ExpireDate != null,
						!string.IsNullOrEmpty(feature.Description),
						feature.Key != null && feature.Key.Length != 0,
						feature.Data != null && feature.Data.Length != 0
					});
					writer.WriteBits(7L, 4);
					writer.WriteBits(num, 5);
					writer.WriteString(feature.Name);
					if ((num & 1) != 0)
					{
						writer.WriteString(feature.Id);
					}
					if ((num & 2) != 0)
					{
						writer.WriteDateTime(feature.ExpireDate.Value);
					}
					if ((num & 4) != 0)
					{
						writer.WriteString(feature.Description);
					}
					if ((num & 8) != 0)
					{
						writer.WriteBuffer(feature.Key);
					}
					if ((num & 16) != 0)
					{
						writer.WriteBuffer(feature.Data);
					}
				}
			}
		}

		/// <summary>
		/// Each field gets a tag 6 record with a 2-bit mask for Id and Name. Value is always
		/// written as a UTF-8 buffer, and a null Value makes Encoding.UTF8.GetBytes throw
		/// ArgumentNullException.
		/// </summary>
		private static void WriteFields(BitWriter writer, ILicense license)
		{
			if (license.Fields == null)
			{
				return;
			}
			using (IEnumerator<Field> enumerator = license.Fields.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Field field = enumerator.Current;
					int num = BuildFlags(new bool[]
					{
						!string.IsNullOrEmpty(field.Id),
						!string.IsNullOrEmpty(field.Name)
					});
					writer.WriteBits(6L, 4);
					writer.WriteBits(num, 2);
					if ((num & 1) != 0)
					{
						writer.WriteString(field.Id);
					}
					if ((num & 2) != 0)
					{
						writer.WriteString(field.Name);
					}
					byte[] bytes = Encoding.UTF8.GetBytes(field.Value);
					writer.WriteBuffer(bytes);
				}
			}
		}

		/// <summary>
		/// Writes one tag 5 record per component string, with no mask.
		/// </summary>
		private static void WriteComponents(BitWriter writer, ILicense license)
		{
			if (license.Components == null)
			{
				return;
			}
			using (IEnumerator<string> enumerator = license.Components.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string component = enumerator.Current;
					writer.WriteBits(5L, 4);
					writer.WriteString(component);
				}
			}
		}

		/// <summary>
		/// Each assembly string is parsed by AssemblyReference.Parse and written as tag 12 with a
		/// 3-bit mask. Name is always written; Version, Culture and PublicKeyToken are written only
		/// when non-empty.
		/// </summary>
		private static void WriteAssemblies(BitWriter writer, ILicense license)
		{
			if (license.Assemblies == null)
			{
				return;
			}
			using (IEnumerator<string> enumerator = license.Assemblies.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AssemblyReference assembly = AssemblyReference.Parse(enumerator.Current);
					int num = BuildFlags(new bool[]
					{
						!string.IsNullOrEmpty(assembly.Version),
						!string.IsNullOrEmpty(assembly.Culture),
						!string.IsNullOrEmpty(assembly.PublicKeyToken)
					});
					writer.WriteBits(12L, 4);
					writer.WriteBits(num, 3);
					writer.WriteString(assembly.Name);
					if ((num & 1) != 0)
					{
						writer.WriteString(assembly.Version);
					}
					if ((num & 2) != 0)
					{
						writer.WriteString(assembly.Culture);
					}
					if ((num & 4) != 0)
					{
						writer.WriteString(assembly.PublicKeyToken);
					}
				}
			}
		}

		/// <summary>
		/// Writes tag 4 with a 6-bit mask when the product has at least one non-empty field. A
		/// product with every field empty produces no record.
		/// </summary>
		private static void WriteProduct(BitWriter writer, ILicense license)
		{
			if (license.Product == null)
			{
				return;
			}
			Product product = license.Product;
			int num = BuildFlags(new bool[]
			{
				!string.IsNullOrEmpty(product.Id),
				!string.IsNullOrEmpty(product.Name),
				!string.IsNullOrEmpty(product.Version),
				!string.IsNullOrEmpty(product.Copyright),
				!string.IsNullOrEmpty(product.Url),
				!string.IsNullOrEmpty(product.Description)
			});
			if (num != 0)
			{
				writer.WriteBits(4L, 4);
				writer.WriteBits(num, 6);
				if ((num & 1) != 0)
				{
					writer.WriteString(product.Id);
				}
				if ((num & 2) != 0)
				{
					writer.WriteString(product.Name);
				}
				if ((num & 4) != 0)
				{
					writer.WriteString(product.Version);
				}
				if ((num & 8) != 0)
				{
					writer.WriteString(product.Copyright);
				}
				if ((num & 16) != 0)
				{
					writer.WriteString(product.Url);
				}
				if ((num & 32) != 0)
				{
					writer.WriteString(product.Description);
				}
			}
		}

		/// <summary>
		/// Url or non-empty Data selects the extended tag 10 record with 6 mask bits. Otherwise the
		/// basic tag 3 record with 4 bits is used.
		/// </summary>
		private static void WriteLicensee(BitWriter writer, ILicense license)
		{
			if (license.Licensee == null)
			{
				return;
			}
			Licensee licensee = license.Licensee;
			if (HasExtendedLicenseeInfo(licensee))
			{
				WriteExtendedLicensee(writer, licensee);
				return;
			}
			WriteBasicLicensee(writer, licensee);
		}

		/// <summary>
		/// Tag 1 with a 4-bit mask for Id, IssueDate, ExpireDate and Type. Nothing is written when
		/// all four are empty.
		/// </summary>
		private static void WriteLicenseInfo(BitWriter writer, ILicense license)
		{
			int num = BuildFlags(new bool[]
			{
				!string.IsNullOrEmpty(license.Id),
				license.IssueDate != null,
				license.ExpireDate != null,
				!string.IsNullOrEmpty(license.Type)
			});
			if (num != 0)
			{
				writer.WriteBits(1L, 4);
				writer.WriteBits(num, 4);
				if ((num & 1) != 0)
				{
					writer.WriteString(license.Id);
				}
				if ((num & 2) != 0)
				{
					writer.WriteDateTime(license.IssueDate.Value);
				}
				if ((num & 4) != 0)
				{
					writer.WriteDateTime(license.ExpireDate.Value);
				}
				if ((num & 8) != 0)
				{
					writer.WriteString(license.Type);
				}
			}
		}

		/// <summary>
		/// Tag 14 uses the same first four bits as tag 1, adds SupportExpireDate in bit 4 and Sites
		/// in bit 5, and writes the mask in 8 bits.
		/// </summary>
		private static void WriteExtendedLicenseInfo(BitWriter writer, ILicense license)
		{
			int num = BuildFlags(new bool[]
			{
				!string.IsNullOrEmpty(license.Id),
				license.IssueDate != null,
				license.ExpireDate != null,
				!string.IsNullOrEmpty(license.Type),
				license.SupportExpireDate != null,
				license.Sites != null
			});
			if (num != 0)
			{
				writer.WriteBits(14L, 4);
				writer.WriteBits(num, 8);
				if ((num & 1) != 0)
				{
					writer.WriteString(license.Id);
				}
				if ((num & 2) != 0)
				{
					writer.WriteDateTime(license.IssueDate.Value);
				}
				if ((num & 4) != 0)
				{
					writer.WriteDateTime(license.ExpireDate.Value);
				}
				if ((num & 8) != 0)
				{
					writer.WriteString(license.Type);
				}
				if ((num & 16) != 0)
				{
					writer.WriteDateTime(license.SupportExpireDate.Value);
				}
				if ((num & 32) != 0)
				{
					writer.WriteInt32(license.Sites.Value);
				}
			}
		}

		/// <summary>
		/// Decides between the two licensee layouts; Id, Name, ContactInfo and Company alone fit
		/// the basic one.
		/// </summary>
		private static bool HasExtendedLicenseeInfo(Licensee licensee)
		{
			return !string.IsNullOrEmpty(licensee.Url) || (licensee.Data != null && licensee.Data.Length != 0);
		}

		private static void WriteBasicLicensee(BitWriter writer, Licensee licensee)
		{
			int num = BuildFlags(new bool[]
			{
				!string.IsNullOrEmpty(licensee.Id),
				!string.IsNullOrEmpty(licensee.Name),
				!string.IsNullOrEmpty(licensee.ContactInfo),
				!string.IsNullOrEmpty(licensee.Company)
			});
			if (num != 0)
			{
				writer.WriteBits(3L, 4);
				writer.WriteBits(num, 4);
				if ((num & 1) != 0)
				{
					writer.WriteString(licensee.Id);
				}
				if ((num & 2) != 0)
				{
					writer.WriteString(licensee.Name);
				}
				if ((num & 4) != 0)
				{
					writer.WriteString(licensee.ContactInfo);
				}
				if ((num & 8) != 0)
				{
					writer.WriteString(licensee.Company);
				}
			}
		}

		private static void WriteExtendedLicensee(BitWriter writer, Licensee licensee)
		{
			int num = BuildFlags(new bool[]
			{
				!string.IsNullOrEmpty(licensee.Id),
				!string.IsNullOrEmpty(licensee.Name),
				!string.IsNullOrEmpty(licensee.ContactInfo),
				!string.IsNullOrEmpty(licensee.Company),
				!string.IsNullOrEmpty(licensee.Url),
				licensee.Data != null && licensee.Data.Length != 0
			});
			if (num != 0)
			{
				writer.WriteBits(10L, 4);
				writer.WriteBits(num, 6);
				if ((num & 1) != 0)
				{
					writer.WriteString(licensee.Id);
				}
				if ((num & 2) != 0)
				{
					writer.WriteString(licensee.Name);
				}
				if ((num & 4) != 0)
				{
					writer.WriteString(licensee.ContactInfo);
				}
				if ((num & 8) != 0)
				{
					writer.WriteString(licensee.Company);
				}
				if ((num & 16) != 0)
				{
					writer.WriteString(licensee.Url);
				}
				if ((num & 32) != 0)
				{
					writer.WriteBuffer(licensee.Data);
				}
			}
		}

		/// <summary>
		/// Decides bit 0 of each restriction mask, which says whether the shared Id and expiry
		/// block precedes the type's own fields.
		/// </summary>
		private bool HasRestrictionInfo(Restriction restriction)
		{
			return !string.IsNullOrEmpty(restriction.Id) || restriction.ExpireDate != null;
		}

		/// <summary>
		/// Writes a 3-bit mask in which bit 1 is always clear, so only masks 0, 1, 4 and 5 occur.
		/// Id follows for bit 0 and ExpireDate for bit 2.
		/// </summary>
		private void WriteRestrictionInfo(BitWriter writer, Restriction restriction)
		{
			int num = BuildFlags(new bool[]
			{
				!string.IsNullOrEmpty(restriction.Id),
				false,
				restriction.ExpireDate != null
			});
			writer.WriteBits(num, 3);
			if ((num & 1) != 0)
			{
				writer.WriteString(restriction.Id);
			}
			if ((num & 4) != 0)
			{
				writer.WriteDateTime(restriction.ExpireDate.Value);
			}
		}

		/// <summary>
		/// Maps element i of the array to bit i of the result by walking from the last element and
		/// shifting left. Example: {true, false, true} goes 1, then 2, then 5. An empty array gives
		/// 0.
		/// </summary>
		private static int BuildFlags(params bool[] flags)
		{
			int num = 0;
			for (int i = flags.Length - 1; i >= 0; i--)
			{
				num <<= 1;
				num |= (flags[i] ? 1 : 0);
			}
			return num;
		}
	}
}
