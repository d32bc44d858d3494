/*
 * Serializes one or more licenses into a tagged binary format through a kubsflrg writer, then
 * appends custom data and optionally puts a prefix in front. Write is the only entry point: it
 * walks the list, and for each license IsCompact chooses between a single compact record (tag 9)
 * and a full record built from a header and a set of sections. Each full section writes a record
 * tag with width 4, then a flag mask built by ComputeMask, then only the values whose mask bits
 * are set. Write keeps two results in fields: the bytes before the custom data, and the final
 * output with any prefix.
 */
using System;

namespace Torsavex.Licensing
{

    /// <summary>
    /// Creates binary serialized licenses
    /// </summary>
    internal sealed class BinaryLicenseWriter
    {
        #region Fields

        //
        // The license data
        //
        private byte[] licenseData = Array.Empty<byte>();

        //
        // The serialized license
        //
        private byte[] serializedLicense = Array.Empty<byte>();

        //
        // Custom license data
        //
        private byte[] customData;

        //
        // Data placed in front of the serialized license
        //
        private byte[] prefix = Array.Empty<byte>();

        //
        // Provider
        //
        private ISignatureProvider signatureProvider;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Returns the bytes that Write captured before appending the custom data, so neither the
        /// custom data nor the prefix is part of them.
        /// </summary>
        public byte[] Signature
            => licenseData;

        /// <summary>
        /// Returns the complete result of the last Write that had at least one license, with the
        /// prefix in front when one was set.
        /// </summary>
        public byte[] MediatorSignature
            => serializedLicense;

        /// <summary>
        /// Custom bytes that Write appends after the license records; null is written as an empty
        /// array.
        /// </summary>
        public byte[] TheGuardian
        {
            get
            {
                return customData;
            }
            set
            {
                customData = value;
            }
        }

        /// <summary>
        /// Bytes that Write places in front of the serialized output; an empty array means no
        /// prefix.
        /// </summary>
        public byte[] TheWatcher
        {
            get
            {
                return prefix;
            }
            set
            {
                prefix = value;
            }
        }

        /// <summary>
        /// Signature provider that decides whether compact records are allowed and that is written
        /// as the last section of each full license.
        /// </summary>
        public ISignatureProvider Mediator
        {
            get
            {
                return signatureProvider;
            }
            set
            {
                signatureProvider = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <param name="licenses" ></param>
        internal void Write(System.Collections.Generic.IList<ILicense> licenses)
        {
            // With an empty list both result fields keep the values of any earlier call; a null
            // list throws on Count.
            if (licenses.Count == 0)
                return;

            var stream = new System.IO.MemoryStream();

            byte[] output;
            using (var writer = new kubsflrg(stream))
            {
                var isCompact = false;
                // The loop stops at the first license that is written in compact form, so any
                // licenses after it in the list are not serialized. For example, with licenses
                // [full, compact, full] only the first two are written.
                foreach (var license in licenses)
                {
                    isCompact = WriteLicense(writer, license);
                    if (isCompact)
                        break;
                }

                // The 0 tag is written only when every license was written as a full record; a
                // compact record is never followed by it.
                if (!isCompact)
                    writer.ucwshfgz(0L, 4);

                writer.ucwshfgx();

                // The snapshot is taken after ucwshfgx and before the custom data is written,
                // which is why Signature excludes the custom data.
                licenseData = stream.ToArray();

                var custom = GetCustomData();
                writer.ucwshfhh(custom);
            }

            // Read after the writer has been disposed, unlike the licenseData snapshot, which was
            // taken while the writer was still open.
            output = stream.ToArray();

            if (TheWatcher.Length != 0)
            {
                // The prefix is copied to the start of the buffer and the output straight after
                // it. For example, a 4-byte prefix and 100 bytes of output give a 104-byte buffer
                // with the output starting at offset 4.
                var combined = new byte[TheWatcher.Length + output.Length];
                Array.Copy(TheWatcher, combined, TheWatcher.Length);
                Array.Copy(output, 0, combined, TheWatcher.Length, output.Length);
                // Called after both copies, so it works on the combined buffer with the prefix and
                // output already in place, and receives the prefix length as the offset and the
                // output length as the count.
                kubsflqn.ueopxmlb(combined, TheWatcher, TheWatcher.Length, output.Length);

                output = combined;
            }

            serializedLicense = output;
        }
        /// <summary>
        /// A license can be compact only if every field outside the compact record is unset. That
        /// means no issue or support date, no licensee, no non-empty assemblies, components, fields
        /// or features, and at most one restriction, which must be a trial restriction. The Id must
        /// parse as an int, any expire year must lie between 2000 and 2127 inclusive, and the
        /// provider must be ECDsaSignature. The provider test comes last, so every other rule must
        /// pass before it is checked.
        /// </summary>
        private bool IsCompact(ILicense license)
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
                //
                // Trial licenses only
                //
                if (license.Restrictions.Count > 1)
                    return false;
                if (license.Restrictions.Count == 1)
                {
                    foreach (var restriction in license.Restrictions)
                    {
                        // Any single restriction that is not a trial restriction forces the full
                        // format.
                        var trial = restriction as TrialRestriction;
                        if (trial == null)
                            return false;

                        //
                        // Make sure the trial license has a compact format
                        //
                        if (trial.RunCount != null)
                            return false;
                        if (trial.RunInstances != null)
                            return false;
                        if (trial.ExpireDate != null)
                            return false;
                        if (trial.RunTime != null)
                            return false;
                    }
                }
            }

            if (license.Id != null)
            {
                //
                // Can only be a single number
                //

                if (!int.TryParse(license.Id, out var id))
                    return false;
            }

            if (license.ExpireDate != null)
            {
                var expireDate = license.ExpireDate.Value;

                // The bounds are inclusive: a year of 2127 or 2000 still qualifies, while 2128 or
                // 1999 does not.
                if (expireDate.Year > 2127)
                    return false;

                if (expireDate.Year < 2000)
                    return false;
            }

            return Mediator is ECDsaSignature;
        }
        private byte[] GetCustomData()
        {
            // Null means no custom data; a new empty array is returned instead so that ucwshfhh
            // always gets a non-null array.
            var data = TheGuardian;
            if (data != null)
                return data;

            return new byte[0];
        }
        /// <summary>
        /// Returns whether the compact form was used, so that Write can stop after the first
        /// compact record.
        /// </summary>
        private bool WriteLicense(kubsflrg writer, ILicense license)
        {
            var isCompact = IsCompact(license);

            if (isCompact)
                WriteCompactLicense(writer, license);
            else
                WriteFullLicense(writer, license);

            return isCompact;
        }
        private void WriteCompactLicense(kubsflrg writer, ILicense license)
        {
            int expireDays;
            bool hasExpireDays;
            System.Collections.Generic.ICollection<Restriction> restrictions;

            // Tag 9 marks a compact record; a mask of up to four flags follows, then the values
            // the mask selects.
            writer.ucwshfgz(9L, 4);

            int id = 0;
            // The Id is parsed again here because IsCompact discards its parsed value; if it is
            // absent, id stays 0 and bit 1 is clear.
            var hasId = license.Id != null && int.TryParse(license.Id, out id);

            expireDays = 0;
            hasExpireDays = false;

            restrictions = license.Restrictions;

            if (restrictions != null && restrictions.Count != 0)
            {
                // Takes ExpireDays from the first trial restriction only. If that trial has no
                // ExpireDays, the loop stops without setting the flag, so any later entries are
                // never examined.
                foreach (var restriction in license.Restrictions)
                {
                    var trial = restriction as TrialRestriction;
                    if (trial == null)
                        continue;

                    if (trial.ExpireDays == null)
                        break;

                    hasExpireDays = true;
                    expireDays = trial.ExpireDays.Value;
                    break;
                }
            }

            // For example, Id "42", no expire date, ExpireDays 30 and an empty Type give the flags
            // [true, false, true, false], so the mask is 5. The record then holds 5, then 42, then
            // 30.
            var mask = ComputeMask(new bool[]
            {
                hasId, license.ExpireDate != null, hasExpireDays, !string.IsNullOrEmpty(license.Type)
            });

            writer.ucwshfgz(mask, 4);
            if ((mask & 1) != 0)
                writer.ucwshfhg(unchecked((uint)id));
            if ((mask & 2) != 0)
                writer.ucwshfhi(license.ExpireDate.Value);
            if ((mask & 4) != 0)
                writer.ucwshfhg(unchecked((uint)expireDays));
            if ((mask & 8) != 0)
                writer.ucwshfhf(license.Type);
        }
        /// <summary>
        /// The sections are written in a fixed order, header, licensee, product, assemblies,
        /// components, fields, features, restrictions and signature provider, and each one writes
        /// nothing when it has no data.
        /// </summary>
        private void WriteFullLicense(kubsflrg writer, ILicense license)
        {
            if (HasSupportInfo(license))
                WriteExtendedHeader(writer, license);
            else
                WriteHeader(writer, license);

            WriteLicensee(writer, license);
            WriteProduct(writer, license);
            WriteAssemblies(writer, license);
            WriteComponents(writer, license);
            WriteFields(writer, license);
            WriteFeatures(writer, license);
            WriteRestrictions(writer, license);
            WriteSignatureProvider(writer, license);
        }
        /// <summary>
        /// A support expire date or a Sites value needs the extended header, because only its
        /// 6-flag mask has bits for them.
        /// </summary>
        private bool HasSupportInfo(ILicense license)
        {
            if (license.SupportExpireDate != null)
                return true;
            if (license.Sites != null)
                return true;

            return false;
        }
        private void WriteSignatureProvider(kubsflrg writer, ILicense license)
        {
            var provider = Mediator;
            if (provider == null)
                return;

            // Tag 13 is followed by the algorithm name, and then, only for providers that
            // implement ILicenseSerializable, by their serialized bytes.
            writer.ucwshfgz(13L, 4);

            // Signature algorithm
            writer.ucwshfhf(provider.AlgorithmName);

            // Signature structure
            if (!(provider is ILicenseSerializable serializable))
                return;

            var stream = new System.IO.MemoryStream();
            // Disposing the BinaryWriter flushes its output into the MemoryStream, and
            // MemoryStream.ToArray still works after the stream has been closed.
            using (var binaryWriter = new System.IO.BinaryWriter(stream))
            {
                serializable.Write(binaryWriter);
            }
            writer.ucwshfgx();
            writer.ucwshfhh(stream.ToArray());
        }
        private void WriteRestrictions(kubsflrg writer, ILicense license)
        {
            if (license.Restrictions == null)
                return;

            foreach (var restriction in license.Restrictions)
                WriteRestriction(writer, restriction);
        }
        /// <summary>
        /// Each known restriction type writes tag 8 with width 4, then a subtype with width 3 (4
        /// for trial, 3 for hardware, 2 for domain, 5 or 6 for usage, 1 for beta, 7 for any other
        /// type), then its mask and values. A known restriction whose mask is 0 is left out
        /// entirely.
        /// </summary>
        private void WriteRestriction(kubsflrg writer, Restriction restriction)
        {
            if (restriction is TrialRestriction)
            {
                var trial = (TrialRestriction)restriction;

                // Six flags give the trial a 6-wide mask. For example, a trial with only RunCount
                // and Terms gives [false, false, true, false, false, true], so the mask is 36.
                var mask = ComputeMask(new bool[] {
                    HasRestrictionHeader(trial), trial.ExpireDays!=null, trial.RunCount!=null, trial.RunInstances!=null, trial.RunTime!=null, !string.IsNullOrEmpty(trial.Terms)
                });

                if (mask != 0)
                {
                    writer.ucwshfgz(8L, 4);
                    writer.ucwshfgz(4L, 3);
                    writer.ucwshfgz(mask, 6);

                    if ((mask & 1) != 0)
                        WriteRestrictionHeader(writer, trial);
                    if ((mask & 2) != 0)
                        writer.ucwshfhg(unchecked((uint)trial.ExpireDays.Value));
                    if ((mask & 4) != 0)
                        writer.ucwshfhg(unchecked((uint)trial.RunCount.Value));
                    if ((mask & 8) != 0)
                        writer.ucwshfhg(unchecked((uint)trial.RunInstances.Value));
                    // RunTime is written as its Ticks count with ucwshfhe, unlike the other trial
                    // values, which are written as uint.
                    if ((mask & 16) != 0)
                        writer.ucwshfhe(trial.RunTime.Value.Ticks);
                    if ((mask & 32) != 0)
                        writer.ucwshfhf(trial.Terms);
                }
            }
            else if (restriction is HardwareRestriction)
            {
                var hardware = (HardwareRestriction)restriction;

                var mask = ComputeMask(new bool[]
                {
                    HasRestrictionHeader(hardware), !string.IsNullOrEmpty(hardware.HardwareKey), !kubsflqn.ueopxmld(hardware.Data)
                });
                if (mask != 0)
                {
                    writer.ucwshfgz(8L, 4);
                    writer.ucwshfgz(3L, 3);
                    writer.ucwshfgz(mask, 3);

                    if ((mask & 1) != 0)
                        WriteRestrictionHeader(writer, hardware);
                    if ((mask & 2) != 0)
                        writer.ucwshfhf(hardware.HardwareKey);
                    if ((mask & 4) != 0)
                        writer.ucwshfhh(hardware.Data);
                }
            }
            else if (restriction is DomainRestriction)
            {
                var domain = (DomainRestriction)restriction;

                var mask = ComputeMask(new bool[]
                {
                    HasRestrictionHeader(domain), !string.IsNullOrEmpty(domain.Domain), !string.IsNullOrEmpty(domain.Role)
                });
                if (mask != 0)
                {
                    writer.ucwshfgz(8L, 4);
                    writer.ucwshfgz(2L, 3);
                    writer.ucwshfgz(mask, 3);

                    if ((mask & 1) != 0)
                        WriteRestrictionHeader(writer, domain);
                    if ((mask & 2) != 0)
                        writer.ucwshfhf(domain.Domain);
                    if ((mask & 4) != 0)
                        writer.ucwshfhf(domain.Role);
                }
            }
            else if (restriction is UsageRestriction)
            {
                var usageRestriction = (UsageRestriction)restriction;
                var hasProcessList = !string.IsNullOrEmpty(usageRestriction.ProcessList);
                // Bit 8 can only be set when a process list is present, so a width of 3 holds the
                // mask otherwise; the subtype also changes from 5 to 6 in that case.
                var maskWidth = hasProcessList ? 4 : 3;

                var usage = usageRestriction.Usage;

                var mask = ComputeMask(new bool[]
                {
                    HasRestrictionHeader(usageRestriction), !string.IsNullOrEmpty(usage), usageRestriction.CanRunInVirtualEnvironment!=null, hasProcessList
                });
                if (mask != 0)
                {
                    writer.ucwshfgz(8L, 4);
                    writer.ucwshfgz(hasProcessList ? 6 : 5, 3);
                    writer.ucwshfgz(mask, maskWidth);

                    if ((mask & 1) != 0)
                        WriteRestrictionHeader(writer, usageRestriction);
                    // Writes true only when Usage equals "Production", ignoring case; any other
                    // non-empty value, such as "Development", is written as false.
                    if ((mask & 2) != 0)
                        writer.ucwshfgy(string.Equals("Production", usage, StringComparison.OrdinalIgnoreCase));
                    if ((mask & 4) != 0)
                        writer.ucwshfgy(usageRestriction.CanRunInVirtualEnvironment.Value);
                    if ((mask & 8) != 0)
                        writer.ucwshfhf(usageRestriction.ProcessList);
                }
            }
            else if (restriction is BetaRestriction)
            {
                var beta = (BetaRestriction)restriction;

                var mask = ComputeMask(new bool[]
                {
                    HasRestrictionHeader(beta), !string.IsNullOrEmpty(beta.BuildType), !string.IsNullOrEmpty(beta.RecentChanges)
                });
                if (mask != 0)
                {
                    writer.ucwshfgz(8L, 4);
                    writer.ucwshfgz(1L, 3);
                    writer.ucwshfgz(mask, 3);

                    if ((mask & 1) != 0)
                        WriteRestrictionHeader(writer, beta);
                    if ((mask & 2) != 0)
                        writer.ucwshfhf(beta.BuildType);
                    if ((mask & 4) != 0)
                        writer.ucwshfhf(beta.RecentChanges);
                }
            }
            else
            {
                // Any other restriction type is always written, even when it has no data: first
                // its name, then, if it implements ILicenseSerializable, a length followed by its
                // bytes.
                writer.ucwshfgz(8L, 4);
                writer.ucwshfgz(7L, 3);

                writer.ucwshfhf(restriction.Name);
                if (restriction is ILicenseSerializable)
                {
                    var serializableRestriction = (ILicenseSerializable)restriction;
                    var stream = new System.IO.MemoryStream();
                    byte[] bytes;
                    using (var binaryWriter = new System.IO.BinaryWriter(stream))
                        serializableRestriction.Write(binaryWriter);
                    bytes = stream.ToArray();

                    // The length is always written for a serializable restriction, but ucwshfgx
                    // and the bytes follow only when the length is nonzero.
                    writer.ucwshfhd(bytes.Length);
                    if (bytes.Length != 0)
                    {
                        writer.ucwshfgx();
                        writer.ucwshfhb(bytes);
                    }
                }
            }
        }
        /// <summary>
        /// Each feature gets its own tag 7 record with a 5-wide mask. The name is always written
        /// and sits outside the mask, and the Key and Data arrays count as present only when they
        /// are non-empty.
        /// </summary>
        private static void WriteFeatures(kubsflrg writer, ILicense license)
        {
            if (license.Features == null)
                return;

            foreach (var feature in license.Features)
            {
                var flags = new bool[5];

                flags[0] = !string.IsNullOrEmpty(feature.Id);
                flags[1] = feature.ExpireDate != null;
                flags[2] = !string.IsNullOrEmpty(feature.Description);
                flags[3] = feature.Key != null && feature.Key.Length != 0;
                flags[4] = feature.Data != null && feature.Data.Length != 0;

                var mask = ComputeMask(flags);

                writer.ucwshfgz(7L, 4);
                writer.ucwshfgz(mask, 5);
                writer.ucwshfhf(feature.Name);

                if ((mask & 1) != 0)
                    writer.ucwshfhf(feature.Id);
                if ((mask & 2) != 0)
                    writer.ucwshfhj(feature.ExpireDate.Value);
                if ((mask & 4) != 0)
                    writer.ucwshfhf(feature.Description);
                if ((mask & 8) != 0)
                    writer.ucwshfhh(feature.Key);
                if ((mask & 16) != 0)
                    writer.ucwshfhh(feature.Data);
            }
        }
        /// <summary>
        /// Each field gets its own tag 6 record with a 2-wide mask for Id and Name, followed by the
        /// value as UTF-8 bytes. The value is always written, so a null Value makes GetBytes throw
        /// an ArgumentNullException.
        /// </summary>
        private static void WriteFields(kubsflrg writer, ILicense license)
        {
            if (license.Fields == null)
                return;

            foreach (var field in license.Fields)
            {
                var mask = ComputeMask(new bool[]
                {
                    !string.IsNullOrEmpty(field.Id), !string.IsNullOrEmpty(field.Name)
                });
                byte[] buffer;

                writer.ucwshfgz(6L, 4);
                writer.ucwshfgz(mask, 2);

                if ((mask & 1) != 0)
                    writer.ucwshfhf(field.Id);
                if ((mask & 2) != 0)
                    writer.ucwshfhf(field.Name);

                buffer = System.Text.Encoding.UTF8.GetBytes(field.Value);
                writer.ucwshfhh(buffer);
            }
        }
        /// <summary>
        /// Writes one tag 5 record for each component string, with no mask.
        /// </summary>
        private static void WriteComponents(kubsflrg writer, ILicense license)
        {
            if (license.Components == null)
                return;

            foreach (var component in license.Components)
            {
                writer.ucwshfgz(5L, 4);
                writer.ucwshfhf(component);
            }
        }
        /// <summary>
        /// Each assembly name is passed to kubsflqf.pfilatub and written as a tag 12 record:
        /// vbycsnaj is always written, and vbycsnal, vbycsnak and vbycsnam are included only when
        /// they are non-empty, in bit order 1, 2 and 4.
        /// </summary>
        private static void WriteAssemblies(kubsflrg writer, ILicense license)
        {
            if (license.Assemblies == null)
                return;

            foreach (var assemblyName in license.Assemblies)
            {
                var assembly = kubsflqf.pfilatub(assemblyName);

                var mask = ComputeMask(new bool[]
                {
                    !string.IsNullOrEmpty(assembly.vbycsnal), !string.IsNullOrEmpty(assembly.vbycsnak), !string.IsNullOrEmpty(assembly.vbycsnam)
                });

                writer.ucwshfgz(12L, 4);
                writer.ucwshfgz(mask, 3);
                writer.ucwshfhf(assembly.vbycsnaj);

                if ((mask & 1) != 0)
                    writer.ucwshfhf(assembly.vbycsnal);
                if ((mask & 2) != 0)
                    writer.ucwshfhf(assembly.vbycsnak);
                if ((mask & 4) != 0)
                    writer.ucwshfhf(assembly.vbycsnam);
            }
        }
        /// <summary>
        /// A null product, or one whose six strings are all empty, produces no record at all.
        /// </summary>
        private static void WriteProduct(kubsflrg writer, ILicense license)
        {
            if (license.Product == null)
                return;

            var product = license.Product;

            var mask = ComputeMask(new bool[]
            {
                !string.IsNullOrEmpty(product.Id), !string.IsNullOrEmpty(product.Name), !string.IsNullOrEmpty(product.Version), !string.IsNullOrEmpty(product.Copyright), !string.IsNullOrEmpty(product.Url), !string.IsNullOrEmpty(product.Description)
            });
            if (mask == 0)
                return;

            writer.ucwshfgz(4L, 4);

            // Mask
            writer.ucwshfgz(mask, 6);

            if ((mask & 1) != 0)
                writer.ucwshfhf(product.Id);
            if ((mask & 2) != 0)
                writer.ucwshfhf(product.Name);
            if ((mask & 4) != 0)
                writer.ucwshfhf(product.Version);
            if ((mask & 8) != 0)
                writer.ucwshfhf(product.Copyright);
            if ((mask & 16) != 0)
                writer.ucwshfhf(product.Url);
            if ((mask & 32) != 0)
                writer.ucwshfhf(product.Description);
        }
        /// <summary>
        /// The extended form (tag 10) is chosen when Url or Data is present; otherwise the 4-flag
        /// form (tag 3) is enough.
        /// </summary>
        private static void WriteLicensee(kubsflrg writer, ILicense license)
        {
            if (license.Licensee == null)
                return;

            var licensee = license.Licensee;
            if (HasExtendedLicenseeInfo(licensee))
                WriteExtendedLicenseeInfo(writer, licensee);
            else
                WriteLicenseeInfo(writer, licensee);
        }
        /// <summary>
        /// A license with no Id, no dates and no Type gets no header record, so its first record is
        /// whichever later section has data.
        /// </summary>
        private static void WriteHeader(kubsflrg writer, ILicense license)
        {
            var mask = ComputeMask(new bool[]
            {
                !string.IsNullOrEmpty(license.Id), license.IssueDate != null, license.ExpireDate != null, !string.IsNullOrEmpty(license.Type)
            });
            if (mask == 0)
                return;

            // License meta data
            writer.ucwshfgz(1L, 4);
            writer.ucwshfgz(mask, 4);

            if ((mask & 1) != 0)
                writer.ucwshfhf(license.Id);
            if ((mask & 2) != 0)
                writer.ucwshfhj(license.IssueDate.Value);
            if ((mask & 4) != 0)
                writer.ucwshfhj(license.ExpireDate.Value);
            if ((mask & 8) != 0)
                writer.ucwshfhf(license.Type);
        }
        /// <summary>
        /// Chosen only when HasSupportInfo is true, so bit 16 or bit 32 is always set and the
        /// zero-mask return does not trigger here. The mask holds six flags but is written with
        /// width 8.
        /// </summary>
        private static void WriteExtendedHeader(kubsflrg writer, ILicense license)
        {
            var mask = ComputeMask(new bool[]
            {
                !string.IsNullOrEmpty(license.Id), license.IssueDate != null, license.ExpireDate != null, !string.IsNullOrEmpty(license.Type), license.SupportExpireDate != null, license.Sites != null
            });
            if (mask == 0)
                return;

            // License meta data
            writer.ucwshfgz(14L, 4);
            writer.ucwshfgz(mask, 8);

            if ((mask & 1) != 0)
                writer.ucwshfhf(license.Id);
            if ((mask & 2) != 0)
                writer.ucwshfhj(license.IssueDate.Value);
            if ((mask & 4) != 0)
                writer.ucwshfhj(license.ExpireDate.Value);
            if ((mask & 8) != 0)
                writer.ucwshfhf(license.Type);
            if ((mask & 16) != 0)
                writer.ucwshfhj(license.SupportExpireDate.Value);
            // Sites is written with ucwshfhd, the same call that writes the length of a custom
            // restriction's bytes.
            if ((mask & 32) != 0)
                writer.ucwshfhd(license.Sites.Value);
        }
        /// <summary>
        /// True when Url or non-empty Data is present, the two values that only the extended
        /// licensee record can hold.
        /// </summary>
        private static bool HasExtendedLicenseeInfo(Licensee licensee)
        {
            if (string.IsNullOrEmpty(licensee.Url) == false)
                return true;
            if (licensee.Data != null && licensee.Data.Length != 0)
                return true;

            return false;
        }
        private static void WriteLicenseeInfo(kubsflrg writer, Licensee licensee)
        {
            // Licensee information
            var mask = ComputeMask(new bool[]
            {
                !string.IsNullOrEmpty(licensee.Id), !string.IsNullOrEmpty(licensee.Name), !string.IsNullOrEmpty(licensee.ContactInfo), !string.IsNullOrEmpty(licensee.Company)
            });
            if (mask == 0)
                return;

            writer.ucwshfgz(3L, 4);

            // Mask
            writer.ucwshfgz(mask, 4);

            if ((mask & 1) != 0)
                writer.ucwshfhf(licensee.Id);
            if ((mask & 2) != 0)
                writer.ucwshfhf(licensee.Name);
            if ((mask & 4) != 0)
                writer.ucwshfhf(licensee.ContactInfo);
            if ((mask & 8) != 0)
                writer.ucwshfhf(licensee.Company);
        }
        /// <summary>
        /// Chosen only when HasExtendedLicenseeInfo is true, so bit 16 or bit 32 is always set and
        /// the mask is never 0 on this path.
        /// </summary>
        private static void WriteExtendedLicenseeInfo(kubsflrg writer, Licensee licensee)
        {
            // Licensee information
            var flags = new bool[]
            {
                !string.IsNullOrEmpty(licensee.Id), !string.IsNullOrEmpty(licensee.Name), !string.IsNullOrEmpty(licensee.ContactInfo), !string.IsNullOrEmpty(licensee.Company), !string.IsNullOrEmpty(licensee.Url), (licensee.Data != null && licensee.Data.Length != 0)
            };
            var mask = ComputeMask(flags);
            if (mask == 0)
                return;

            writer.ucwshfgz(10L, 4);

            // Mask
            writer.ucwshfgz(mask, 6);

            if ((mask & 1) != 0)
                writer.ucwshfhf(licensee.Id);
            if ((mask & 2) != 0)
                writer.ucwshfhf(licensee.Name);
            if ((mask & 4) != 0)
                writer.ucwshfhf(licensee.ContactInfo);
            if ((mask & 8) != 0)
                writer.ucwshfhf(licensee.Company);
            if ((mask & 16) != 0)
                writer.ucwshfhf(licensee.Url);
            if ((mask & 32) != 0)
                writer.ucwshfhh(licensee.Data);
        }
        /// <summary>
        /// Decides bit 1 of every restriction mask; when it is false, WriteRestrictionHeader is
        /// skipped.
        /// </summary>
        private bool HasRestrictionHeader(Restriction restriction)
        {
            return !string.IsNullOrEmpty(restriction.Id) || restriction.ExpireDate != null;
        }
        private void WriteRestrictionHeader(kubsflrg writer, Restriction restriction)
        {
            // Restriction Id and expire date
            var mask = ComputeMask(new bool[]
            {
                !string.IsNullOrEmpty(restriction.Id), false, restriction.ExpireDate != null
            });

            writer.ucwshfgz(unchecked((long)mask), 3);
            if ((mask & 1) != 0)
                writer.ucwshfhf(restriction.Id);

            if ((mask & 4) != 0)
                writer.ucwshfhj(restriction.ExpireDate.Value);
        }
        /// <summary>
        /// The loop runs from the last flag to the first, shifting left each time, so flags[0] ends
        /// up in bit 0. For example, [true, false, true, false] gives 0, then 1, then 2, then 5.
        /// Shifting binds tighter than |, so each step shifts first and then adds the new bit. No
        /// caller passes more than six flags, so the result stays well within an int.
        /// </summary>
        private static int ComputeMask(params bool[] flags)
        {
            int mask = 0;
            for (int i = flags.Length - 1; i >= 0; i--)
                mask = mask << 1 | (flags[i] ? 1 : 0);
            return mask;
        }
        #endregion Methods
    }
}
