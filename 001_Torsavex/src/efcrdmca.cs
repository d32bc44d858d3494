/*
 * Serializes a list of licenses into a tagged binary record stream through an efcrdmee writer,
 * then appends signature bytes and may put a header in front. ahhklwpp drives the process: for
 * each license it chooses either the compact record (tag 9) or the full form. The full form writes
 * a header record and then licensee, product, assembly, component, field, feature, restriction and
 * signature-provider records, each with a flag field saying which optional values follow. The
 * signature provider, signatures and header come from properties, so they must be set before
 * ahhklwpp runs, and its results are read from hfymgpgi and hfymgpgj afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Torsavex;
using Torsavex.Licensing;

internal sealed class efcrdmca
{
    #region Properties

    /// <summary>
    /// Set by ahhklwpp to the stream contents before the signatures are appended, so it holds every
    /// license record and the terminator but no signature bytes. Until then it is an empty array,
    /// never null.
    /// </summary>
    private byte[] licenseData;
    /// <summary>
    /// Contains the license data.
    /// </summary>
    public byte[] hfymgpgi
    {
        get { return licenseData; }
    }

    /// <summary>
    /// Set by ahhklwpp to the complete output: the license records and signatures, with the header
    /// bytes in front when a header is set. It starts empty.
    /// </summary>
    private byte[] signedLicenseData;
    /// <summary>
    /// Contains the license data and all signatures.
    /// </summary>
    public byte[] hfymgpgj
    {
        get { return signedLicenseData; }
    }

    /// <summary>
    /// Left null by the constructor; GetSignatures turns null into an empty array, so an unset
    /// value still produces a valid call to bcbudvaz.
    /// </summary>
    private byte[] signatures;
    /// <summary>
    /// Contains all signatures.
    /// </summary>
    public byte[] hfymgpgk
    {
        get { return signatures; }
        set { signatures = value; }
    }

    /// <summary>
    /// Bytes placed in front of the serialized output; an empty array (the default) means no prefix
    /// and skips the efcrdmct.uqpgoenb step.
    /// </summary>
    private byte[] header;
    public byte[] hfymgpgl
    {
        get { return header; }
        set { header = value; }
    }

    /// <summary>
    /// Read twice per run: CanUseCompactFormat allows the compact form only for an ECDsaSignature
    /// provider, and WriteSignatureProvider writes a tag-13 record only when this is not null.
    /// </summary>
    private ISignatureProvider signatureProvider;
    public ISignatureProvider hfymgpgm
    {
        get { return signatureProvider; }
        set { signatureProvider = value; }
    }

    #endregion

    #region Construction

    /// <summary>
    /// Signatures and provider stay null here; every other buffer starts as an empty array, so the
    /// getters return non-null before any serialization.
    /// </summary>
    public efcrdmca()
    {
        licenseData = new byte[0];
        header = new byte[0];
        signedLicenseData = new byte[0];
    }

    #endregion

    #region Methods

    /// <summary>
    /// Writes every license record, ends the data, captures hfymgpgi, appends the signatures and
    /// applies the header. An empty list returns at once and leaves both result properties as they
    /// were.
    /// </summary>
    internal void ahhklwpp(IList<ILicense> licenses)
    {
        if (licenses.Count == 0)
            return;

        byte[] signatureData = null;
        byte[] output;
        byte[] buffer;

        MemoryStream stream = new MemoryStream();
        // The stream is read with ToArray after this block as well; MemoryStream.ToArray still
        // returns its contents after the stream has been closed.
        using (efcrdmee writer = new efcrdmee(stream))
        {
            bool compact = false;

            // Write the data of all licenses; a compact license ends the data
            foreach (ILicense license in licenses)
            {
                // A compact license stops the loop, so any licenses after the first compact one
                // are not written at all. For example, with licenses A (full), B (compact) and C,
                // only A and B are serialized.
                compact = WriteLicense(writer, license);
                if (compact) break;
            }

            // Write an empty tag, so everyone knows that this is the
            // end of the license data.
            if (!compact)
                writer.bcbudvar(0, 4);

            writer.bcbudvap();

            // Captured before the signatures are written, so hfymgpgi covers exactly the record
            // data that the signatures are meant to accompany.
            licenseData = stream.ToArray();
            signatureData = GetSignatures();
            writer.bcbudvaz(signatureData);
        }

        // Taken again after the writer block so it also contains the signature bytes written
        // above.
        output = stream.ToArray();
        if (header.Length > 0)
        {
            // Example: a 4-byte header and 100 bytes of output give a 104-byte buffer, with the
            // header at offsets 0 to 3 and the output starting at offset 4.
            buffer = new byte[header.Length + output.Length];

            Array.Copy(header, buffer, header.Length);
            Array.Copy(output, 0, buffer, header.Length, output.Length);

            // The call receives the combined buffer, the header, the offset where the output
            // begins and the output length.
            efcrdmct.uqpgoenb(buffer, header, header.Length, output.Length);
            output = buffer;
        }

        signedLicenseData = output;
    }

    /// <summary>
    /// The compact form stores only an integer id, an expiry date, a trial day count and a type. So
    /// any license that has an issue or support-expiry date, a licensee, assemblies, components,
    /// fields, features or a non-trivial restriction is rejected here.
    /// </summary>
    private bool CanUseCompactFormat(ILicense license)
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
            // At most one restriction is allowed, and it must be a trial that limits nothing but
            // its day count, because WriteCompactLicense stores only ExpireDays.
            if (license.Restrictions.Count > 1)
                return false;

            if (license.Restrictions.Count == 1)
            {
                foreach (Restriction restriction in license.Restrictions)
                {
                    TrialRestriction trial = restriction as TrialRestriction;
                    if (trial == null) return false;
                    if (trial.RunCount != null) return false;
                    if (trial.RunInstances != null) return false;
                    if (trial.ExpireDate != null) return false;
                    if (trial.RunTime != null) return false;
                }
            }
        }

        // A null id is allowed and simply leaves out the id flag; a non-null id must parse as
        // Int32, since the compact record stores it as a number rather than a string.
        string id = license.Id;
        if (id != null)
        {
            int number;
            if (!System.Int32.TryParse(id, out number))
                return false;
        }

        if (license.ExpireDate != null)
        {
            DateTime expireDate = license.ExpireDate.Value;
            // The expiry year must lie between 2000 and 2127 inclusive, a span of 128 years; a
            // date outside it forces the full format.
            if (expireDate.Year < 2000)
                return false;
            if (expireDate.Year > 2127)
                return false;
        }

        // Even a license that passes every check above falls back to the full format unless the
        // provider is an ECDsaSignature.
        return hfymgpgm is ECDsaSignature;
    }

    private byte[] GetSignatures()
    {
        // Returns the bytes set through hfymgpgk, or an empty array when none were set.
        byte[] key = hfymgpgk;
        if (key != null)
            return key;

        return new byte[0];
    }

    /// <summary>
    /// Returns true when the compact form was used, which tells ahhklwpp to stop writing further
    /// licenses.
    /// </summary>
    private bool WriteLicense(efcrdmee writer, ILicense license)
    {
        bool compact = CanUseCompactFormat(license);

        if (compact)
            WriteCompactLicense(writer, license);
        else
            WriteFullLicense(writer, license);

        return compact;
    }

    private void WriteCompactLicense(efcrdmee writer, ILicense license)
    {
        // The compact binary license format
        writer.bcbudvar(9, 4);

        // Id
        int id = 0;
        // An id that fails to parse leaves hasId false and id at 0, so the id flag is cleared
        // rather than writing a wrong number.
        bool hasId = license.Id != null && Int32.TryParse(license.Id, out id);

        // Trial days
        bool hasTrial = false;
        int expireDays = 0;
        ICollection<Restriction> restrictions = license.Restrictions;

        if (restrictions != null && restrictions.Count > 0)
        {
            // Non-trial restrictions are skipped; the first trial ends the loop, and it sets the
            // trial flag only when it has ExpireDays.
            foreach (Restriction restriction in license.Restrictions)
            {
                TrialRestriction trial = restriction as TrialRestriction;
                if (trial == null) continue;
                if (trial.ExpireDays == null)
                    break;

                hasTrial = true;
                expireDays = trial.ExpireDays.Value;
                break;
            }
        }

        // Build a flag field that indicates which fields to read
        int flags = GetFlags(
            hasId,
            license.ExpireDate != null,
            hasTrial,
            !String.IsNullOrEmpty(license.Type)
            );

        // Compact flag bits: 1 is the id, 2 the expiry date, 4 the trial days, 8 the type. For
        // example, an id and a type with nothing else gives 1 + 8 = 9.
        writer.bcbudvar(flags, 4);

        if ((flags & 1) != 0)
            writer.bcbudvay((UInt32)id);
        if ((flags & 2) != 0)
            writer.bcbudvba(license.ExpireDate.Value);
        if ((flags & 4) != 0)
            writer.bcbudvay((UInt32)expireDays);
        if ((flags & 8) != 0)
            writer.bcbudvax(license.Type);
    }

    /// <summary>
    /// Records follow a fixed order: header, licensee, product, assemblies, components, fields,
    /// features, restrictions, signature provider. A record whose values are all empty may be left
    /// out entirely.
    /// </summary>
    private void WriteFullLicense(efcrdmee writer, ILicense license)
    {
        if (RequiresExtendedHeader(license))
            WriteExtendedHeader(writer, license);
        else
            WriteHeader(writer, license);

        // Licensee
        WriteLicensee(writer, license);

        // Product
        WriteProduct(writer, license);

        // Assemblies
        WriteAssemblies(writer, license);

        // Components
        WriteComponents(writer, license);

        // Fields
        WriteFields(writer, license);

        // Features
        WriteFeatures(writer, license);

        // Restrictions
        WriteRestrictions(writer, license);

        // Signature
        WriteSignatureProvider(writer, license);
    }

    /// <summary>
    /// Only the support expiry date and site count need the extended header (tag 14); every other
    /// header value fits in the basic header (tag 1).
    /// </summary>
    private bool RequiresExtendedHeader(ILicense license)
    {
        if (license.SupportExpireDate.HasValue)
            return true;
        if (license.Sites.HasValue)
            return true;

        return false;
    }

    private void WriteSignatureProvider(efcrdmee writer, ILicense license)
    {
        ISignatureProvider provider = hfymgpgm;
        if (provider == null)
            return;

        // Tag 13 and the algorithm name are written for any non-null provider; the serialized
        // provider data follows only when the provider implements ILicenseSerializable.
        writer.bcbudvar(13, 4);
        writer.bcbudvax(provider.AlgorithmName);

        ILicenseSerializable serializable = provider as ILicenseSerializable;
        if (serializable == null)
            return;

        MemoryStream stream = new MemoryStream();
        // Disposing the BinaryWriter flushes its buffered bytes into the stream before ToArray
        // reads them.
        using (BinaryWriter dataWriter = new BinaryWriter(stream))
        {
            serializable.Write(dataWriter);
        }

        writer.bcbudvap();
        writer.bcbudvaz(stream.ToArray());
    }

    /// <summary>
    /// A null collection writes nothing; each restriction is then written in collection order.
    /// </summary>
    private void WriteRestrictions(efcrdmee writer, ILicense license)
    {
        if (license.Restrictions == null)
            return;

        foreach (Restriction restriction in license.Restrictions)
        {
            WriteRestriction(writer, restriction);
        }
    }

    /// <summary>
    /// Each known kind writes tag 8 and a kind code (beta 1, domain 2, hardware 3, trial 4, usage 5
    /// or 6, anything else 7), followed by its own flag field. Known kinds whose flags are all zero
    /// write nothing.
    /// </summary>
    private void WriteRestriction(efcrdmee writer, Restriction restriction)
    {
        if (restriction is TrialRestriction)
        {
            TrialRestriction trial = (TrialRestriction)restriction;

            // Trial flag bits: 1 id/expiry info, 2 expire days, 4 run count, 8 run instances, 16
            // run time, 32 terms. For example, only ExpireDays and RunCount set gives 2 + 4 = 6.
            int flags = GetFlags(
                HasRestrictionInfo(trial),
                trial.ExpireDays.HasValue,
                trial.RunCount.HasValue,
                trial.RunInstances.HasValue,
                trial.RunTime.HasValue,
                !String.IsNullOrEmpty(trial.Terms));

            if (flags == 0) return;

            writer.bcbudvar(8, 4);
            writer.bcbudvar(4, 3);
            writer.bcbudvar(flags, 6);

            if ((flags & 1) != 0)
                WriteRestrictionInfo(writer, trial);
            if ((flags & 2) != 0)
                writer.bcbudvay((uint)trial.ExpireDays.Value);
            if ((flags & 4) != 0)
                writer.bcbudvay((uint)trial.RunCount.Value);
            if ((flags & 8) != 0)
                writer.bcbudvay((uint)trial.RunInstances.Value);
            // The run time is written as its TimeSpan tick count.
            if ((flags & 16) != 0)
                writer.bcbudvaw(trial.RunTime.Value.Ticks);
            if ((flags & 32) != 0)
                writer.bcbudvax(trial.Terms);
        }
        else if (restriction is HardwareRestriction)
        {
            HardwareRestriction hardware = (HardwareRestriction)restriction;

            // Hardware flag bits: 1 id/expiry info, 2 hardware key, 4 data, with the data flag
            // decided by efcrdmct.uqpgoend.
            int flags = GetFlags(
                HasRestrictionInfo(hardware),
                !String.IsNullOrEmpty(hardware.HardwareKey),
                !efcrdmct.uqpgoend(hardware.Data));

            if (flags == 0) return;

            writer.bcbudvar(8, 4);
            writer.bcbudvar(3, 3);
            writer.bcbudvar(flags, 3);

            if ((flags & 1) != 0)
                WriteRestrictionInfo(writer, hardware);
            if ((flags & 2) != 0)
                writer.bcbudvax(hardware.HardwareKey);
            if ((flags & 4) != 0)
                writer.bcbudvaz(hardware.Data);
        }
        else if (restriction is DomainRestriction)
        {
            DomainRestriction domain = (DomainRestriction)restriction;

            // Domain flag bits: 1 id/expiry info, 2 domain, 4 role.
            int flags = GetFlags(
                HasRestrictionInfo(domain),
                !String.IsNullOrEmpty(domain.Domain),
                !String.IsNullOrEmpty(domain.Role));

            if (flags == 0) return;

            writer.bcbudvar(8, 4);
            writer.bcbudvar(2, 3);
            writer.bcbudvar(flags, 3);

            if ((flags & 1) != 0)
                WriteRestrictionInfo(writer, domain);
            if ((flags & 2) != 0)
                writer.bcbudvax(domain.Domain);
            if ((flags & 4) != 0)
                writer.bcbudvax(domain.Role);
        }
        else if (restriction is UsageRestriction)
        {
            UsageRestriction usageRestriction = (UsageRestriction)restriction;

            bool hasProcessList = !String.IsNullOrEmpty(usageRestriction.ProcessList);
            // A process list switches the kind code from 5 to 6 and widens the flag argument from
            // 3 to 4. Without a process list bit 8 is clear, so the three lower bits carry every
            // flag that can be set.
            bool extended = hasProcessList;
            string usage = usageRestriction.Usage;
            int flags = GetFlags(
                HasRestrictionInfo(usageRestriction),
                !String.IsNullOrEmpty(usage),
                usageRestriction.CanRunInVirtualEnvironment != null,
                hasProcessList);

            if (flags == 0) return;

            writer.bcbudvar(8, 4);
            writer.bcbudvar(extended ? 6 : 5, 3);
            writer.bcbudvar(flags, extended ? 4 : 3);

            if ((flags & 1) != 0)
                WriteRestrictionInfo(writer, usageRestriction);
            if ((flags & 2) != 0)
                writer.bcbudvaq(String.Equals("", usage, StringComparison.OrdinalIgnoreCase));
            if ((flags & 4) != 0)
                writer.bcbudvaq(usageRestriction.CanRunInVirtualEnvironment.Value);
            if ((flags & 8) != 0)
                writer.bcbudvax(usageRestriction.ProcessList);
        }
        else if (restriction is BetaRestriction)
        {
            BetaRestriction beta = (BetaRestriction)restriction;

            // Beta flag bits: 1 id/expiry info, 2 build type, 4 recent changes.
            int flags = GetFlags(
                HasRestrictionInfo(beta),
                !String.IsNullOrEmpty(beta.BuildType),
                !String.IsNullOrEmpty(beta.RecentChanges)
                );

            if (flags == 0) return;

            writer.bcbudvar(8, 4);
            writer.bcbudvar(1, 3);
            writer.bcbudvar(flags, 3);

            if ((flags & 1) != 0)
                WriteRestrictionInfo(writer, beta);
            if ((flags & 2) != 0)
                writer.bcbudvax(beta.BuildType);
            if ((flags & 4) != 0)
                writer.bcbudvax(beta.RecentChanges);
        }
        else
        {
            // Unknown restriction kinds are always written, with code 7 and their name, even when
            // they carry no data.
            writer.bcbudvar(8, 4);
            writer.bcbudvar(7, 3);
            writer.bcbudvax(restriction.Name);

            if (!(restriction is ILicenseSerializable))
                return;

            MemoryStream stream = new MemoryStream();
            using (BinaryWriter dataWriter = new BinaryWriter(stream))
            {
                ((ILicenseSerializable)restriction).Write(dataWriter);
            }

            byte[] data = stream.ToArray();
            // The data length is written even when it is zero; the data bytes follow only when
            // there are some.
            writer.bcbudvav(data.Length);
            if (data.Length > 0)
            {
                writer.bcbudvap();
                writer.bcbudvat(data);
            }
        }
    }

    private static void WriteFeatures(efcrdmee writer, ILicense license)
    {
        if (license.Features == null)
            return;

        foreach (Feature feature in license.Features)
        {
            int flags = GetFlags(
                !String.IsNullOrEmpty(feature.Id),
                feature.ExpireDate != null,
                !String.IsNullOrEmpty(feature.Description),
                feature.Key != null && feature.Key.Length > 0,
                feature.Data != null && feature.Data.Length > 0
                );

            // Every feature gets a tag-7 record and its name, even when all of its flags are zero.
            writer.bcbudvar(7, 4);
            writer.bcbudvar(flags, 5);
            writer.bcbudvax(feature.Name);

            if ((flags & 1) != 0)
                writer.bcbudvax(feature.Id);
            if ((flags & 2) != 0)
                writer.bcbudvbb(feature.ExpireDate.Value);
            if ((flags & 4) != 0)
                writer.bcbudvax(feature.Description);
            if ((flags & 8) != 0)
                writer.bcbudvaz(feature.Key);
            if ((flags & 16) != 0)
                writer.bcbudvaz(feature.Data);
        }
    }

    private static void WriteFields(efcrdmee writer, ILicense license)
    {
        int flags;

        if (license.Fields == null)
            return;

        foreach (Field field in license.Fields)
        {
            // Field flag bits: 1 id, 2 name. The value is always written afterwards.
            flags = GetFlags(
                !String.IsNullOrEmpty(field.Id),
                !String.IsNullOrEmpty(field.Name));

            writer.bcbudvar(6, 4);
            writer.bcbudvar(flags, 2);

            if ((flags & 1) != 0)
                writer.bcbudvax(field.Id);
            if ((flags & 2) != 0)
                writer.bcbudvax(field.Name);

            // field.Value must not be null, because Encoding.UTF8.GetBytes throws
            // ArgumentNullException for a null string.
            byte[] value = Encoding.UTF8.GetBytes(field.Value);
            writer.bcbudvaz(value);
        }
    }

    private static void WriteComponents(efcrdmee writer, ILicense license)
    {
        if (license.Components == null)
            return;

        foreach (string component in license.Components)
        {
            writer.bcbudvar(5, 4);
            writer.bcbudvax(component);
        }
    }

    private static void WriteAssemblies(efcrdmee writer, ILicense license)
    {
        if (license.Assemblies == null)
            return;

        foreach (string assembly in license.Assemblies)
        {
            // Each assembly string is converted by efcrdmcb.xdwfjeih. fwneknit is always written
            // after tag 12, and the three other members only when they are not empty.
            efcrdmcb info = efcrdmcb.xdwfjeih(assembly);

            int flags = GetFlags(
                !String.IsNullOrEmpty(info.fwnekniv),
                !String.IsNullOrEmpty(info.fwnekniu),
                !String.IsNullOrEmpty(info.fwnekniw)
                );

            writer.bcbudvar(12, 4);
            writer.bcbudvar(flags, 3);
            writer.bcbudvax(info.fwneknit);

            if ((flags & 1) != 0)
                writer.bcbudvax(info.fwnekniv);
            if ((flags & 2) != 0)
                writer.bcbudvax(info.fwnekniu);
            if ((flags & 4) != 0)
                writer.bcbudvax(info.fwnekniw);
        }
    }

    private static void WriteProduct(efcrdmee writer, ILicense license)
    {
        if (license.Product == null)
            return;

        Product product = license.Product;
        int flags = GetFlags(
            !String.IsNullOrEmpty(product.Id),
            !String.IsNullOrEmpty(product.Name),
            !String.IsNullOrEmpty(product.Version),
            !String.IsNullOrEmpty(product.Copyright),
            !String.IsNullOrEmpty(product.Url),
            !String.IsNullOrEmpty(product.Description)
            );

        // A product with every string empty writes no tag-4 record at all.
        if (flags == 0)
            return;

        writer.bcbudvar(4, 4);
        writer.bcbudvar(flags, 6);

        if ((flags & 1) != 0)
            writer.bcbudvax(product.Id);
        if ((flags & 2) != 0)
            writer.bcbudvax(product.Name);
        if ((flags & 4) != 0)
            writer.bcbudvax(product.Version);
        if ((flags & 8) != 0)
            writer.bcbudvax(product.Copyright);
        if ((flags & 16) != 0)
            writer.bcbudvax(product.Url);
        if ((flags & 32) != 0)
            writer.bcbudvax(product.Description);
    }

    private static void WriteLicensee(efcrdmee writer, ILicense license)
    {
        if (license.Licensee == null)
            return;

        Licensee licensee = license.Licensee;

        // A Url or Data value needs the six-flag tag-10 record; otherwise the four-flag tag-3
        // record is used.
        if (RequiresExtendedLicensee(licensee))
            WriteExtendedLicensee(writer, licensee);
        else
            WriteBasicLicensee(writer, licensee);
    }

    private static void WriteHeader(efcrdmee writer, ILicense license)
    {
        // The basic license header
        int flags = GetFlags(
            !String.IsNullOrEmpty(license.Id),
            license.IssueDate != null,
            license.ExpireDate != null,
            !String.IsNullOrEmpty(license.Type)
            );

        // When there is no id, issue date, expiry date or type, the basic header record is left
        // out entirely.
        if (flags == 0)
            return;

        writer.bcbudvar(1, 4);
        writer.bcbudvar(flags, 4);

        if ((flags & 1) != 0)
            writer.bcbudvax(license.Id);
        if ((flags & 2) != 0)
            writer.bcbudvbb(license.IssueDate.Value);
        if ((flags & 4) != 0)
            writer.bcbudvbb(license.ExpireDate.Value);
        if ((flags & 8) != 0)
            writer.bcbudvax(license.Type);
    }

    private static void WriteExtendedHeader(efcrdmee writer, ILicense license)
    {
        // The extended license header
        int flags = GetFlags(
            !String.IsNullOrEmpty(license.Id),
            license.IssueDate != null,
            license.ExpireDate != null,
            !String.IsNullOrEmpty(license.Type),
            license.SupportExpireDate != null,
            license.Sites != null
            );

        // When this method is chosen, RequiresExtendedHeader has already seen a support date or
        // site count, so bit 16 or 32 is set and this return is not taken.
        if (flags == 0)
            return;

        writer.bcbudvar(14, 4);
        writer.bcbudvar(flags, 8);

        if ((flags & 1) != 0)
            writer.bcbudvax(license.Id);
        if ((flags & 2) != 0)
            writer.bcbudvbb(license.IssueDate.Value);
        if ((flags & 4) != 0)
            writer.bcbudvbb(license.ExpireDate.Value);
        if ((flags & 8) != 0)
            writer.bcbudvax(license.Type);
        if ((flags & 16) != 0)
            writer.bcbudvbb(license.SupportExpireDate.Value);
        // The site count is written with bcbudvav, the same call that writes data lengths for
        // custom restrictions.
        if ((flags & 32) != 0)
            writer.bcbudvav(license.Sites.Value);
    }

    private static bool RequiresExtendedLicensee(Licensee licensee)
    {
        if (!String.IsNullOrEmpty(licensee.Url))
            return true;

        if (licensee.Data != null && licensee.Data.Length > 0)
            return true;

        return false;
    }

    private static void WriteBasicLicensee(efcrdmee writer, Licensee licensee)
    {
        // The first four bits have the same meaning in both licensee records, so the extended
        // record only adds Url (16) and Data (32).
        int flags = GetFlags(
            !String.IsNullOrEmpty(licensee.Id),
            !String.IsNullOrEmpty(licensee.Name),
            !String.IsNullOrEmpty(licensee.ContactInfo),
            !String.IsNullOrEmpty(licensee.Company)
            );

        if (flags == 0)
            return;

        writer.bcbudvar(3, 4);
        writer.bcbudvar(flags, 4);

        if ((flags & 1) != 0)
            writer.bcbudvax(licensee.Id);
        if ((flags & 2) != 0)
            writer.bcbudvax(licensee.Name);
        if ((flags & 4) != 0)
            writer.bcbudvax(licensee.ContactInfo);
        if ((flags & 8) != 0)
            writer.bcbudvax(licensee.Company);
    }

    private static void WriteExtendedLicensee(efcrdmee writer, Licensee licensee)
    {
        int flags = GetFlags(
            !String.IsNullOrEmpty(licensee.Id),
            !String.IsNullOrEmpty(licensee.Name),
            !String.IsNullOrEmpty(licensee.ContactInfo),
            !String.IsNullOrEmpty(licensee.Company),
            !String.IsNullOrEmpty(licensee.Url),
            licensee.Data != null && licensee.Data.Length > 0
            );

        if (flags == 0)
            return;

        writer.bcbudvar(10, 4);
        writer.bcbudvar(flags, 6);

        if ((flags & 1) != 0)
            writer.bcbudvax(licensee.Id);
        if ((flags & 2) != 0)
            writer.bcbudvax(licensee.Name);
        if ((flags & 4) != 0)
            writer.bcbudvax(licensee.ContactInfo);
        if ((flags & 8) != 0)
            writer.bcbudvax(licensee.Company);
        if ((flags & 16) != 0)
            writer.bcbudvax(licensee.Url);
        if ((flags & 32) != 0)
            writer.bcbudvaz(licensee.Data);
    }

    /// <summary>
    /// True when the restriction has an id or an expiry date, which sets bit 1 of its flag field
    /// and calls WriteRestrictionInfo.
    /// </summary>
    private bool HasRestrictionInfo(Restriction restriction)
    {
        if (!String.IsNullOrEmpty(restriction.Id))
            return true;

        return restriction.ExpireDate != null;
    }

    private void WriteRestrictionInfo(efcrdmee writer, Restriction restriction)
    {
        // Id
        bool hasId = !String.IsNullOrEmpty(restriction.Id);
        // Bit 2 is always left clear, so only bits 1 (id) and 4 (expiry date) can appear in this
        // flag field; for example, a restriction with both gives 5.
        bool reserved = false;
        bool hasExpireDate = restriction.ExpireDate != null;

        // Flag field
        int flags = GetFlags(hasId, reserved, hasExpireDate);

        writer.bcbudvar(flags, 3);

        if ((flags & 1) != 0)
            writer.bcbudvax(restriction.Id);
        if ((flags & 4) != 0)
            writer.bcbudvbb(restriction.ExpireDate.Value);
    }

    /// <summary>
    /// Packs the booleans so that values[0] becomes bit 1, values[1] bit 2, and so on; looping from
    /// the last value down while shifting left puts each bit in place. For example, (true, false,
    /// true): index 2 gives 1, index 1 gives 2, index 0 gives 5. No arguments give 0.
    /// </summary>
    private static int GetFlags(params bool[] values)
    {
        int flags = 0;

        for (int index = values.Length - 1; index >= 0; index--)
        {
            flags = flags << 1;
            flags |= values[index] ? 1 : 0;
        }

        return flags;
    }

    #endregion
}
