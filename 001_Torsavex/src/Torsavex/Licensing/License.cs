/*
 * Builds a binary envelope from a list of license objects. The envelope holds the serialized
 * license records, then the signature bytes, and optionally a header in front. Each license is
 * written either in a compact form or as a run of tagged records. Every record starts with a tag
 * of width 4, and most then carry a presence bitmask built by GetFlags, so only fields that are
 * set get written. Callers set SignatureProvider, SignatureData and HeaderData before calling
 * SerializeEnvelopeData, then read the results from Data and EnvelopeData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Torsavex.Licensing {
	// Serializes licenses into their binary envelope form.
	internal sealed class License {
		private byte[] data;            // The serialized license bytes, without the signature.
		private byte[] envelopeData;    // The header followed by the serialized licenses and signature.
		private byte[] headerData;      // The header bytes.
		private byte[] signatureData;   // The signature bytes.
		
		/// <summary>
		/// Affects the output in two ways: a license can only take the compact form when this is an
		/// ECDsaSignature, and when it is non-null the full form ends with a tag-13 record naming
		/// its algorithm.
		/// </summary>
		private ISignatureProvider signatureProvider;

		// Gets the serialized license data without the signature.
		public byte[] Data {
			get { return this.data; }
		}

		// Gets the serialized envelope consisting of the header, the license data and the signature.
		public byte[] EnvelopeData {
			get { return this.envelopeData; }
		}

		// Gets or sets the signature bytes written after the license data.
		public byte[] SignatureData {
			get { return this.signatureData; }
			set { this.signatureData = value; }
		}

		// Gets or sets the header bytes placed in front of the envelope.
		public byte[] HeaderData {
			get { return this.headerData; }
			set { this.headerData = value; }
		}

		// Gets or sets this license's signature provider.
		public ISignatureProvider SignatureProvider {
			get { return this.signatureProvider; }
			set { this.signatureProvider = value; }
		}

		// Initializes a new instance of the License class.
		public License() {
			// SignatureData is deliberately left null here; GetSignatureData turns a null into an
			// empty array, so serialization still works when no signature was set.
			this.data = new byte[0];
			this.envelopeData = new byte[0];
			this.headerData = new byte[0];
		}

		// Serializes the licenses, appends the signature and prepends the header.
		internal void SerializeEnvelopeData(IList<ILicense> licenses) {
			// With an empty list, nothing is written and Data and EnvelopeData keep their previous
			// values, which are empty arrays on a fresh instance.
			if (licenses.Count == 0) {
				return;
			}

			// Serialize the licenses to memory.
			MemoryStream stream = new MemoryStream();

			using (LicenseWriter writer = new LicenseWriter(stream)) {
				bool compact = false;
				foreach (ILicense license in licenses) {
					// Serialization stops at the first license that takes the compact form, so any
					// licenses after it in the list are not written.
					compact = this.SerializeLicense(writer, license);
					if (compact) {
						break;
					}
				}

				// The zero tag closes a list of full-form licenses; a compact license is never
				// followed by this terminator.
				if (!compact) {
					writer.WriteBitsAndBytes(0L, 4);
				}

				writer.Align();

				// Data is captured before the signature is appended, so it holds only the aligned
				// license bytes. The signature is taken from SignatureData as given; it is not
				// computed here.
				this.data = stream.ToArray();
				byte[] signature = this.GetSignatureData();

				writer.WriteByteArray(signature);
			}

			// MemoryStream.ToArray still returns the contents after the stream has been disposed
			// by the using block, so the envelope includes the signature.
			byte[] envelope = stream.ToArray();

			if (this.headerData.Length != 0) {
				byte[] buffer = new byte[this.headerData.Length + envelope.Length];
				
				Array.Copy(this.headerData, buffer, this.headerData.Length);
				Array.Copy(envelope, 0, buffer, this.headerData.Length, envelope.Length);
				// Transform receives the header, the header length and the envelope length, so it
				// is applied over the envelope bytes that follow the header copy in the buffer.
				ArrayHelper.Transform(buffer, this.headerData, this.headerData.Length, envelope.Length);

				envelope = buffer;
			}

			this.envelopeData = envelope;
		}

		// Determines whether the license is simple enough to be written in the compact form.
		private bool IsCompactLicense(ILicense license) {
			// Any metadata beyond Id, ExpireDate and Type rules out the compact form, because
			// SerializeCompactLicense has no place to write it.
			if (license.IssueDate != null) {
				return false;
			}

			if (license.SupportExpireDate != null) {
				return false;
			}

			if (license.Licensee != null) {
				return false;
			}

			if (license.Assemblies != null && license.Assemblies.Count > 0) {
				return false;
			}

			if (license.Components != null && license.Components.Count > 0) {
				return false;
			}

			if (license.Fields != null && license.Fields.Count > 0) {
				return false;
			}

			if (license.Features != null && license.Features.Count > 0) {
				return false;
			}

			if (license.Restrictions != null) {
				// At most one restriction is allowed, and it must be a TrialRestriction whose only
				// set value is ExpireDays. Its Id and ExpireDate are not checked here and are not
				// written in the compact form.
				if (license.Restrictions.Count > 1) {
					return false;
				}

				if (license.Restrictions.Count == 1) {
					foreach (Restriction restriction in license.Restrictions) {
						TrialRestriction trial = restriction as TrialRestriction;
						if (trial == null) {
							return false;
						}

						if (trial.RunCount != null || trial.RunInstances != null ||
							trial.ExpireDate != null || trial.RunTime != null) {
							return false;
						}
					}
				}
			}

			string id = license.Id;

			if (id != null) {
				int result;

				// The compact form stores the Id as an unsigned number, so it must parse as Int32.
				// A null Id passes, but an empty string fails to parse and forces the full form.
				if (Int32.TryParse(id, out result) == false) {
					return false;
				}
			}

			if (license.ExpireDate != null) {
				DateTime expireDate = ((DateTime) license.ExpireDate);

				// The compact form only accepts expiry years from 2000 to 2127 inclusive; a 2150
				// date, for example, falls back to the full form.
				if (expireDate.Year < 2000 || expireDate.Year > 2127) {
					return false;
				}
			}

			#pragma warning disable CA1416
			return this.signatureProvider is ECDsaSignature;
			#pragma warning restore CA1416
		}

		// Gets the signature bytes or an empty array.
		private byte[] GetSignatureData() {
			byte[] signature = this.signatureData;
			
			// Null becomes an empty array, so WriteByteArray always receives an array.
			byte[] s = signature ?? (new byte[0]);
			
			return s;
		}

		// Serializes a single license and returns whether the compact form was used.
		private bool SerializeLicense(LicenseWriter writer, ILicense license) {
			bool compact = this.IsCompactLicense(license);

			if (compact) {
				this.SerializeCompactLicense(writer, license);
			} else {
				this.SerializeFullLicense(writer, license);
			}
			
			return compact;
		}

		// Serializes the license in the compact form.
		private void SerializeCompactLicense(LicenseWriter writer, ILicense license) {
			// The compact form is tag 9, followed by a 4-bit flag set: bit 1 is Id, bit 2 is
			// ExpireDate, bit 4 is trial ExpireDays, bit 8 is Type.
			writer.WriteBitsAndBytes(9L, 4);

			int lid = 0;
			bool hasId = license.Id != null && Int32.TryParse(license.Id, out lid);

			int expireDays = 0;
			bool hasExpireDays = false;
			ICollection<Restriction> restrictions = license.Restrictions;

			if (restrictions != null && restrictions.Count != 0) {
				// Only the first TrialRestriction is inspected, and the loop stops there whether
				// or not it has ExpireDays.
				foreach (Restriction restriction in license.Restrictions) {
					TrialRestriction trial = restriction as TrialRestriction;
					if (trial != null) {
						if (trial.ExpireDays == null) {
							break;
						}

						hasExpireDays = true;
						expireDays = trial.ExpireDays.Value;
						break;
					}
				}
			}

			// Example: Id "42", an ExpireDate, no trial days and Type "Std" give GetFlags(true,
			// true, false, true), which is 1 + 2 + 8 = 11.
			int flags = License.GetFlags(hasId, license.ExpireDate != null, 
				hasExpireDays, !String.IsNullOrEmpty(license.Type));

			writer.WriteBitsAndBytes(flags, 4);
			if ((flags & 1) != 0) {
				writer.WriteUnsigned((uint) lid);
			}

			if ((flags & 2) != 0) {
				// WriteShortDate is used only here; the full form writes dates with WriteDateTime.
				writer.WriteShortDate((DateTime) license.ExpireDate);
			}

			if ((flags & 4) != 0) {
				writer.WriteUnsigned((uint) expireDays);
			}
			
			if ((flags & 8) != 0) {
				writer.WriteString(license.Type);
			}
		}

		// Serializes the license in the full form.
		private void SerializeFullLicense(LicenseWriter writer, ILicense license) {
			// Records are written in a fixed order: metadata, licensee, product, assemblies,
			// components, fields, features, restrictions, then signature provider. Empty sections
			// are skipped without writing a tag.
			if (this.HasExtendedMetaData(license)) {
				License.SerializeExtendedMetaData(writer, license);
			} else {
				License.SerializeMetaData(writer, license);
			}

			License.SerializeLicensee(writer, license);
			License.SerializeProductData(writer, license);
			License.SerializeAssemblies(writer, license);
			License.SerializeComponents(writer, license);
			License.SerializeFields(writer, license);
			License.SerializeFeatures(writer, license);
			this.SerializeRestrictions(writer, license);
			this.SerializeSignatureProvider(writer, license);
		}

		// Determines whether extended meta-data needs to be serialized or not.
		private bool HasExtendedMetaData(ILicense license) {
			if (license.SupportExpireDate != null) {
				return true;
			}

			if (license.Sites != null) {
				return true;
			}

			return false;
		}

		// Serializes the signature provider.
		private void SerializeSignatureProvider(LicenseWriter writer, ILicense license) {
			ISignatureProvider provider = this.signatureProvider;

			if (provider == null) {
				return;
			}

			// Tag 13 and the algorithm name are written whenever a provider is set. The provider's
			// own state follows only when it implements ILicenseSerializable.
			writer.WriteBitsAndBytes(13L, 4);
			writer.WriteString(provider.AlgorithmName);

			ILicenseSerializable serializable = provider as ILicenseSerializable;
			if (serializable == null) {
				return;
			}

			MemoryStream ms = new MemoryStream();
			// The BinaryWriter is disposed before ms.ToArray so that everything it wrote is in the
			// stream.
			using (BinaryWriter bw = new BinaryWriter(ms)) {
				serializable.Write(bw);
			}

			// Aligning before the byte array keeps the raw provider bytes on an aligned position,
			// as is also done before the signature.
			writer.Align();
			writer.WriteByteArray(ms.ToArray());
		}

		// Serializes the restrictions.
		private void SerializeRestrictions(LicenseWriter writer, ILicense license) {
			if (license.Restrictions == null) {
				return;
			}

			foreach (Restriction restriction in license.Restrictions) {
				this.SerializeRestriction(writer, restriction);
			}
		}

		// Serializes a single restriction.
		private void SerializeRestriction(LicenseWriter writer, Restriction restriction) {
			if (restriction is TrialRestriction) {
				TrialRestriction res = (TrialRestriction) restriction;
				// Known restriction types share the layout tag 8, then a subtype of width 3, then
				// flags. Bit 1 of the flags always marks the restriction header (Id or
				// ExpireDate).
				int flags = License.GetFlags(this.HasRestrictionHeader(res), res.ExpireDays != null, 
					res.RunCount != null, res.RunInstances != null, res.RunTime != null, 
					!String.IsNullOrEmpty(res.Terms));
				
				// When a known restriction has nothing set, no record is written for it at all.
				if (flags != 0) {
					writer.WriteBitsAndBytes(8L, 4);
					writer.WriteBitsAndBytes(4L, 3);
					writer.WriteBitsAndBytes(flags, 6);

					if ((flags & 1) != 0) {
						this.SerializeRestrictionHeader(writer, res);
					}

					if((flags & 2) != 0) {
						// Example: a trial with only ExpireDays = 30 gives flags 2, so this writes
						// tag 8, subtype 4, flags 2 and then the unsigned value 30.
						writer.WriteUnsigned((uint) res.ExpireDays!);
					}

					if((flags & 4) != 0) {
						writer.WriteUnsigned((uint) res.RunCount!);
					}

					if((flags & 8) != 0) {
						writer.WriteUnsigned((uint) res.RunInstances!);
					}

					if((flags & 16) != 0) {
						// The run time is stored as its tick count through the signed writer.
						writer.WriteSigned(res.RunTime!.Value.Ticks);
					}

					if((flags & 32) != 0) {
						writer.WriteString(res.Terms);
					}
				}
			} else if (restriction is HardwareRestriction) {
				HardwareRestriction res = (HardwareRestriction) restriction;
				int flags = License.GetFlags(this.HasRestrictionHeader(res), 
					!String.IsNullOrEmpty(res.HardwareKey), !ArrayHelper.IsNullOrEmpty(res.Data));
				
				if (flags != 0) {
					writer.WriteBitsAndBytes(8L, 4);
					writer.WriteBitsAndBytes(3L, 3);
					writer.WriteBitsAndBytes(flags, 3);

					if((flags & 1) != 0) {
						this.SerializeRestrictionHeader(writer, res);
					}

					if((flags & 2) != 0) {
						writer.WriteString(res.HardwareKey);
					}

					if((flags & 4) != 0) {
						writer.WriteByteArray(res.Data);
					}
				}
			} else if(restriction is DomainRestriction) {
				DomainRestriction res = (DomainRestriction) restriction;
				int flags = License.GetFlags(this.HasRestrictionHeader(res), !String.IsNullOrEmpty(res.Domain),
					!String.IsNullOrEmpty(res.Role));
				
				if (flags != 0) {
					writer.WriteBitsAndBytes(8L, 4);
					writer.WriteBitsAndBytes(2L, 3);
					writer.WriteBitsAndBytes(flags, 3);

					if((flags & 1) != 0) {
						this.SerializeRestrictionHeader(writer, res);
					}
					if((flags & 2) != 0) {
						writer.WriteString(res.Domain);
					}
					if((flags & 4) != 0) {
						writer.WriteString(res.Role);
					}
				}
			} else if(restriction is UsageRestriction) {
				UsageRestriction res = (UsageRestriction) restriction;

				bool hasProcessList = !String.IsNullOrEmpty(res.ProcessList);
				bool allowProcessList = hasProcessList;
				string usage = res.Usage!;

				int flags = License.GetFlags(this.HasRestrictionHeader(res), !String.IsNullOrEmpty(usage),
					res.CanRunInVirtualEnvironment != null, hasProcessList);
				
				if (flags != 0) {
					writer.WriteBitsAndBytes(8L, 4);
					// When a process list is present, subtype 6 with a 4-bit flag set is used.
					// Otherwise subtype 5 carries only 3 bits, which is enough because bit 8 can
					// only be set when a process list exists.
					writer.WriteBitsAndBytes(allowProcessList ? 6L : 5L, 3);
					writer.WriteBitsAndBytes(flags, allowProcessList ? 4 : 3);

					if((flags & 1) != 0) {
						this.SerializeRestrictionHeader(writer, res);
					}
					
					if((flags & 2) != 0) {
						// Usage is stored as one bit: true only for a case-insensitive match with
						// DefinesUsage.Deploy, and false for any other non-empty value.
						writer.WriteBit(String.Equals(res.Usage, DefinesUsage.Deploy, StringComparison.OrdinalIgnoreCase));
					}

					if((flags & 4) != 0) {
						writer.WriteBit((bool) res.CanRunInVirtualEnvironment!);
					}

					if((flags & 8) != 0) {
						writer.WriteString(res.ProcessList);
					}
				}
			} else if(restriction is BetaRestriction) {
				BetaRestriction res = (BetaRestriction) restriction;
				int flags = License.GetFlags(this.HasRestrictionHeader(res), !String.IsNullOrEmpty(res.BuildType),
					!String.IsNullOrEmpty(res.RecentChanges));

				if(flags != 0) {
					writer.WriteBitsAndBytes(8L, 4);
					writer.WriteBitsAndBytes(1L, 3);
					writer.WriteBitsAndBytes(flags, 3);

					if((flags & 1) != 0) {
						this.SerializeRestrictionHeader(writer, res);
					}
					if((flags & 2) != 0) {
						writer.WriteString(res.BuildType);
					}
					if((flags & 4) != 0) {
						writer.WriteString(res.RecentChanges);
					}
				}
			} else {
				// Restriction types not handled above always produce a record, subtype 7 with the
				// restriction's Name, even when they have no data.
				writer.WriteBitsAndBytes(8L, 4);
				writer.WriteBitsAndBytes(7L, 3);
				writer.WriteString(restriction.Name);

				if(restriction is ILicenseSerializable) {
					ILicenseSerializable comp = (ILicenseSerializable)restriction;
					MemoryStream ms = new MemoryStream();
					using (BinaryWriter bw = new BinaryWriter(ms))
					{
						comp.Write(bw);
					}
					byte[] bytes = ms.ToArray();

					// The length is written first and is written even when it is zero. The bytes
					// follow only when the length is non-zero, and are aligned first.
					writer.WriteInt(bytes.Length);
					if (bytes.Length != 0)
					{
						writer.Align();
						writer.WriteBytes(bytes);
					}
				}
			}
		}

		// Serializes the features.
		private static void SerializeFeatures(LicenseWriter writer, ILicense license) {
			if (license.Features == null || license.Features.Count == 0) {
				return;
			}

			// Serialize the features.
			foreach (Feature feature in license.Features) {
				// Bits: 1 Id, 2 ExpireDate, 4 Description, 8 non-empty Key, 16 non-empty Data.
				// Name is outside the flags and is written for every feature.
				int flags = License.GetFlags(!String.IsNullOrEmpty(feature.Id), feature.ExpireDate != null, 
					!String.IsNullOrEmpty(feature.Description), 
					feature.Key != null && feature.Key.Length != 0, feature.Data != null && feature.Data.Length != 0);
				
				writer.WriteBitsAndBytes(7L, 4);
				writer.WriteBitsAndBytes(flags, 5);
				writer.WriteString(feature.Name);

				if((flags & 1) != 0) {
					writer.WriteString(feature.Id);
				}
				
				if((flags & 2) != 0) {
					writer.WriteDateTime((DateTime) feature.ExpireDate);
				}
				
				if((flags & 4) != 0) {
					writer.WriteString(feature.Description);
				}
				
				if((flags & 8) != 0) {
					writer.WriteByteArray(feature.Key);
				}
				
				if((flags & 16) != 0) {
					writer.WriteByteArray(feature.Data);
				}
			}
		}

		// Serializes the fields.
		private static void SerializeFields(LicenseWriter writer, ILicense license) {
			if (license.Fields == null || license.Fields.Count == 0) {
				return;
			}

			// Serialize the properties.
			foreach (Field field in license.Fields) {
				int flags = License.GetFlags(!String.IsNullOrEmpty(field.Id), !String.IsNullOrEmpty(field.Name));
				
				// Each field becomes tag 6 with a 2-bit mask for Id and Name. The value is always
				// written as UTF-8 bytes, and Encoding.UTF8.GetBytes throws ArgumentNullException
				// when Value is null.
				writer.WriteBitsAndBytes(6L, 4);
				writer.WriteBitsAndBytes(flags, 2);
				
				if((flags & 1) != 0) {
					writer.WriteString(field.Id);
				}

				if((flags & 2) != 0) {
					writer.WriteString(field.Name);
				}
				
				byte[] valueData = Encoding.UTF8.GetBytes(field.Value);
				writer.WriteByteArray(valueData);
			}
		}

		// Serializes the components.
		private static void SerializeComponents(LicenseWriter writer, ILicense license) {
			if (license.Components == null || license.Components.Count == 0) {
				return;
			}
			
			// Serialize the simple components.
			foreach (String component in license.Components) {
				// Each component is its own tag-5 record containing just the string.
				writer.WriteBitsAndBytes(5L, 4);
				writer.WriteString(component);
			}
		}

		// Serializes the assemblies.
		private static void SerializeAssemblies(LicenseWriter writer, ILicense license) {
			if (license.Assemblies == null || license.Assemblies.Count == 0) {
				return;
			}

			// Serialize the assemblies.
			foreach (string assembly in license.Assemblies) {
				// The assembly string is split by AssemblyInfo.Parse. Only the name is always
				// written; culture, version and public key token follow bits 1, 2 and 4.
				AssemblyInfo name = AssemblyInfo.Parse(assembly);

				int flags = License.GetFlags(!String.IsNullOrEmpty(name.Culture), 
					!String.IsNullOrEmpty(name.Version), !String.IsNullOrEmpty(name.PublicKeyToken));
				
				writer.WriteBitsAndBytes(12L, 4);
				writer.WriteBitsAndBytes(flags, 3);
				writer.WriteString(name.Name);

				if((flags & 1) != 0) {
					writer.WriteString(name.Culture);
				}

				if((flags & 2) != 0) {
					writer.WriteString(name.Version);
				}

				if((flags & 4) != 0) {
					writer.WriteString(name.PublicKeyToken);
				}
			}
		}

		// Serializes miscellaneous product data.
		private static void SerializeProductData(LicenseWriter writer, ILicense license) {
			if(license.Product == null) {
				return;
			}

			Product product = license.Product;
			
			bool[] flags = new bool[6];
			flags[0] = !String.IsNullOrEmpty(product.Id);
			flags[1] = !String.IsNullOrEmpty(product.Name);
			flags[2] = !String.IsNullOrEmpty(product.Version);
			flags[3] = !String.IsNullOrEmpty(product.Copyright);
			flags[4] = !String.IsNullOrEmpty(product.Url);
			flags[5] = !String.IsNullOrEmpty(product.Description);

			int flagBits = GetFlags(flags);

			// When every product string is null or empty, no tag-4 record is written.
			if ((flagBits == 0)) {
				return;
			}

			writer.WriteBitsAndBytes(4L, 4);
			writer.WriteBitsAndBytes(flagBits, 6);

			if (flags[0]) {
				writer.WriteString(product.Id);
			}

			if (flags[1]) {
				writer.WriteString(product.Name);
			}

			if (flags[2]) {
				writer.WriteString(product.Version);
			}

			if (flags[3]) {
				writer.WriteString(product.Copyright);
			}

			if (flags[4]) {
				writer.WriteString(product.Url);
			}

			if (flags[5]) {
				writer.WriteString(product.Description);
			}
		}

		// Serializes person data.
		private static void SerializeLicensee(LicenseWriter writer, ILicense license) {
			if (license.Licensee == null) {
				return;
			}

			Licensee licensee = license.Licensee;
			// The extended licensee record (tag 10) is chosen only when Url or Data is set.
			// Otherwise the simple tag-3 record is used, which cannot hold those two values.
			if (License.HasExtendedData(licensee)) {
				License.SerializeExtendedLicensee(writer, licensee);
			} else {
				License.SerializeSimpleLicensee(writer, licensee);
			}
		}

		// Serializes meta-data.
		private static void SerializeMetaData(LicenseWriter writer, ILicense license) {
			// Serialize all the descriptor data.
			bool[] flags = new bool[4];
			flags[0] = !String.IsNullOrEmpty(license.Id);
			flags[1] = license.IssueDate != null;
			flags[2] = license.ExpireDate != null;
			flags[3] = !String.IsNullOrEmpty(license.Type);

			// Tag 1 carries Id, IssueDate, ExpireDate and Type in a 4-bit mask. It is skipped
			// entirely when none of them is set.
			int flagBits = License.GetFlags(flags);

			if (flagBits == 0) {
				return;
			}

			writer.WriteBitsAndBytes(1L, 4);
			writer.WriteBitsAndBytes(flagBits, 4);

			if (flags[0]) {
				writer.WriteString(license.Id!);
			}

			if (flags[1]) {
				writer.WriteDateTime((DateTime) license.IssueDate);
			}

			if (flags[2]) {
				writer.WriteDateTime((DateTime) license.ExpireDate);
			}

			if (flags[3]) {
				writer.WriteString(license.Type!);
			}
		}

		// Serializes extended meta-data.
		private static void SerializeExtendedMetaData(LicenseWriter writer, ILicense license) {
			// Serialize all the descriptor data.
			bool[] flags = new bool[6];
			flags[0] = !String.IsNullOrEmpty(license.Id);
			flags[1] = license.IssueDate != null;
			flags[2] = license.ExpireDate != null;
			flags[3] = !String.IsNullOrEmpty(license.Type);
			flags[4] = license.SupportExpireDate != null;
			flags[5] = license.Sites != null;

			int flagBits = License.GetFlags(flags);

			if (flagBits == 0) {
				return;
			}

			writer.WriteBitsAndBytes(14L, 4);
			// Tag 14 adds SupportExpireDate and Sites to the plain metadata, and its six flags are
			// written with width 8.
			writer.WriteBitsAndBytes(flagBits, 8);

			if (flags[0]) {
				writer.WriteString(license.Id!);
			}

			if (flags[1]) {
				writer.WriteDateTime((DateTime) license.IssueDate);
			}

			if (flags[2]) {
				writer.WriteDateTime((DateTime) license.ExpireDate);
			}

			if (flags[3]) {
				writer.WriteString(license.Type!);
			}

			if (flags[4]) {
				writer.WriteDateTime((DateTime) license.SupportExpireDate);
			}

			if (flags[5]) {
				// Sites is written as a signed int through WriteInt, unlike the unsigned counts
				// used elsewhere.
				writer.WriteInt((int) license.Sites!);
			}
		}

		// Determines whether extended data needs to be serialized or not.
		private static bool HasExtendedData(Licensee licensee) {
			if (!String.IsNullOrEmpty(licensee.Url)) {
				return true;
			} else if (licensee.Data != null) {
				// Data that is non-null but empty does not count, so a licensee with an empty Data
				// array and no Url uses the simple record.
				return licensee.Data.Length != 0;
			} else {
				return false;
			}
		}

		// Serializes extended contact data.
		private static void SerializeExtendedLicensee(LicenseWriter writer, Licensee licensee) {
			bool[] flags = new bool[6];
			flags[0] = !String.IsNullOrEmpty(licensee.Id);
			flags[1] = !String.IsNullOrEmpty(licensee.Name);
			flags[2] = !String.IsNullOrEmpty(licensee.ContactInfo);
			flags[3] = !String.IsNullOrEmpty(licensee.Company);
			flags[4] = !String.IsNullOrEmpty(licensee.Url);
			flags[5] = licensee.Data != null && licensee.Data.Length != 0;

			int flagBits = License.GetFlags(flags);

			if (flagBits == 0) {
				return;
			}

			writer.WriteBitsAndBytes(10L, 4);
			writer.WriteBitsAndBytes(flagBits, 6);

			if (flags[0]) {
				writer.WriteString(licensee.Id);
			}

			if (flags[1]) {
				writer.WriteString(licensee.Name);
			}

			if (flags[2]) {
				writer.WriteString(licensee.ContactInfo);
			}

			if (flags[3]) {
				writer.WriteString(licensee.Company);
			}

			if (flags[4]) {
				writer.WriteString(licensee.Url);
			}

			if (flags[5]) {
				writer.WriteByteArray(licensee.Data);
			}
		}

		// Serializes simple contact data.
		private static void SerializeSimpleLicensee(LicenseWriter writer, Licensee licensee) {
			bool[] flags = new bool[4];
			flags[0] = !String.IsNullOrEmpty(licensee.Id);
			flags[1] = !String.IsNullOrEmpty(licensee.Name);
			flags[2] = !String.IsNullOrEmpty(licensee.ContactInfo);
			flags[3] = !String.IsNullOrEmpty(licensee.Company);

			int flagBits = License.GetFlags(flags);

			if (flagBits == 0) {
				return;
			}

			writer.WriteBitsAndBytes(3L, 4);
			writer.WriteBitsAndBytes(flagBits, 4);

			if (flags[0]) {
				writer.WriteString(licensee.Id);
			}

			if (flags[1]) {
				writer.WriteString(licensee.Name);
			}

			if (flags[2]) {
				writer.WriteString(licensee.ContactInfo);
			}

			if (flags[3]) {
				writer.WriteString(licensee.Company);
			}
		}

		// Determines whether the restriction has an id or expiration date to serialize.
		private bool HasRestrictionHeader(Restriction restriction) {
			if (!String.IsNullOrEmpty(restriction.Id)) {
				return true;
			} else {
				return restriction.ExpireDate != null;
			}
		}

		// Serializes the restriction id and expiration date.
		private void SerializeRestrictionHeader(LicenseWriter writer, Restriction restriction) {
			// The middle flag is always false, so only bits 1 (Id) and 4 (ExpireDate) can be set
			// inside the 3-bit header mask.
			int flags = License.GetFlags(!String.IsNullOrEmpty(restriction.Id), false, restriction.ExpireDate != null);

			writer.WriteBitsAndBytes(flags, 3);

			if ((flags & 1) != 0) {
				writer.WriteString(restriction.Id);
			}

			if ((flags & 4) != 0) {
				writer.WriteDateTime((DateTime) restriction.ExpireDate);
			}
		}

		// Packs the flags into an integer, the first flag being the lowest bit.
		private static int GetFlags(params bool[] flags) {
			int result = 0;

			// Walking from the last flag down to the first and shifting left puts the first flag
			// in bit 0. Example: (true, false, true) goes 1, then 10 binary, then 101 binary,
			// which is 5.
			for (int i = flags.Length - 1; i >= 0; i--) {
				result = (result << 1) | (flags[i] ? 1 : 0);
			}

			return result;
		}
	}
}
