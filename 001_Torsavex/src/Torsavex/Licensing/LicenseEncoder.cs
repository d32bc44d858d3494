/*
 * Serializes a list of license objects into one packed bit stream, then appends a hardware key and
 * can prepend a byte prefix to form the final output. Encode drives the process: each license goes
 * through WriteLicense, which picks a short compact layout or a full layout of tagged sections.
 * Every section starts with a 4-bit tag and a presence bitmask built by GetFlags, and only the
 * values whose bits are set follow. The encoder keeps its results in instance fields: Signature
 * holds the license bits alone and Signature4 the finished buffer. Signature2, Signature3 and
 * SignatureProvider must be set before Encode is called for them to take effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Not thread-safe: Encode overwrites the shared result fields on each call, so read Signature
    /// and Signature4 after a call finishes.
    /// </summary>
    internal sealed class LicenseEncoder
    {
        /// <summary>
        /// License bits only, taken after the final flush and before the hardware key is added.
        /// </summary>
        private byte[] _signature;
        /// <summary>
        /// Final output of Encode: license bits plus hardware key, with the Signature3 prefix in
        /// front when one is set.
        /// </summary>
        private byte[] _signature4;
        /// <summary>
        /// Hardware key bytes appended after the license bits; a null value is treated as empty by
        /// GetHardwareKey.
        /// </summary>
        private byte[] _signature2;
        /// <summary>
        /// Optional prefix; when non-empty it is placed before the encoded data and passed to the
        /// encode step along with it.
        /// </summary>
        private byte[] _signature3;
        /// <summary>
        /// Sets the algorithm section written at the end of each full license, and the compact
        /// layout is allowed only when this is an ECDsaSignature.
        /// </summary>
        private ISignatureProvider _signatureProvider;

        public byte[] Signature { get { return _signature; } }
        public byte[] Signature4 { get { return _signature4; } }
        public byte[] Signature2 { get { return _signature2; } set { _signature2 = value; } }
        public byte[] Signature3 { get { return _signature3; } set { _signature3 = value; } }
        public ISignatureProvider SignatureProvider { get { return _signatureProvider; } set { _signatureProvider = value; } }

        /// <summary>
        /// _signature2 is left null here, which is why GetHardwareKey has to check for null.
        /// </summary>
        public LicenseEncoder()
        {
            _signature = new byte[0];
            _signature4 = new byte[0];
            _signature3 = new byte[0];
        }

        internal void Encode(IList<ILicense> licenses)
        {
            // With an empty list nothing is written and Signature and Signature4 keep their
            // earlier values.
            if (licenses.Count == 0) return;

            using (MemoryStream ms = new MemoryStream())
            {
                byte[] data;

                using (BitWriter writer = new BitWriter(ms))
                {
                    bool hasData = false;
                    // WriteLicense returns true only for compact licenses, so the loop writes
                    // compact licenses until the first full one and stops there; any licenses
                    // after a full one are never encoded. Example: [compact, full, compact] writes
                    // only the first two.
                    foreach (ILicense l in licenses)
                    {
                        hasData = WriteLicense(writer, l);
                        if (!hasData)
                            break;
                    }

                    // A 4-bit zero tag closes the stream after a full license; when every license
                    // was compact, no closing tag is written.
                    if (!hasData)
                        writer.WriteBits(0L, 4);

                    writer.Flush();

                    // Taken after Flush so that any pending bits are included; the hardware key
                    // written next is left out of this copy.
                    _signature = ms.ToArray();

                    writer.WriteBytes(GetHardwareKey());
                }

                data = ms.ToArray();

                // For a prefix of 3 bytes and 10 data bytes, temp has 13 bytes: prefix at 0..2,
                // data at 3..12, and Encode receives offset 3 and length 10.
                if (_signature3.Length != 0)
                {
                    var temp = new byte[_signature3.Length + data.Length];
                    Array.Copy(_signature3, temp, _signature3.Length);
                    Array.Copy(data, 0, temp, _signature3.Length, data.Length);
                    Obfuscation.Encode(temp, _signature3, _signature3.Length, data.Length);
                    data = temp;
                }

                _signature4 = data;
            }
        }

        /// <summary>
        /// The compact layout holds only id, expire date, trial expire days and type, so any
        /// license carrying other data must use the full layout.
        /// </summary>
        private bool CanWriteCompact(ILicense license)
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
            
            // At most one restriction is allowed, and it must be a TrialRestriction that sets
            // nothing beyond ExpireDays and its header fields.
            if (license.Restrictions != null && license.Restrictions.Count > 1)
                return false;

            if (license.Restrictions != null && license.Restrictions.Count == 1)
            {
                foreach (Restriction r4 in license.Restrictions)
                {
                    TrialRestriction tr = r4 as TrialRestriction;
                    if (tr == null)
                        return false;
                        
                    if (tr.RunCount != null || tr.RunInstances != null || tr.ExpireDate != null || tr.RunTime != null)
                        return false;
                }
            }

            //check id
            int id;
            var licenseId = license.Id;
            // A non-numeric id such as "A-17" forces the full layout, because the compact layout
            // stores the id as a UInt32.
            if (licenseId != null && !int.TryParse(licenseId, out id))
                return false;
                   
            if (license.ExpireDate != null)
            {
                var expireDate = license.ExpireDate.Value;

                // The expire date must fall in the years 2000 to 2127 inclusive for
                // WriteCompactDate to be used.
                if (expireDate.Year < 2000)
                    return false;
                if (expireDate.Year > 2127)
                    return false;
            }

            return SignatureProvider is ECDsaSignature;
        }

        /// <summary>
        /// Returns Signature2, or an empty array in its place when it is null, so WriteBytes never
        /// receives null.
        /// </summary>
        private byte[] GetHardwareKey()
        {
            var hardkey = Signature2;
            return hardkey != null ? hardkey : new byte[0];
        }

        /// <summary>
        /// The return value tells Encode whether to keep going: true means a compact license was
        /// written.
        /// </summary>
        private bool WriteLicense(BitWriter writer, ILicense license)
        {
            bool vl = CanWriteCompact(license);
            if (vl)
                WriteCompactLicense(writer, license);
            else
                WriteFullLicense(writer, license);
            return vl;
        }

        /// <summary>
        /// Layout: tag 9 in 4 bits, a 4-bit presence mask, then the present values in bit order
        /// (id, expire date, trial days, type).
        /// </summary>
        private void WriteCompactLicense(BitWriter writer, ILicense license)
        {
            //license flag
            writer.WriteBits(9L, 4);

            int id = 0;
            bool idSupported = license.Id != null && Int32.TryParse(license.Id, out id);

            ICollection<Restriction> rl3 = license.Restrictions;
            int r3Type = 0;
            bool hasTrialRestrictions = false;
            // Only the first TrialRestriction is considered; if its ExpireDays is null the trial
            // bit stays clear and nothing about the restriction is written.
            if (rl3 != null && rl3.Count > 0)
            {
                foreach (Restriction r3 in license.Restrictions)
                {
                    var tr = r3 as TrialRestriction;
                    if (tr != null)
                    {
                        if (tr.ExpireDays == null)
                            break;

                        hasTrialRestrictions = true;
                        r3Type = tr.ExpireDays.Value;
                        break;
                    }
                }
            }

            // Example: id "42", an expire date, no trial days and type "Pro" give flags 1 + 2 + 8
            // = 11, so the id, the compact date and the type string are written.
            var restrictions = new bool[] { idSupported, license.ExpireDate != null, hasTrialRestrictions, !(string.IsNullOrEmpty(license.Type)) };
            int flags = GetFlags(restrictions);

            //write flags
            writer.WriteBits(flags, 4);

            // The int id parsed above is cast to UInt32; a negative id is written with its sign
            // bits reinterpreted.
            if ((flags & 1) != 0)
                writer.WriteUInt32((UInt32)id);
            if ((flags & 2) != 0)
                writer.WriteCompactDate(license.ExpireDate.Value);
            if ((flags & 4) != 0)
                writer.WriteUInt32((UInt32)r3Type);
            if ((flags & 8) != 0)
                writer.WriteString(license.Type);
        }

        /// <summary>
        /// Sections always appear in this order; sections that have no data write nothing, and no
        /// end marker is written per license.
        /// </summary>
        private void WriteFullLicense(BitWriter writer, ILicense license)
        {
            if (HasExtendedHeader(license))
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
        /// The extended header is chosen only when a field exists that the plain header cannot
        /// hold.
        /// </summary>
        private bool HasExtendedHeader(ILicense license)
        {
            if (license.SupportExpireDate != null)
                return true;
            if (license.Sites != null)
                return true;
            return false;
        }

        /// <summary>
        /// Skipped when no provider is set; otherwise tag 13 and the algorithm name are written,
        /// followed by the provider's own serialized bytes if it supports ILicenseSerializable.
        /// </summary>
        private void WriteSignatureProvider(BitWriter writer, ILicense license)
        {
            var provider = SignatureProvider;
            if (provider == null)
                return;

            writer.WriteBits(13L, 4);

            writer.WriteString(provider.AlgorithmName);

            var serializable = provider as ILicenseSerializable;
            // A provider without ILicenseSerializable contributes only its name, and no length or
            // byte block follows it.
            if (serializable == null)
                return;
            
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    serializable.Write(bw);
                }

                // The writer is flushed before the serialized block is appended, as is also done
                // in the custom-restriction branch.
                writer.Flush();
                writer.WriteBytes(ms.ToArray());
            }
        }

        private void WriteRestrictions(BitWriter writer, ILicense license)
        {
            if (license.Restrictions != null)
            {
                foreach (var customAttribute in license.Restrictions)
                    WriteRestriction(writer, customAttribute);
            }
        }

        /// <summary>
        /// Every known restriction type writes tag 8, a 3-bit type code and a presence mask as wide
        /// as its flag list. Known types whose mask is zero are dropped entirely, while an unknown
        /// type is always written, with its name.
        /// </summary>
        private void WriteRestriction(BitWriter writer, Restriction restriction)
        {
            if (restriction is TrialRestriction)
            {
                var restr = (TrialRestriction)restriction;

                int rw = GetFlags(
                    new bool[]
                    {
                        HasRestrictionHeader(restr),
                        restr.ExpireDays != null,
                        restr.RunCount != null,
                        restr.RunInstances != null,
                        restr.RunTime != null,
                        !string.IsNullOrEmpty(restr.Terms)
                    });

                // Trial uses 6 mask bits: header, expire days, run count, run instances, run time
                // (as Int64 ticks) and terms.
                if (rw == 0)
                    return;
                //restriction flag
                writer.WriteBits(8L, 4);

                //trial type flag
                writer.WriteBits(4L, 3);

                //write flags
                writer.WriteBits(rw, 6);

                if ((rw & 1) != 0)
                    WriteRestrictionHeader(writer, restr);

                if ((rw & 2) != 0)
                    writer.WriteUInt32((UInt32)restr.ExpireDays.Value);
                if ((rw & 4) != 0)
                    writer.WriteUInt32((UInt32)restr.RunCount.Value);
                if ((rw & 8) != 0)
                    writer.WriteUInt32((UInt32)restr.RunInstances.Value);
                if ((rw & 16) != 0)
                    writer.WriteInt64(restr.RunTime.Value.Ticks);
                if ((rw & 32) != 0)
                    writer.WriteString(restr.Terms);
            }
            
            else if (restriction is HardwareRestriction)
            {
                HardwareRestriction restr = (HardwareRestriction)restriction;
            
                int w0 = GetFlags(
                    new bool[]
                    {
                        HasRestrictionHeader(restr),
                        !string.IsNullOrEmpty(restr.HardwareKey),
                        !Obfuscation.IsNullOrEmpty(restr.Data)
                    });

                // Hardware uses 3 mask bits: header, hardware key string and raw data bytes.
                if (w0 == 0)
                    return;

                //restriction flag
                writer.WriteBits(8L, 4);
                
                //hardware type flag
                writer.WriteBits(3L, 3);

                //write flags
                writer.WriteBits(w0, 3);
                if ((w0 & 1) != 0)
                    WriteRestrictionHeader(writer, restr);
                if ((w0 & 2) != 0)
                    writer.WriteString(restr.HardwareKey);
                if ((w0 & 4) != 0)
                    writer.WriteBytes(restr.Data);
            }
            else if (restriction is DomainRestriction)
            {
                DomainRestriction restr = (DomainRestriction)restriction;
                int w1 = GetFlags(new bool[] { HasRestrictionHeader(restr), !string.IsNullOrEmpty(restr.Domain), !string.IsNullOrEmpty(restr.Role) });

                // Domain uses 3 mask bits: header, domain and role.
                if (w1 == 0)
                    return;

                //restriction flag
                writer.WriteBits(8L, 4);
                
                //domain type flag
                writer.WriteBits(2L, 3);

                //write flags
                writer.WriteBits(w1, 3);
                if ((w1 & 1) != 0)
                    WriteRestrictionHeader(writer, restr);
                if ((w1 & 2) != 0)
                    writer.WriteString(restr.Domain);
                if ((w1 & 4) != 0)
                    writer.WriteString(restr.Role);
            }
            else if (restriction is UsageRestriction)
            {
                UsageRestriction restr = (UsageRestriction)restriction;

                bool hasProcessList = !string.IsNullOrEmpty(restr.ProcessList);
                // A process list switches the type code from 5 to 6 and widens the mask from 3 to
                // 4 bits; without one, bit 3 is always clear, so 3 bits are enough.
                bool extended = hasProcessList;
                string usage = restr.Usage;

                int w2 = GetFlags(new bool[] { HasRestrictionHeader(restr), !string.IsNullOrEmpty(usage), restr.CanRunInVirtualEnvironment != null, hasProcessList });

                if (w2 == 0)
                    return;

                //restriction flag
                writer.WriteBits(8L, 4);

                //usage type flag
                writer.WriteBits(extended ? 6 : 5, 3);

                //write flags
                writer.WriteBits(w2, extended ? 4 : 3);
                if ((w2 & 1) != 0)
                    WriteRestrictionHeader(writer, restr);
                // Usage is reduced to one boolean, true only when it equals a one-character string
                // built from a char code, ignoring case.
                if ((w2 & 2) != 0)
                    writer.WriteBoolean(string.Equals("" + (char)0x2D, usage, StringComparison.OrdinalIgnoreCase));
                if ((w2 & 4) != 0)
                    writer.WriteBoolean(restr.CanRunInVirtualEnvironment.Value);
                if ((w2 & 8) != 0)
                    writer.WriteString(restr.ProcessList);
            }
            else if (restriction is BetaRestriction)
            {
                BetaRestriction restr = (BetaRestriction)restriction;
                // Beta uses 3 mask bits: header, build type and recent changes.
                int w4 = GetFlags(new bool[] { HasRestrictionHeader(restr), !string.IsNullOrEmpty(restr.BuildType), !string.IsNullOrEmpty(restr.RecentChanges) });

                if (w4 == 0)
                    return;

                //restriction flag
                writer.WriteBits(8L, 4);
                
                //beta type flag
                writer.WriteBits(1L, 3);

                //write flags
                writer.WriteBits(w4, 3);

                if ((w4 & 1) != 0)
                    WriteRestrictionHeader(writer, restr);
                if ((w4 & 2) != 0)
                    writer.WriteString(restr.BuildType);
                if ((w4 & 4) != 0)
                    writer.WriteString(restr.RecentChanges);
            }
            else
            {
                //restriction flag
                writer.WriteBits(8L, 4);

                //custom restrictions
                writer.WriteBits(7L, 3);
                // Any other Restriction subtype goes down this branch as type 7, identified by its
                // Name.
                writer.WriteString(restriction.Name);

                if (restriction is ILicenseSerializable)
                {
                    var tmpRest = (ILicenseSerializable)restriction;

                    byte[] xr;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (BinaryWriter bw = new BinaryWriter(ms))
                        {
                            tmpRest.Write(bw);
                        }
                        xr = ms.ToArray();
                    }

                    // A byte count comes before the serialized block so a reader can skip it; when
                    // the count is 0, no block follows. A non-serializable custom restriction
                    // writes only its name, with no count.
                    writer.WriteInt32(xr.Length);
                    if (xr.Length != 0)
                    {
                        writer.Flush();
                        writer.WriteRawBytes(xr);
                    }
                }
            }
        }

        /// <summary>
        /// Each feature writes tag 7, a 5-bit mask and then its Name, which is written
        /// unconditionally, followed by the optional id, expire date, description, key and data.
        /// </summary>
        private static void WriteFeatures(BitWriter writer, ILicense license)
        {
            if (license.Features == null)
                return;

            foreach (Feature customAttribute in license.Features)
            {
                // An empty Key or Data array counts as absent, just like null, so its bit stays
                // clear.
                var w5Type = GetFlags(new bool[] { !string.IsNullOrEmpty(customAttribute.Id), customAttribute.ExpireDate != null, !string.IsNullOrEmpty(customAttribute.Description), customAttribute.Key != null && customAttribute.Key.Length != 0, customAttribute.Data != null && customAttribute.Data.Length != 0 });

                //feature
                writer.WriteBits(7L, 4);

                writer.WriteBits(w5Type, 5);
                {
                    writer.WriteString(customAttribute.Name);
                    if ((w5Type & 1) != 0)
                        writer.WriteString(customAttribute.Id);
                    if ((w5Type & 2) != 0)
                        writer.WriteDateTime(customAttribute.ExpireDate.Value);
                    if ((w5Type & 4) != 0)
                        writer.WriteString(customAttribute.Description);
                    if ((w5Type & 8) != 0)
                        writer.WriteBytes(customAttribute.Key);
                    if ((w5Type & 16) != 0)
                        writer.WriteBytes(customAttribute.Data);
                }
            }
        }

        /// <summary>
        /// Each field writes tag 6, a 2-bit mask for id and name, and then its value, which is
        /// always present.
        /// </summary>
        private static void WriteFields(BitWriter writer, ILicense license)
        {
            if (license.Fields == null)
                return;

            foreach (Field customAttribute in license.Fields)
            {
                var w6Type = GetFlags(new bool[] { !string.IsNullOrEmpty(customAttribute.Id), !string.IsNullOrEmpty(customAttribute.Name) });

                //field
                writer.WriteBits(6L, 4);

                writer.WriteBits(w6Type, 2);
                {
                    if ((w6Type & 1) != 0)
                        writer.WriteString(customAttribute.Id);
                    if ((w6Type & 2) != 0)
                        writer.WriteString(customAttribute.Name);
                    // Value is required: Encoding.UTF8.GetBytes throws on null. An empty string
                    // gives a zero-length byte block.
                    var temp = Encoding.UTF8.GetBytes(customAttribute.Value);
                    writer.WriteBytes(temp);
                }
            }
        }

        /// <summary>
        /// Each component string gets its own tag 5 entry, and no count is written.
        /// </summary>
        private static void WriteComponents(BitWriter writer, ILicense license)
        {
            if (license.Components == null)
                return;

            foreach (string c in license.Components)
            {
                //component
                writer.WriteBits(5L, 4);
                writer.WriteString(c);
            }
        }

        /// <summary>
        /// Each assembly string is split by AssemblyReference.Create into its parts; the name is
        /// always written, and culture, version and public key token are optional, with a 3-bit
        /// mask.
        /// </summary>
        private static void WriteAssemblies(BitWriter writer, ILicense license)
        {
            if (license.Assemblies == null)
                return;

            foreach (String ass in license.Assemblies)
            {
                var rr = AssemblyReference.Create(ass);

                var w7Type = GetFlags(new bool[] { !string.IsNullOrEmpty(rr.Culture), !string.IsNullOrEmpty(rr.Version), !string.IsNullOrEmpty(rr.PublicKeyToken) });

                //assembly
                writer.WriteBits(12L, 4);

                writer.WriteBits(w7Type, 3);
                writer.WriteString(rr.Name);
                if ((w7Type & 1) != 0)
                    writer.WriteString(rr.Culture);
                if ((w7Type & 2) != 0)
                    writer.WriteString(rr.Version);
                if ((w7Type & 4) != 0)
                    writer.WriteString(rr.PublicKeyToken);
            }
        }

        /// <summary>
        /// Written as tag 4 with a 6-bit mask only when the product exists and at least one of its
        /// six strings is non-empty.
        /// </summary>
        private static void WriteProduct(BitWriter writer, ILicense license)
        {
            if (license.Product != null)
            {
                Product prod = license.Product;

                int w8Type = GetFlags(new bool[] { !string.IsNullOrEmpty(prod.Id), !string.IsNullOrEmpty(prod.Name), !string.IsNullOrEmpty(prod.Version), !string.IsNullOrEmpty(prod.Copyright), !string.IsNullOrEmpty(prod.Url), !string.IsNullOrEmpty(prod.Description) });

                if (w8Type != 0)
                {
                    //product
                    writer.WriteBits(4L, 4);

                    writer.WriteBits(w8Type, 6);
                    {
                        if ((w8Type & 1) != 0)
                            writer.WriteString(prod.Id);
                        if ((w8Type & 2) != 0)
                            writer.WriteString(prod.Name);
                        if ((w8Type & 4) != 0)
                            writer.WriteString(prod.Version);
                        if ((w8Type & 8) != 0)
                            writer.WriteString(prod.Copyright);
                        if ((w8Type & 16) != 0)
                            writer.WriteString(prod.Url);
                        if ((w8Type & 32) != 0)
                            writer.WriteString(prod.Description);
                    }
                }
            }
        }

        /// <summary>
        /// A null licensee writes nothing; otherwise the extended form is used only when Url or
        /// Data is present.
        /// </summary>
        private static void WriteLicensee(BitWriter writer, ILicense license)
        {
            if (license.Licensee != null)
            {
                Licensee licensee = license.Licensee;

                if (HasExtendedLicensee(licensee))
                {
                    WriteExtendedLicensee(writer, licensee);
                }
                else
                {
                    WriteLicenseeInfo(writer, licensee);
                }
            }
        }


        /// <summary>
        /// Tag 1 with a 4-bit mask; when id, issue date, expire date and type are all absent, the
        /// header is left out.
        /// </summary>
        private static void WriteHeader(BitWriter writer, ILicense license)
        {
            int w3Type = GetFlags(new bool[] { !string.IsNullOrEmpty(license.Id), license.IssueDate != null, license.ExpireDate != null, !string.IsNullOrEmpty(license.Type) });

            if (w3Type != 0)
            {

                //header
                writer.WriteBits(1L, 4);
                {
                    writer.WriteBits(w3Type, 4);

                    if ((w3Type & 1) != 0)
                        writer.WriteString(license.Id);
                    if ((w3Type & 2) != 0)
                        writer.WriteDateTime(license.IssueDate.Value);
                    if ((w3Type & 4) != 0)
                        writer.WriteDateTime(license.ExpireDate.Value);
                    if ((w3Type & 8) != 0)
                        writer.WriteString(license.Type);
                }
            }
        }

        /// <summary>
        /// Tag 14 with an 8-bit mask, of which only the low 6 bits are used. Because it is chosen
        /// only when SupportExpireDate or Sites is set, the mask is never zero here.
        /// </summary>
        private static void WriteExtendedHeader(BitWriter writer, ILicense license)
        {
            int w2Type = GetFlags(new bool[] { !string.IsNullOrEmpty(license.Id), license.IssueDate != null, license.ExpireDate != null, !string.IsNullOrEmpty(license.Type), license.SupportExpireDate != null, license.Sites != null });

            if (w2Type != 0)
            {

                //header
                writer.WriteBits(14L, 4);
                {
                    writer.WriteBits(w2Type, 8);

                    if ((w2Type & 1) != 0)
                        writer.WriteString(license.Id);
                    if ((w2Type & 2) != 0)
                        writer.WriteDateTime(license.IssueDate.Value);
                    if ((w2Type & 4) != 0)
                        writer.WriteDateTime(license.ExpireDate.Value);
                    if ((w2Type & 8) != 0)
                        writer.WriteString(license.Type);
                    if ((w2Type & 16) != 0)
                        writer.WriteDateTime(license.SupportExpireDate.Value);
                    // Sites is written as a 32-bit signed value and is present whenever it is
                    // non-null, including when it is 0.
                    if ((w2Type & 32) != 0)
                        writer.WriteInt32(license.Sites.Value);

                }
            }
        }

        /// <summary>
        /// Url and Data are the two values that the tag 3 licensee layout has no bits for.
        /// </summary>
        private static bool HasExtendedLicensee(Licensee licensee)
        {
            if (!(string.IsNullOrEmpty(licensee.Url)))
                return true;
            if (licensee.Data != null && licensee.Data.Length != 0)
                return true;

            return false;
        }

        /// <summary>
        /// Tag 3 with a 4-bit mask for id, name, contact info and company, in that bit order.
        /// </summary>
        private static void WriteLicenseeInfo(BitWriter writer, Licensee licensee)
        {
            int w9Type = GetFlags(
                new bool[]
                {
                    !string.IsNullOrEmpty(licensee.Id),
                    !string.IsNullOrEmpty(licensee.Name),
                    !string.IsNullOrEmpty(licensee.ContactInfo),
                    !string.IsNullOrEmpty(licensee.Company)
                });

            if (w9Type != 0)
            {
                //licensee
                writer.WriteBits(3L, 4);

                writer.WriteBits(w9Type, 4);
                {
                    if ((w9Type & 1) != 0)
                        writer.WriteString(licensee.Id);
                    if ((w9Type & 2) != 0)
                        writer.WriteString(licensee.Name);
                    if ((w9Type & 4) != 0)
                        writer.WriteString(licensee.ContactInfo);
                    if ((w9Type & 8) != 0)
                        writer.WriteString(licensee.Company);
                }
            }
        }

        /// <summary>
        /// Tag 10 with a 6-bit mask; the low 4 bits match the plain licensee layout and bits 4 and
        /// 5 add Url and Data.
        /// </summary>
        private static void WriteExtendedLicensee(BitWriter writer, Licensee licensee)
        {
            bool[] hasFlags = new bool[] { !string.IsNullOrEmpty(licensee.Id), !string.IsNullOrEmpty(licensee.Name), !string.IsNullOrEmpty(licensee.ContactInfo), !string.IsNullOrEmpty(licensee.Company), !string.IsNullOrEmpty(licensee.Url), (licensee.Data != null && licensee.Data.Length != 0) };

            int w9Type = GetFlags(hasFlags);

            if (w9Type != 0)
            {
                //licensee
                writer.WriteBits(10L, 4);
                {
                    writer.WriteBits(w9Type, 6);

                    if ((w9Type & 1) != 0)
                        writer.WriteString(licensee.Id);
                    if ((w9Type & 2) != 0)
                        writer.WriteString(licensee.Name);
                    if ((w9Type & 4) != 0)
                        writer.WriteString(licensee.ContactInfo);
                    if ((w9Type & 8) != 0)
                        writer.WriteString(licensee.Company);
                    if ((w9Type & 16) != 0)
                        writer.WriteString(licensee.Url);
                    if ((w9Type & 32) != 0)
                        writer.WriteBytes(licensee.Data);
                }
            }
        }

        /// <summary>
        /// True when either of the two values written by WriteRestrictionHeader is present, which
        /// keeps the caller's header bit consistent with the header contents.
        /// </summary>
        private bool HasRestrictionHeader(Restriction restriction)
        {
            return !string.IsNullOrEmpty(restriction.Id) ? true : restriction.ExpireDate != null;
        }

        private void WriteRestrictionHeader(BitWriter writer, Restriction restriction)
        {
            // The middle flag is always false, so the 3-bit mask can only be 0, 1, 4 or 5; for
            // example, an id plus an expire date gives 5.
            int flags = GetFlags(new bool[] { !string.IsNullOrEmpty(restriction.Id), false, restriction.ExpireDate != null });
            writer.WriteBits(flags, 3);

            if ((flags & 1) != 0)
                writer.WriteString(restriction.Id);
            if ((flags & 4) != 0)
                writer.WriteDateTime(restriction.ExpireDate.Value);
        }

        /// <summary>
        /// Packs the flags into an integer, one bit per flag, where 1 means that the item is present and 0 means it is not.
        /// </summary>
        /// <param name="flags"></param>
        /// <returns></returns>
        private static int GetFlags(params bool[] flags)
        {
            int result = 0;
            // Looping from the last element down leaves flags[0] in bit 0. Example: {true, false,
            // true} gives 1, then 2, then 5.
            for (int i = flags.Length - 1; i >= 0; i--)
            {
                result <<= 1;
                result |= flags[i] ? 1 : 0;
            }
            return result;
        }
    }
}
