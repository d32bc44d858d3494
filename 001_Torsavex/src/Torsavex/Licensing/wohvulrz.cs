/*
 * Serializes a list of ILicense objects into a tagged record stream through the wohvulue writer,
 * then appends a signature and can put a header in front. gtdtxbhp is the entry point. For each
 * license, CanUseCompactFormat picks either a single short record (tag 9) or the sequence of
 * records that WriteFullLicense emits. Most records open with a tag of width 4 and a flag word
 * from ToFlags that says which optional values follow. The bytes written before the signature are
 * kept in signedData, and the final bytes, with any header copied in front and passed to
 * wohvulss.rmjbtvtj, are kept in encodedData. The provider set through ticgjyfx decides whether
 * the compact format is allowed and is also written as its own record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Torsavex.Licensing;

/// <summary>
/// The signature, header and provider properties are read during gtdtxbhp, so set them before
/// calling it; the results are read back through ticgjyft and ticgjyfu.
/// </summary>
internal sealed class wohvulrz
{
    /// <summary>
    /// Record bytes without the signature, taken from the stream just before the signature block is
    /// written; empty until a non-empty list is encoded.
    /// </summary>
    private byte[] signedData;

    /// <summary>
    /// Full output of the last gtdtxbhp call: records, signature block and, if set, the header
    /// prefix.
    /// </summary>
    private byte[] encodedData;

    /// <summary>
    /// Appended verbatim after the records; a null value is written as an empty array by way of
    /// GetSignature.
    /// </summary>
    private byte[] signature;

    /// <summary>
    /// Bytes placed in front of the encoded data; an empty array means no prefix and no call to
    /// wohvulss.rmjbtvtj.
    /// </summary>
    private byte[] header;

    /// <summary>
    /// Also controls CanUseCompactFormat: only an ECDsaSignature instance allows compact records.
    /// </summary>
    private ISignatureProvider signatureProvider;

    /// <summary>
    /// Returns the field itself, so callers see the same array instance that was stored.
    /// </summary>
    public byte[] ticgjyft => signedData;

    public byte[] ticgjyfu => encodedData;

    public byte[] ticgjyfv
    {
        get { return signature; }
        set { signature = value; }
    }

    public byte[] ticgjyfw
    {
        get { return header; }
        set { header = value; }
    }

    public ISignatureProvider ticgjyfx
    {
        get { return signatureProvider; }
        set { signatureProvider = value; }
    }

    /// <summary>
    /// The signature and provider stay null; GetSignature and WriteSignatureProvider both treat
    /// null as "nothing to write".
    /// </summary>
    public wohvulrz()
    {
        signedData = new byte[0];
        ticgjyfw = new byte[0];
        encodedData = new byte[0];
    }

    /// <summary>
    /// Writes each license's records, a terminator when needed, then the signature, and stores the
    /// results in signedData and encodedData. The signature used is whatever ticgjyfv held when the
    /// call began.
    /// </summary>
    internal void gtdtxbhp(IList<ILicense> licenses)
    {
        byte[] signatureBytes = null;
        // An empty list writes nothing and leaves signedData and encodedData as they were, which
        // is empty arrays on a new instance.
        if (licenses.Count == 0)
        {
            return;
        }

        MemoryStream memoryStream = new MemoryStream();
        using (wohvulue writer = new wohvulue(memoryStream))
        {
            // Holds the format chosen for the most recently written license; after the loop it
            // decides whether a terminator is needed.
            bool compact = false;
            foreach (ILicense item in licenses)
            {
                compact = WriteLicense(writer, item);
                if (!compact)
                {
                    break;
                }
            }

            if (!compact)
            {
                // A zero tag closes the sequence when the last license went out in full format; a
                // compact last license gets no terminator.
                writer.aqiipmqa(0L, 4);
            }

            writer.aqiipmpy();
            // Taken before the signature is written, so signedData never contains signature bytes.
            signedData = memoryStream.ToArray();
            signatureBytes = GetSignature();
            writer.aqiipmqi(signatureBytes);
        }

        // Read after the writer's using block, so this copy also holds the signature block written
        // inside it.
        byte[] data = memoryStream.ToArray();
        if (ticgjyfw.Length != 0)
        {
            // Example: with a 4-byte header and 100 data bytes, combined is 104 bytes, the header
            // fills 0–3 and the data fills 4–103.
            byte[] combined = new byte[ticgjyfw.Length + data.Length];
            Array.Copy(data, 0, combined, ticgjyfw.Length, data.Length);
            Array.Copy(ticgjyfw, combined, ticgjyfw.Length);
            // Receives the whole buffer, the header, the offset where the data starts and the data
            // length.
            wohvulss.rmjbtvtj(combined, ticgjyfw, ticgjyfw.Length, data.Length);
            data = combined;
        }

        encodedData = data;
    }

    /// <summary>
    /// True only for a license with no issue date, support expiry, licensee, assemblies,
    /// components, fields or features, at most one bare trial restriction, a numeric or null Id, an
    /// expiry year inside the supported range, and an ECDsaSignature provider. Any other case leads
    /// to the full format.
    /// </summary>
    private bool CanUseCompactFormat(ILicense license)
    {
        if (license.IssueDate.HasValue)
        {
            return false;
        }

        if (license.SupportExpireDate.HasValue)
        {
            return false;
        }

        if (license.Licensee != null)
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
                foreach (Restriction restriction in license.Restrictions)
                {
                    // The single restriction must be a TrialRestriction with RunCount,
                    // RunInstances, ExpireDate and RunTime all null; any other type fails.
                    // WriteCompactLicense stores only its ExpireDays.
                    if (!(restriction is TrialRestriction { RunCount: null, RunInstances: null, ExpireDate: null, RunTime: null }))
                    {
                        return false;
                    }
                }
            }
        }

        string id = license.Id;
        // A non-null Id must parse as an int, because the compact record stores it as a number:
        // "1234" passes and "AB12" does not.
        if (id != null && !int.TryParse(id, out var _))
        {
            return false;
        }

        if (license.ExpireDate.HasValue)
        {
            DateTime value = license.ExpireDate.Value;
            // The accepted years run from 2000 through 2127 inclusive, 128 years in all; an expiry
            // in 2130 forces the full format.
            if (value.Year < 2000 || value.Year > 2127)
            {
                return false;
            }
        }

        // A null provider is not an ECDsaSignature, so with no provider every license is written
        // in the full format.
        return ticgjyfx is ECDsaSignature;
    }

    private byte[] GetSignature()
    {
        byte[] signatureBytes = ticgjyfv;
        if (signatureBytes != null)
        {
            return signatureBytes;
        }

        return new byte[0];
    }

    /// <summary>
    /// Returns the chosen format, which gtdtxbhp uses to decide on the terminator.
    /// </summary>
    private bool WriteLicense(wohvulue writer, ILicense license)
    {
        bool result = CanUseCompactFormat(license);
        if (result)
        {
            WriteCompactLicense(writer, license);
        }
        else
        {
            WriteFullLicense(writer, license);
        }

        return result;
    }

    private void WriteCompactLicense(wohvulue writer, ILicense license)
    {
        // Tag 9 marks a compact record; after it comes a 4-bit-wide flag word, then only the
        // values whose flags are set.
        writer.aqiipmqa(9L, 4);
        int id = 0;
        // If Id is non-null, CanUseCompactFormat has already checked that it parses, so id here is
        // the same number.
        bool hasNumericId = license.Id != null && int.TryParse(license.Id, out id);
        int expireDays = 0;
        bool hasExpireDays = false;
        ICollection<Restriction> restrictions = license.Restrictions;
        if (restrictions != null && restrictions.Count > 0)
        {
            // Stops at the first TrialRestriction whether or not it has ExpireDays, so at most one
            // value is taken.
            foreach (Restriction item in license.Restrictions)
            {
                if (!(item is TrialRestriction trialRestriction))
                {
                    continue;
                }

                if (!trialRestriction.ExpireDays.HasValue)
                {
                    break;
                }

                hasExpireDays = true;
                expireDays = trialRestriction.ExpireDays.Value;
                break;
            }
        }

        // Bit 0 is the numeric Id, bit 1 the expire date, bit 2 the expire days and bit 3 the
        // type. Example: an Id and a type only give 1 | 8 = 9.
        int flags = ToFlags(hasNumericId, license.ExpireDate.HasValue, hasExpireDays, !string.IsNullOrEmpty(license.Type));
        writer.aqiipmqa(flags, 4);
        if ((flags & 1) != 0)
        {
            writer.aqiipmqh((uint)id);
        }

        if ((flags & 2) != 0)
        {
            // Compact records write the date with aqiipmqj, while every full-format date in this
            // class goes through aqiipmqk.
            writer.aqiipmqj(license.ExpireDate.Value);
        }

        if ((flags & 4) != 0)
        {
            writer.aqiipmqh((uint)expireDays);
        }

        if ((flags & 8) != 0)
        {
            writer.aqiipmqg(license.Type);
        }
    }

    /// <summary>
    /// The records always come in this order; each writer below writes nothing when its part of the
    /// license is empty.
    /// </summary>
    private void WriteFullLicense(wohvulue writer, ILicense license)
    {
        if (HasExtendedHeader(license))
        {
            WriteExtendedHeader(writer, license);
        }
        else
        {
            WriteHeader(writer, license);
        }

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
    /// The extended header is needed only for the two values the plain header has no flag bits for.
    /// </summary>
    private bool HasExtendedHeader(ILicense license)
    {
        if (license.SupportExpireDate.HasValue)
        {
            return true;
        }

        if (license.Sites.HasValue)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Writes tag 13 and the algorithm name; a provider that implements ILicenseSerializable also
    /// adds its serialized bytes. Nothing is written when no provider is set.
    /// </summary>
    private void WriteSignatureProvider(wohvulue writer, ILicense license)
    {
        ISignatureProvider provider = ticgjyfx;
        if (provider == null)
        {
            return;
        }

        writer.aqiipmqa(13L, 4);
        writer.aqiipmqg(provider.AlgorithmName);
        ILicenseSerializable licenseSerializable = provider as ILicenseSerializable;

        if (licenseSerializable == null)
        {
            return;
        }

        using (MemoryStream memoryStream = new MemoryStream())
        {
            // Disposing the BinaryWriter flushes it before ToArray is read; ToArray still works on
            // the MemoryStream after it is closed.
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                licenseSerializable.Write(binaryWriter);
            }

            writer.aqiipmpy();
            writer.aqiipmqi(memoryStream.ToArray());
        }
    }

    private void WriteRestrictions(wohvulue writer, ILicense license)
    {
        if (license.Restrictions == null)
        {
            return;
        }

        foreach (Restriction restriction in license.Restrictions)
        {
            WriteRestriction(writer, restriction);
        }
    }

    /// <summary>
    /// After tag 8 a type code of width 3 follows: beta 1, domain 2, hardware 3, trial 4, usage 5
    /// or 6, any other type 7. For built-in types the bit 0 flag, set by HasRestrictionHeader,
    /// means a WriteRestrictionHeader block follows. If all of a built-in restriction's flags are
    /// zero, nothing at all is written for it.
    /// </summary>
    private void WriteRestriction(wohvulue writer, Restriction restriction)
    {
        if (!(restriction is TrialRestriction trial))
        {
            if (!(restriction is HardwareRestriction hardware))
            {
                if (!(restriction is DomainRestriction domain))
                {
                    if (!(restriction is UsageRestriction usage))
                    {
                        if (!(restriction is BetaRestriction beta))
                        {
                            // A restriction of another type is always written, at least with its
                            // Name, even if it carries no data.
                            writer.aqiipmqa(8L, 4);
                            writer.aqiipmqa(7L, 3);
                            writer.aqiipmqg(restriction.Name);
                            // A type that is not ILicenseSerializable is written as its name only,
                            // with no length value after it.
                            if (restriction is ILicenseSerializable licenseSerializable)
                            {
                                using (MemoryStream memoryStream = new MemoryStream())
                                {
                                    using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                                    {
                                        licenseSerializable.Write(binaryWriter);
                                    }

                                    byte[] data = memoryStream.ToArray();
                                    // The length always comes before the payload; the payload
                                    // bytes follow only when the length is non-zero.
                                    writer.aqiipmqe(data.Length);
                                    if (data.Length != 0)
                                    {
                                        writer.aqiipmpy();
                                        writer.aqiipmqc(data);
                                    }
                                }
                            }
                        }
                        else
                        {
                            BetaRestriction betaRestriction = beta;
                            int flags = ToFlags(HasRestrictionHeader(betaRestriction), !string.IsNullOrEmpty(betaRestriction.BuildType), !string.IsNullOrEmpty(betaRestriction.RecentChanges));
                            if (flags != 0)
                            {
                                writer.aqiipmqa(8L, 4);
                                writer.aqiipmqa(1L, 3);
                                writer.aqiipmqa(flags, 3);
                                if ((flags & 1) != 0)
                                {
                                    WriteRestrictionHeader(writer, betaRestriction);
                                }

                                if ((flags & 2) != 0)
                                {
                                    writer.aqiipmqg(betaRestriction.BuildType);
                                }

                                if ((flags & 4) != 0)
                                {
                                    writer.aqiipmqg(betaRestriction.RecentChanges);
                                }
                            }
                        }
                    }
                    else
                    {
                        UsageRestriction usageRestriction = usage;
                        bool hasProcessList = !string.IsNullOrEmpty(usageRestriction.ProcessList);
                        string usageText = usageRestriction.Usage;
                        int flags = ToFlags(HasRestrictionHeader(usageRestriction), !string.IsNullOrEmpty(usageText), usageRestriction.CanRunInVirtualEnvironment.HasValue, hasProcessList);
                        if (flags != 0)
                        {
                            writer.aqiipmqa(8L, 4);
                            // Code 6 is used when there is a process list, and then the flag word
                            // is 4 wide so that bit 3 fits; without one it is code 5 with a 3-wide
                            // flag word.
                            writer.aqiipmqa(hasProcessList ? 6 : 5, 3);
                            writer.aqiipmqa(flags, hasProcessList ? 4 : 3);
                            if ((flags & 1) != 0)
                            {
                                WriteRestrictionHeader(writer, usageRestriction);
                            }

                            if ((flags & 2) != 0)
                            {
                                // The Usage text itself is not stored; only whether it matches,
                                // ignoring case, the string returned by wohvumdg.wwilrnpc.
                                writer.aqiipmpz(string.Equals(wohvumdg.wwilrnpc("", 61261), usageText, StringComparison.OrdinalIgnoreCase));
                            }

                            if ((flags & 4) != 0)
                            {
                                writer.aqiipmpz(usageRestriction.CanRunInVirtualEnvironment.Value);
                            }

                            if ((flags & 8) != 0)
                            {
                                writer.aqiipmqg(usageRestriction.ProcessList);
                            }
                        }
                    }
                }
                else
                {
                    DomainRestriction domainRestriction = domain;
                    int flags = ToFlags(HasRestrictionHeader(domainRestriction), !string.IsNullOrEmpty(domainRestriction.Domain), !string.IsNullOrEmpty(domainRestriction.Role));
                    if (flags != 0)
                    {
                        writer.aqiipmqa(8L, 4);
                        writer.aqiipmqa(2L, 3);
                        writer.aqiipmqa(flags, 3);
                        if ((flags & 1) != 0)
                        {
                            WriteRestrictionHeader(writer, domainRestriction);
                        }

                        if ((flags & 2) != 0)
                        {
                            writer.aqiipmqg(domainRestriction.Domain);
                        }

                        if ((flags & 4) != 0)
                        {
                            writer.aqiipmqg(domainRestriction.Role);
                        }
                    }
                }
            }
            else
            {
                HardwareRestriction hardwareRestriction = hardware;
                // Bit 2 is set when wohvulss.rmjbtvtl returns false for Data.
                int flags = ToFlags(HasRestrictionHeader(hardwareRestriction), !string.IsNullOrEmpty(hardwareRestriction.HardwareKey), !wohvulss.rmjbtvtl(hardwareRestriction.Data));
                if (flags != 0)
                {
                    writer.aqiipmqa(8L, 4);
                    writer.aqiipmqa(3L, 3);
                    writer.aqiipmqa(flags, 3);
                    if ((flags & 1) != 0)
                    {
                        WriteRestrictionHeader(writer, hardwareRestriction);
                    }

                    if ((flags & 2) != 0)
                    {
                        writer.aqiipmqg(hardwareRestriction.HardwareKey);
                    }

                    if ((flags & 4) != 0)
                    {
                        writer.aqiipmqi(hardwareRestriction.Data);
                    }
                }
            }
        }
        else
        {
            TrialRestriction trialRestriction = trial;
            // There are six flags in a 6-wide word. Example: ExpireDays of 30 and non-empty Terms,
            // with no Id or expiry, give 2 | 0x20 = 34.
            int flags = ToFlags(HasRestrictionHeader(trialRestriction), trialRestriction.ExpireDays.HasValue, trialRestriction.RunCount.HasValue, trialRestriction.RunInstances.HasValue, trialRestriction.RunTime.HasValue, !string.IsNullOrEmpty(trialRestriction.Terms));
            if (flags != 0)
            {
                writer.aqiipmqa(8L, 4);
                writer.aqiipmqa(4L, 3);
                writer.aqiipmqa(flags, 6);
                if ((flags & 1) != 0)
                {
                    WriteRestrictionHeader(writer, trialRestriction);
                }

                if ((flags & 2) != 0)
                {
                    writer.aqiipmqh((uint)trialRestriction.ExpireDays.Value);
                }

                if ((flags & 4) != 0)
                {
                    writer.aqiipmqh((uint)trialRestriction.RunCount.Value);
                }

                if ((flags & 8) != 0)
                {
                    writer.aqiipmqh((uint)trialRestriction.RunInstances.Value);
                }

                if ((flags & 0x10) != 0)
                {
                    // RunTime is stored as its tick count.
                    writer.aqiipmqf(trialRestriction.RunTime.Value.Ticks);
                }

                if ((flags & 0x20) != 0)
                {
                    writer.aqiipmqg(trialRestriction.Terms);
                }
            }
        }
    }

    /// <summary>
    /// Each feature gets its own tag 7 record; Name is always written, and the five flags cover Id,
    /// expiry, description, key and data.
    /// </summary>
    private static void WriteFeatures(wohvulue writer, ILicense license)
    {
        if (license.Features == null)
        {
            return;
        }

        foreach (Feature feature in license.Features)
        {
            int flags = ToFlags(!string.IsNullOrEmpty(feature.Id), feature.ExpireDate.HasValue, !string.IsNullOrEmpty(feature.Description), feature.Key != null && feature.Key.Length != 0, feature.Data != null && feature.Data.Length != 0);
            writer.aqiipmqa(7L, 4);
            writer.aqiipmqa(flags, 5);
            writer.aqiipmqg(feature.Name);

            if ((flags & 1) != 0)
            {
                writer.aqiipmqg(feature.Id);
            }

            if ((flags & 2) != 0)
            {
                writer.aqiipmqk(feature.ExpireDate.Value);
            }

            if ((flags & 4) != 0)
            {
                writer.aqiipmqg(feature.Description);
            }

            if ((flags & 8) != 0)
            {
                writer.aqiipmqi(feature.Key);
            }

            if ((flags & 0x10) != 0)
            {
                writer.aqiipmqi(feature.Data);
            }
        }
    }

    private static void WriteFields(wohvulue writer, ILicense license)
    {
        if (license.Fields == null)
        {
            return;
        }

        // Each field gets its own tag 6 record with a 2-wide flag word for Id and Name; the value
        // is always written.
        foreach (Field field in license.Fields)
        {
            int flags = ToFlags(!string.IsNullOrEmpty(field.Id), !string.IsNullOrEmpty(field.Name));
            writer.aqiipmqa(6L, 4);
            writer.aqiipmqa(flags, 2);
            if ((flags & 1) != 0)
            {
                writer.aqiipmqg(field.Id);
            }

            if ((flags & 2) != 0)
            {
                writer.aqiipmqg(field.Name);
            }

            // A null Value makes Encoding.UTF8.GetBytes throw ArgumentNullException; an empty
            // string gives a zero-length array.
            byte[] bytes = Encoding.UTF8.GetBytes(field.Value);
            writer.aqiipmqi(bytes);
        }
    }

    private static void WriteComponents(wohvulue writer, ILicense license)
    {
        if (license.Components == null)
        {
            return;
        }

        // Each component string becomes a separate tag 5 record.
        foreach (string component in license.Components)
        {
            writer.aqiipmqa(5L, 4);
            writer.aqiipmqg(component);
        }
    }

    private static void WriteAssemblies(wohvulue writer, ILicense license)
    {
        if (license.Assemblies == null)
        {
            return;
        }

        foreach (string assembly in license.Assemblies)
        {
            // The string is parsed by wohvulsa.scksrfxg; ejgamlob is always written, and the other
            // three parts are written only when non-empty.
            wohvulsa assemblyName = wohvulsa.scksrfxg(assembly);
            int flags = ToFlags(!string.IsNullOrEmpty(assemblyName.ejgamlod), !string.IsNullOrEmpty(assemblyName.ejgamloc), !string.IsNullOrEmpty(assemblyName.ejgamloe));
            writer.aqiipmqa(12L, 4);
            writer.aqiipmqa(flags, 3);
            writer.aqiipmqg(assemblyName.ejgamlob);

            if ((flags & 1) != 0)
            {
                writer.aqiipmqg(assemblyName.ejgamlod);
            }

            if ((flags & 2) != 0)
            {
                writer.aqiipmqg(assemblyName.ejgamloc);
            }

            if ((flags & 4) != 0)
            {
                writer.aqiipmqg(assemblyName.ejgamloe);
            }
        }
    }

    /// <summary>
    /// A Product whose six strings are all empty writes no record, even though the Product object
    /// is non-null.
    /// </summary>
    private static void WriteProduct(wohvulue writer, ILicense license)
    {
        if (license.Product == null)
        {
            return;
        }

        Product product = license.Product;
        int flags = ToFlags(!string.IsNullOrEmpty(product.Id), !string.IsNullOrEmpty(product.Name), !string.IsNullOrEmpty(product.Version), !string.IsNullOrEmpty(product.Copyright), !string.IsNullOrEmpty(product.Url), !string.IsNullOrEmpty(product.Description));
        if (flags != 0)
        {
            writer.aqiipmqa(4L, 4);
            writer.aqiipmqa(flags, 6);

            if ((flags & 1) != 0)
            {
                writer.aqiipmqg(product.Id);
            }

            if ((flags & 2) != 0)
            {
                writer.aqiipmqg(product.Name);
            }

            if ((flags & 4) != 0)
            {
                writer.aqiipmqg(product.Version);
            }

            if ((flags & 8) != 0)
            {
                writer.aqiipmqg(product.Copyright);
            }

            if ((flags & 0x10) != 0)
            {
                writer.aqiipmqg(product.Url);
            }

            if ((flags & 0x20) != 0)
            {
                writer.aqiipmqg(product.Description);
            }
        }
    }

    private static void WriteLicensee(wohvulue writer, ILicense license)
    {
        if (license.Licensee == null)
        {
            return;
        }

        Licensee licensee = license.Licensee;
        // The extended form (tag 10) is used only when Url or Data is present; otherwise the basic
        // form (tag 3) is enough.
        if (HasExtendedLicensee(licensee))
        {
            WriteExtendedLicensee(writer, licensee);
        }
        else
        {
            WriteBasicLicensee(writer, licensee);
        }
    }

    /// <summary>
    /// Tag 1 with a 4-wide flag word for Id, issue date, expire date and type; a license with none
    /// of them gets no header record.
    /// </summary>
    private static void WriteHeader(wohvulue writer, ILicense license)
    {
        int flags = ToFlags(!string.IsNullOrEmpty(license.Id), license.IssueDate.HasValue, license.ExpireDate.HasValue, !string.IsNullOrEmpty(license.Type));

        if (flags != 0)
        {
            writer.aqiipmqa(1L, 4);
            writer.aqiipmqa(flags, 4);

            if ((flags & 1) != 0)
            {
                writer.aqiipmqg(license.Id);
            }

            if ((flags & 2) != 0)
            {
                writer.aqiipmqk(license.IssueDate.Value);
            }

            if ((flags & 4) != 0)
            {
                writer.aqiipmqk(license.ExpireDate.Value);
            }

            if ((flags & 8) != 0)
            {
                writer.aqiipmqg(license.Type);
            }
        }
    }

    /// <summary>
    /// Tag 14 with an 8-wide flag word, of which only the low six bits are used. It is chosen only
    /// when SupportExpireDate or Sites is set, so its flags are never zero.
    /// </summary>
    private static void WriteExtendedHeader(wohvulue writer, ILicense license)
    {
        int flags = ToFlags(!string.IsNullOrEmpty(license.Id), license.IssueDate.HasValue, license.ExpireDate.HasValue, !string.IsNullOrEmpty(license.Type), license.SupportExpireDate.HasValue, license.Sites.HasValue);
        if (flags != 0)
        {
            writer.aqiipmqa(14L, 4);
            writer.aqiipmqa(flags, 8);

            if ((flags & 1) != 0)
            {
                writer.aqiipmqg(license.Id);
            }

            if ((flags & 2) != 0)
            {
                writer.aqiipmqk(license.IssueDate.Value);
            }

            if ((flags & 4) != 0)
            {
                writer.aqiipmqk(license.ExpireDate.Value);
            }

            if ((flags & 8) != 0)
            {
                writer.aqiipmqg(license.Type);
            }

            if ((flags & 0x10) != 0)
            {
                writer.aqiipmqk(license.SupportExpireDate.Value);
            }

            if ((flags & 0x20) != 0)
            {
                // Sites is written through aqiipmqe, the same call used for payload lengths in
                // WriteRestriction.
                writer.aqiipmqe(license.Sites.Value);
            }
        }
    }

    /// <summary>
    /// True when Url is non-empty or Data has at least one byte, the two values only the extended
    /// record has flags for.
    /// </summary>
    private static bool HasExtendedLicensee(Licensee licensee)
    {
        if (!string.IsNullOrEmpty(licensee.Url))
        {
            return true;
        }

        if (licensee.Data != null && licensee.Data.Length != 0)
        {
            return true;
        }

        return false;
    }

    private static void WriteBasicLicensee(wohvulue writer, Licensee licensee)
    {
        int flags = ToFlags(!string.IsNullOrEmpty(licensee.Id), !string.IsNullOrEmpty(licensee.Name), !string.IsNullOrEmpty(licensee.ContactInfo), !string.IsNullOrEmpty(licensee.Company));

        if (flags != 0)
        {
            writer.aqiipmqa(3L, 4);
            writer.aqiipmqa(flags, 4);

            if ((flags & 1) != 0)
            {
                writer.aqiipmqg(licensee.Id);
            }

            if ((flags & 2) != 0)
            {
                writer.aqiipmqg(licensee.Name);
            }

            if ((flags & 4) != 0)
            {
                writer.aqiipmqg(licensee.ContactInfo);
            }

            if ((flags & 8) != 0)
            {
                writer.aqiipmqg(licensee.Company);
            }
        }
    }

    private static void WriteExtendedLicensee(wohvulue writer, Licensee licensee)
    {
        int flags = ToFlags(!string.IsNullOrEmpty(licensee.Id), !string.IsNullOrEmpty(licensee.Name), !string.IsNullOrEmpty(licensee.ContactInfo), !string.IsNullOrEmpty(licensee.Company), !string.IsNullOrEmpty(licensee.Url), licensee.Data != null && licensee.Data.Length != 0);
        if (flags != 0)
        {
            writer.aqiipmqa(10L, 4);
            writer.aqiipmqa(flags, 6);

            if ((flags & 1) != 0)
            {
                writer.aqiipmqg(licensee.Id);
            }

            if ((flags & 2) != 0)
            {
                writer.aqiipmqg(licensee.Name);
            }

            if ((flags & 4) != 0)
            {
                writer.aqiipmqg(licensee.ContactInfo);
            }

            if ((flags & 8) != 0)
            {
                writer.aqiipmqg(licensee.Company);
            }

            if ((flags & 0x10) != 0)
            {
                writer.aqiipmqg(licensee.Url);
            }

            if ((flags & 0x20) != 0)
            {
                writer.aqiipmqi(licensee.Data);
            }
        }
    }

    /// <summary>
    /// Provides bit 0 of each built-in restriction's flag word, so that WriteRestrictionHeader is
    /// called only when it has something to write.
    /// </summary>
    private bool HasRestrictionHeader(Restriction restriction)
    {
        if (!string.IsNullOrEmpty(restriction.Id))
        {
            return true;
        }

        if (restriction.ExpireDate.HasValue)
        {
            return true;
        }

        return false;
    }

    private void WriteRestrictionHeader(wohvulue writer, Restriction restriction)
    {
        // The middle flag is always false, so bit 1 stays clear; Id uses bit 0 and ExpireDate uses
        // bit 2. Example: both present gives ToFlags(true, false, true) = 5.
        int flags = ToFlags(!string.IsNullOrEmpty(restriction.Id), false, restriction.ExpireDate.HasValue);
        writer.aqiipmqa(flags, 3);
        if ((flags & 1) != 0)
        {
            writer.aqiipmqg(restriction.Id);
        }

        if ((flags & 4) != 0)
        {
            writer.aqiipmqk(restriction.ExpireDate.Value);
        }
    }

    /// <summary>
    /// Packs the bools so that the first argument becomes bit 0. Example: (true, false, true) goes
    /// from the last index to the first as 1, then 2, then 5.
    /// </summary>
    private static int ToFlags(params bool[] values)
    {
        int flags = 0;
        for (int index = values.Length - 1; index >= 0; index--)
        {
            flags <<= 1;
            flags |= (values[index] ? 1 : 0);
        }

        return flags;
    }
}
