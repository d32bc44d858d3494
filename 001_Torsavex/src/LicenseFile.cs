/// <summary>
/// Serializes a list of licenses into a tag-based bit stream, appends a length-prefixed signature,
/// and optionally puts a prefix in front of the result and runs it through an XOR helper.
/// SerializeLicenses drives the flow. Each license goes through WriteLicense, which writes a
/// compact record when CanWriteCompact allows it. Otherwise it writes the full sequence of header,
/// licensee, product, list, restriction and signature-provider records. Each record opens with a
/// 4-bit tag and a flag word from BuildFlags whose set bits decide which optional values follow.
/// SignatureBytes, PrefixBytes and SignatureProvider are set before SerializeLicenses runs, and its
/// results are read through LicenseBytes and SignedBytes.
/// </summary>
internal sealed class LicenseFile {
    /// <summary>
    /// Record bits as they stand before the signature is appended; filled by SerializeLicenses and
    /// left as it was when the list is empty.
    /// </summary>
    private byte[] licenseBytes;
    /// <summary>
    /// Final output: the record bits plus the length-prefixed signature, with PrefixBytes in front
    /// when the prefix is non-empty.
    /// </summary>
    private byte[] signedBytes;
    /// <summary>
    /// Signature appended after the records; may stay null, in which case GetSignature supplies an
    /// empty array.
    /// </summary>
    private byte[] signatureBytes;
    /// <summary>
    /// Bytes placed in front of the output and passed to DataHelpers.XorBytesInPlace; an empty
    /// array skips that step entirely.
    /// </summary>
    private byte[] prefixBytes;
    /// <summary>
    /// Read both by CanWriteCompact (only an ECDsaSignature allows the compact form) and by
    /// WriteSignatureProvider for full licenses.
    /// </summary>
    private Torsavex.Licensing.ISignatureProvider signatureProvider;
    public byte[] LicenseBytes {
        get {
            return licenseBytes;
        }
    }
    public byte[] SignedBytes {
        get {
            return signedBytes;
        }
    }
    public byte[] SignatureBytes {
        get {
            return signatureBytes;
        }
        set {
            signatureBytes = value;
        }
    }
    public byte[] PrefixBytes {
        get {
            return prefixBytes;
        }
        set {
            prefixBytes = value;
        }
    }
    public Torsavex.Licensing.ISignatureProvider SignatureProvider {
        get {
            return signatureProvider;
        }
        set {
            signatureProvider = value;
        }
    }
    /// <summary>
    /// Starts the outputs and the prefix as empty arrays, so the getters and the PrefixBytes.Length
    /// check in SerializeLicenses never see null; SignatureBytes and SignatureProvider stay null
    /// until set.
    /// </summary>
    public LicenseFile() {
        licenseBytes = new byte[0];
        signedBytes = new byte[0];
        PrefixBytes = new byte[0];
    }
    /// <summary>
    /// An empty list returns at once and leaves both outputs unchanged. Licenses are written in
    /// list order until one goes out in compact form; no later license in the list is written after
    /// that record.
    /// </summary>
    internal void SerializeLicenses(System.Collections.Generic.IList<Torsavex.Licensing.ILicense> licenses) {
        if (licenses.Count == 0) {
            return;
        }
        System.IO.MemoryStream mem = new System.IO.MemoryStream();
        using (BitStreamWriter messageWriter = new BitStreamWriter(mem)) {
            // Tracks whether the last license went out compact; a compact record stands in for the
            // 4-bit zero terminator.
            bool compact = false;
            foreach (Torsavex.Licensing.ILicense current in licenses) {
                compact = WriteLicense(messageWriter, current);
                if (compact) {
                    break;
                }
            }
            if (!compact) {
                // A 4-bit zero tag marks the end of the record sequence after full licenses.
                messageWriter.WriteBits(0L, 4);
            }
            // Pending bits must reach the stream before mem.ToArray, so licenseBytes holds every
            // record and the signature starts after them.
            messageWriter.FlushBitBuffer();
            // Snapshot taken before the signature is written, so LicenseBytes excludes it while
            // SignedBytes includes it.
            licenseBytes = mem.ToArray();
            byte[] signature = GetSignature();
            messageWriter.WriteLengthPrefixedBytes(signature);
        }
        // Read after the writer's using block; MemoryStream.ToArray still returns the contents of
        // a closed stream, now including the signature.
        byte[] array = mem.ToArray();
        // Example: a 4-byte prefix and a 20-byte payload give a 24-byte buffer with the prefix at
        // 0 to 3 and the payload at 4 to 23. That buffer then goes to DataHelpers.XorBytesInPlace
        // with the prefix and both lengths.
        if (PrefixBytes.Length != 0) {
            byte[] array2 = new byte[PrefixBytes.Length + array.Length];
            System.Array.Copy(PrefixBytes, array2, PrefixBytes.Length);
            System.Array.Copy(array, 0, array2, PrefixBytes.Length, array.Length);
            DataHelpers.XorBytesInPlace(array2, PrefixBytes, PrefixBytes.Length, array.Length);
            array = array2;
        }
        signedBytes = array;
    }
    /// <summary>
    /// Any issue date, support expiry date or licensee rules out the compact form, as does a
    /// non-empty assembly, component, field or feature list. Restrictions may be absent, or be one
    /// TrialRestriction with no run count, run instances, expiry date or run time. A present Id
    /// must parse as an int, and the expiry year must lie from 2000 to 2127. The provider must be
    /// an ECDsaSignature; a null or other provider returns false.
    /// </summary>
    private bool CanWriteCompact(Torsavex.Licensing.ILicense license) {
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
            if (license.Restrictions.Count > 1) {
                return false;
            }
            if (license.Restrictions.Count == 1) {
                foreach (Torsavex.Licensing.Restriction current in license.Restrictions) {
                    Torsavex.Licensing.TrialRestriction trialRestriction = current as Torsavex.Licensing.TrialRestriction;
                    if (trialRestriction == null) {
                        return false;
                    }
                    if (trialRestriction.RunCount != null || trialRestriction.RunInstances != null || trialRestriction.ExpireDate != null || trialRestriction.RunTime != null) {
                        return false;
                    }
                }
            }
        }
        // Example: Id "42" passes; Id "A-1" fails TryParse and forces the full form.
        if (license.Id != null) {
            int id;
            if (!int.TryParse(license.Id, out id)) {
                return false;
            }
        }
        if (license.ExpireDate != null) {
            System.DateTime value = license.ExpireDate.Value;
            // An expiry year of 1999 or 2128, for instance, forces the full form.
            if (value.Year < 2000 || value.Year > 2127) {
                return false;
            }
        }
        return this.SignatureProvider is Torsavex.Licensing.ECDsaSignature;
    }
    /// <summary>
    /// A null SignatureBytes yields an empty array, so SerializeLicenses still writes a
    /// length-prefixed block, just an empty one.
    /// </summary>
    private byte[] GetSignature() {
        byte[] result;
        if (SignatureBytes != null) {
            result = SignatureBytes;
        } else {
            result = new byte[0];
        }
        return result;
    }
    /// <summary>
    /// Returns true when the compact form was used, which tells SerializeLicenses to stop the loop
    /// and skip the terminator.
    /// </summary>
    private bool WriteLicense(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        bool result = this.CanWriteCompact(license);
        if (!result) {
            this.WriteFullLicense(writer, license);
        } else {
            this.WriteCompactLicense(writer, license);
        }
        return result;
    }
    /// <summary>
    /// Compact record: tag 9, four flag bits, then the optional int id, the expiry date, a fixed
    /// 7-bit-encoded value and the optional type. Bit 2 is always set, and its value is written
    /// without checking it. Example: Id "42", an expiry date and an empty Type give
    /// [true,true,true,false], which is 7. The id, the date and the fixed value follow, but no type
    /// string.
    /// </summary>
    private void WriteCompactLicense(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        writer.WriteBits(9L, 4);
        int id = 0;
        // When Id is null, hasId is false and id stays 0 without being written; a non-null Id
        // already passed TryParse in CanWriteCompact.
        bool hasId = license.Id != null && int.TryParse(license.Id, out id);
        bool[] array = new bool[4];
        array[0] = hasId;
        array[1] = license.ExpireDate.HasValue;
        array[2] = true;
        array[3] = !string.IsNullOrEmpty(license.Type);
        int flags = BuildFlags(array);
        writer.WriteBits(flags, 4);
        if ((flags & 1) != 0) {
            writer.Write7BitEncodedUInt32((uint)id);
        }
        if ((flags & 2) != 0) {
            // CanWriteCompact already limited this date's year to 2000 to 2127.
            writer.WriteDosDate(license.ExpireDate.Value);
        }
        writer.Write7BitEncodedUInt32(10u);
        if ((flags & 8) != 0) {
            writer.WriteString(license.Type);
        }
    }
    /// <summary>
    /// Writes the records in a fixed order: header, licensee, product, assemblies, components,
    /// fields, features, the trial record with the other restrictions, then the signature provider.
    /// Sections with nothing to write are skipped, except the trial record, which is always
    /// written.
    /// </summary>
    private void WriteFullLicense(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        // The extended header is needed only to carry SupportExpireDate; otherwise the shorter
        // four-flag header is used.
        bool flag = this.HasSupportExpireDate(license);
        if (flag) {
            WriteExtendedHeader(writer, license);
        } else {
            WriteHeader(writer, license);
        }
        WriteLicensee(writer, license);
        WriteProduct(writer, license);
        WriteAssemblies(writer, license);
        WriteComponents(writer, license);
        WriteFields(writer, license);
        WriteFeatures(writer, license);
        this.WriteTrialRestriction(writer, license);
        this.WriteSignatureProvider(writer, license);
    }
    private bool HasSupportExpireDate(Torsavex.Licensing.ILicense license) {
        return license.SupportExpireDate != null;
    }
    /// <summary>
    /// Writes tag 13 and the provider's algorithm name. When the provider also implements
    /// ILicenseSerializable, its own bytes follow as a length-prefixed block. A null provider
    /// writes no record.
    /// </summary>
    private void WriteSignatureProvider(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        Torsavex.Licensing.ISignatureProvider provider = this.SignatureProvider;
        if (provider == null) {
            return;
        }
        writer.WriteBits(13L, 4);
        writer.WriteString(provider.AlgorithmName);
        Torsavex.Licensing.ILicenseSerializable licenseSerializable = provider as Torsavex.Licensing.ILicenseSerializable;
        if (licenseSerializable == null) {
            return;
        }
        byte[] buffer;
        // The provider writes into a separate buffer through a BinaryWriter; disposing that writer
        // closes the stream, but ToArray still returns its contents.
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
            using (System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter(memoryStream)) {
                licenseSerializable.Write(binaryWriter);
            }
            writer.FlushBitBuffer();
            buffer = memoryStream.ToArray();
        }
        writer.WriteLengthPrefixedBytes(buffer);
    }
    /// <summary>
    /// Always writes a trial record (tag 8, subtype 4), even when the list holds no
    /// TrialRestriction, and then writes every other restriction after it. Only the first
    /// TrialRestriction found supplies the values.
    /// </summary>
    private void WriteTrialRestriction(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        Torsavex.Licensing.TrialRestriction trialRestriction = null;
        if (license.Restrictions != null) {
            foreach (Torsavex.Licensing.Restriction current in license.Restrictions) {
                if (current is Torsavex.Licensing.TrialRestriction) {
                    trialRestriction = (Torsavex.Licensing.TrialRestriction)current;
                    break;
                }
            }
        }
        // With no trial restriction these three stay false, so flag bits 2 to 4 are clear and the
        // .Value reads below are never reached.
        bool hasRunCount;
        if (trialRestriction == null) {
            hasRunCount = false;
        } else {
            hasRunCount = (trialRestriction.RunCount != null);
        }
        bool hasRunInstances;
        if (trialRestriction == null) {
            hasRunInstances = false;
        } else {
            hasRunInstances = (trialRestriction.RunInstances != null);
        }
        bool hasRunTime;
        if (trialRestriction == null) {
            hasRunTime = false;
        } else {
            hasRunTime = (trialRestriction.RunTime != null);
        }
        // Bits 0, 1 and 5 are always set. Example: with only RunCount present the array is
        // [true,true,true,false,false,true], giving 1+2+4+32 = 39. With no trial restriction the
        // value is 35.
        int flags = BuildFlags(new bool[]{
            true,
            true,
            hasRunCount,
            hasRunInstances,
            hasRunTime,
            true
        });
        writer.WriteBits(8L, 4);
        writer.WriteBits(4L, 3);
        writer.WriteBits(flags, 6);
        // Same three-bit layout as WriteRestrictionHeader with the id bit clear:
        // [false,false,true] gives 4.
        int headerFlags = BuildFlags(new bool[]{
            false,
            false,
            true
        });
        writer.WriteBits(headerFlags, 3);
        writer.WriteDosTime(System.DateTime.UtcNow.AddDays(10.0));
        writer.Write7BitEncodedUInt32(10u);
        if ((flags & 4) != 0) {
            writer.Write7BitEncodedUInt32((uint)trialRestriction.RunCount.Value);
        }
        if ((flags & 8) != 0) {
            writer.Write7BitEncodedUInt32((uint)trialRestriction.RunInstances.Value);
        }
        if ((flags & 16) != 0) {
            writer.WriteInt64(trialRestriction.RunTime.Value.Ticks);
        }
        // A fixed StringTable3 string follows the optional values, before the remaining
        // restrictions.
        writer.WriteString(StringTable3.GetString(3420));
        // WriteRestriction returns at once for any TrialRestriction, so none is written a second
        // time here.
        if (license.Restrictions != null) {
            foreach (Torsavex.Licensing.Restriction current2 in license.Restrictions) {
                this.WriteRestriction(writer, current2);
            }
        }
    }
    /// <summary>
    /// Writes one non-trial restriction as tag 8, a 3-bit subtype and a flag word: beta is 1,
    /// domain 2, hardware 3, and usage 5 or 6. Any other Restriction type throws
    /// NotSupportedException.
    /// </summary>
    private void WriteRestriction(BitStreamWriter writer, Torsavex.Licensing.Restriction restriction) {
        Torsavex.Licensing.TrialRestriction trialRestriction = restriction as Torsavex.Licensing.TrialRestriction;
        if (trialRestriction != null) {
            return;
        }
        Torsavex.Licensing.HardwareRestriction hardwareRestriction = restriction as Torsavex.Licensing.HardwareRestriction;
        if (hardwareRestriction != null) {
            // Bit 0 comes from IncludeRestrictionHeader, which returns true, so each restriction
            // record carries its header.
            int flags = BuildFlags(new bool[]{
                this.IncludeRestrictionHeader(hardwareRestriction),
                !string.IsNullOrEmpty(hardwareRestriction.HardwareKey),
                !DataHelpers.IsNullOrEmptyBytes(hardwareRestriction.Data)
            });
            if (flags == 0) {
                return;
            }
            writer.WriteBits(8L, 4);
            writer.WriteBits(3L, 3);
            writer.WriteBits(flags, 3);
            if ((flags & 1) != 0) {
                this.WriteRestrictionHeader(writer, hardwareRestriction);
            }
            if ((flags & 2) != 0) {
                writer.WriteString(hardwareRestriction.HardwareKey);
            }
            if ((flags & 4) != 0) {
                writer.WriteLengthPrefixedBytes(hardwareRestriction.Data);
            }
            return;
        }
        Torsavex.Licensing.DomainRestriction domainRestriction = restriction as Torsavex.Licensing.DomainRestriction;
        if (domainRestriction != null) {
            int flags = BuildFlags(new bool[]{
                this.IncludeRestrictionHeader(domainRestriction),
                !string.IsNullOrEmpty(domainRestriction.Domain),
                !string.IsNullOrEmpty(domainRestriction.Role)
            });
            if (flags == 0) {
                return;
            }
            writer.WriteBits(8L, 4);
            writer.WriteBits(2L, 3);
            writer.WriteBits(flags, 3);
            if ((flags & 1) != 0) {
                this.WriteRestrictionHeader(writer, domainRestriction);
            }
            if ((flags & 2) != 0) {
                writer.WriteString(domainRestriction.Domain);
            }
            if ((flags & 4) != 0) {
                writer.WriteString(domainRestriction.Role);
            }
            return;
        }
        Torsavex.Licensing.UsageRestriction usageRestriction = restriction as Torsavex.Licensing.UsageRestriction;
        if (usageRestriction != null) {
            // A process list switches the record to subtype 6 with four flag bits. Without it,
            // subtype 5 with three bits is enough, because bit 3 is then clear.
            bool hasProcessList = !string.IsNullOrEmpty(usageRestriction.ProcessList);
            string text = usageRestriction.Usage;
            int flags = BuildFlags(new bool[]{
                this.IncludeRestrictionHeader(usageRestriction),
                !string.IsNullOrEmpty(text),
                usageRestriction.CanRunInVirtualEnvironment != null,
                hasProcessList
            });
            if (flags == 0) {
                return;
            }
            writer.WriteBits(8L, 4);
            writer.WriteBits(hasProcessList ? 6 : 5, 3);
            writer.WriteBits(flags, hasProcessList ? 4 : 3);
            if ((flags & 1) != 0) {
                this.WriteRestrictionHeader(writer, usageRestriction);
            }
            if ((flags & 2) != 0) {
                // Usage is reduced to one bit: whether it equals a fixed StringTable3 string,
                // ignoring case.
                writer.WriteBit(string.Equals(StringTable3.GetString(3753), text, System.StringComparison.OrdinalIgnoreCase));
            }
            if ((flags & 4) != 0) {
                writer.WriteBit(usageRestriction.CanRunInVirtualEnvironment.Value);
            }
            if ((flags & 8) != 0) {
                writer.WriteString(usageRestriction.ProcessList);
            }
            return;
        }
        Torsavex.Licensing.BetaRestriction betaRestriction = restriction as Torsavex.Licensing.BetaRestriction;
        if (betaRestriction != null) {
            int flags = BuildFlags(new bool[]{
                this.IncludeRestrictionHeader(betaRestriction),
                !string.IsNullOrEmpty(betaRestriction.BuildType),
                !string.IsNullOrEmpty(betaRestriction.RecentChanges)
            });
            if (flags == 0) {
                return;
            }
            writer.WriteBits(8L, 4);
            writer.WriteBits(1L, 3);
            writer.WriteBits(flags, 3);
            if ((flags & 1) != 0) {
                this.WriteRestrictionHeader(writer, betaRestriction);
            }
            if ((flags & 2) != 0) {
                writer.WriteString(betaRestriction.BuildType);
            }
            if ((flags & 4) != 0) {
                writer.WriteString(betaRestriction.RecentChanges);
            }
            return;
        }
        throw new System.NotSupportedException(StringTable3.GetString(3772));
    }
    /// <summary>
    /// One tag-7 record per feature. Name is always written, and five flag bits cover the optional
    /// Id, expiry time, description, key and data. Example: a feature with only a Name and a Key
    /// gives flags 8.
    /// </summary>
    private static void WriteFeatures(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        if (license.Features != null) {
            foreach (Torsavex.Licensing.Feature current in license.Features) {
                bool[] array = new bool[5];
                array[0] = !string.IsNullOrEmpty(current.Id);
                array[1] = (current.ExpireDate != null);
                array[2] = !string.IsNullOrEmpty(current.Description);
                array[3] = (current.Key != null && current.Key.Length != 0);
                array[4] = (current.Data != null && current.Data.Length != 0);
                int flags = BuildFlags(array);
                writer.WriteBits(7L, 4);
                writer.WriteBits(flags, 5);
                writer.WriteString(current.Name);
                if ((flags & 1) != 0) {
                    writer.WriteString(current.Id);
                }
                if ((flags & 2) != 0) {
                    writer.WriteDosTime(current.ExpireDate.Value);
                }
                if ((flags & 4) != 0) {
                    writer.WriteString(current.Description);
                }
                if ((flags & 8) != 0) {
                    writer.WriteLengthPrefixedBytes(current.Key);
                }
                if ((flags & 16) != 0) {
                    writer.WriteLengthPrefixedBytes(current.Data);
                }
            }
        }
    }
    /// <summary>
    /// One tag-6 record per field, with two flag bits for Id and Name. Value is always written as
    /// length-prefixed UTF-8, so a null Value makes Encoding.GetBytes throw ArgumentNullException.
    /// </summary>
    private static void WriteFields(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        if (license.Fields != null) {
            foreach (Torsavex.Licensing.Field current in license.Fields) {
                int flags = BuildFlags(new bool[]{
                    !string.IsNullOrEmpty(current.Id),
                    !string.IsNullOrEmpty(current.Name)
                });
                writer.WriteBits(6L, 4);
                writer.WriteBits(flags, 2);
                if ((flags & 1) != 0) {
                    writer.WriteString(current.Id);
                }
                if ((flags & 2) != 0) {
                    writer.WriteString(current.Name);
                }
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(current.Value);
                writer.WriteLengthPrefixedBytes(bytes);
            }
        }
    }
    /// <summary>
    /// One tag-5 record per component string, with no flag word.
    /// </summary>
    private static void WriteComponents(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        if (license.Components != null) {
            foreach (string current in license.Components) {
                writer.WriteBits(5L, 4);
                writer.WriteString(current);
            }
        }
    }
    /// <summary>
    /// Each assembly string goes through ConnectionSettings.Parse and is written as a tag-12
    /// record. DataSource is always written, then Password, UserId and Database as the three flag
    /// bits allow.
    /// </summary>
    private static void WriteAssemblies(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        if (license.Assemblies != null) {
            foreach (string current in license.Assemblies) {
                ConnectionSettings settings = ConnectionSettings.Parse(current);
                int flags = BuildFlags(new bool[]{
                    !string.IsNullOrEmpty(settings.Password),
                    !string.IsNullOrEmpty(settings.UserId),
                    !string.IsNullOrEmpty(settings.Database)
                });
                writer.WriteBits(12L, 4);
                writer.WriteBits(flags, 3);
                writer.WriteString(settings.DataSource);
                if ((flags & 1) != 0) {
                    writer.WriteString(settings.Password);
                }
                if ((flags & 2) != 0) {
                    writer.WriteString(settings.UserId);
                }
                if ((flags & 4) != 0) {
                    writer.WriteString(settings.Database);
                }
            }
        }
    }
    /// <summary>
    /// Tag-4 record with six flag bits; nothing is written when Product is null or all six strings
    /// are empty.
    /// </summary>
    private static void WriteProduct(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        Torsavex.Licensing.Product product = license.Product;
        if (product == null) {
            return;
        }
        int flags = BuildFlags(new bool[]{
            !string.IsNullOrEmpty(product.Id),
            !string.IsNullOrEmpty(product.Name),
            !string.IsNullOrEmpty(product.Version),
            !string.IsNullOrEmpty(product.Copyright),
            !string.IsNullOrEmpty(product.Url),
            !string.IsNullOrEmpty(product.Description)
        });
        if (flags == 0) {
            return;
        }
        writer.WriteBits(4L, 4);
        writer.WriteBits(flags, 6);
        if ((flags & 1) != 0) {
            writer.WriteString(product.Id);
        }
        if ((flags & 2) != 0) {
            writer.WriteString(product.Name);
        }
        if ((flags & 4) != 0) {
            writer.WriteString(product.Version);
        }
        if ((flags & 8) != 0) {
            writer.WriteString(product.Copyright);
        }
        if ((flags & 16) != 0) {
            writer.WriteString(product.Url);
        }
        if ((flags & 32) != 0) {
            writer.WriteString(product.Description);
        }
    }
    /// <summary>
    /// A Url or non-empty Data needs the extended licensee record (tag 10, six bits); otherwise the
    /// basic one (tag 3, four bits) is used. A null licensee writes nothing.
    /// </summary>
    private static void WriteLicensee(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        Torsavex.Licensing.Licensee licensee = license.Licensee;
        if (licensee != null) {
            if (NeedsExtendedLicensee(licensee)) {
                WriteLicenseeExtended(writer, licensee);
            } else {
                WriteLicenseeBasic(writer, licensee);
            }
        }
    }
    /// <summary>
    /// Tag-1 header with four flag bits for Id, issue date, expiry date and type; when all four are
    /// absent, no header is written.
    /// </summary>
    private static void WriteHeader(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        int flags = BuildFlags(new bool[]{
            !string.IsNullOrEmpty(license.Id),
            license.IssueDate != null,
            license.ExpireDate != null,
            !string.IsNullOrEmpty(license.Type)
        });
        if (flags == 0) {
            return;
        }
        writer.WriteBits(1L, 4);
        writer.WriteBits(flags, 4);
        if ((flags & 1) != 0) {
            writer.WriteString(license.Id);
        }
        if ((flags & 2) != 0) {
            writer.WriteDosTime(license.IssueDate.Value);
        }
        if ((flags & 4) != 0) {
            writer.WriteDosTime(license.ExpireDate.Value);
        }
        if ((flags & 8) != 0) {
            writer.WriteString(license.Type);
        }
    }
    /// <summary>
    /// Tag-14 header, chosen only when SupportExpireDate is set, so bit 4 is always set here. The
    /// flags take eight bits although only five are defined. Example: only an Id and a support
    /// expiry give 1+16 = 17.
    /// </summary>
    private static void WriteExtendedHeader(BitStreamWriter writer, Torsavex.Licensing.ILicense license) {
        int flags = BuildFlags(new bool[]{
            !string.IsNullOrEmpty(license.Id),
            license.IssueDate != null,
            license.ExpireDate != null,
            !string.IsNullOrEmpty(license.Type),
            license.SupportExpireDate != null
        });
        if (flags == 0) {
            return;
        }
        writer.WriteBits(14L, 4);
        writer.WriteBits(flags, 8);
        if ((flags & 1) != 0) {
            writer.WriteString(license.Id);
        }
        if ((flags & 2) != 0) {
            writer.WriteDosTime(license.IssueDate.Value);
        }
        if ((flags & 4) != 0) {
            writer.WriteDosTime(license.ExpireDate.Value);
        }
        if ((flags & 8) != 0) {
            writer.WriteString(license.Type);
        }
        if ((flags & 16) != 0) {
            writer.WriteDosTime(license.SupportExpireDate.Value);
        }
    }
    /// <summary>
    /// True when Url is non-empty or Data holds at least one byte; null and empty Data both count
    /// as absent.
    /// </summary>
    private static bool NeedsExtendedLicensee(Torsavex.Licensing.Licensee licensee) {
        if (!string.IsNullOrEmpty(licensee.Url)) {
            return true;
        }
        bool result;
        if (licensee.Data != null) {
            result = licensee.Data.Length != 0;
        } else {
            result = false;
        }
        return result;
    }
    private static void WriteLicenseeBasic(BitStreamWriter writer, Torsavex.Licensing.Licensee licensee) {
        int flags = BuildFlags(new bool[]{
            !string.IsNullOrEmpty(licensee.Id),
            !string.IsNullOrEmpty(licensee.Name),
            !string.IsNullOrEmpty(licensee.ContactInfo),
            !string.IsNullOrEmpty(licensee.Company)
        });
        if (flags == 0) {
            return;
        }
        writer.WriteBits(3L, 4);
        writer.WriteBits(flags, 4);
        if ((flags & 1) != 0) {
            writer.WriteString(licensee.Id);
        }
        if ((flags & 2) != 0) {
            writer.WriteString(licensee.Name);
        }
        if ((flags & 4) != 0) {
            writer.WriteString(licensee.ContactInfo);
        }
        if ((flags & 8) != 0) {
            writer.WriteString(licensee.Company);
        }
    }
    private static void WriteLicenseeExtended(BitStreamWriter writer, Torsavex.Licensing.Licensee licensee) {
        int flags = BuildFlags(new bool[]{
            !string.IsNullOrEmpty(licensee.Id),
            !string.IsNullOrEmpty(licensee.Name),
            !string.IsNullOrEmpty(licensee.ContactInfo),
            !string.IsNullOrEmpty(licensee.Company),
            !string.IsNullOrEmpty(licensee.Url),
            (licensee.Data != null) && licensee.Data.Length != 0
        });
        if (flags == 0) {
            return;
        }
        writer.WriteBits(10L, 4);
        writer.WriteBits(flags, 6);
        if ((flags & 1) != 0) {
            writer.WriteString(licensee.Id);
        }
        if ((flags & 2) != 0) {
            writer.WriteString(licensee.Name);
        }
        if ((flags & 4) != 0) {
            writer.WriteString(licensee.ContactInfo);
        }
        if ((flags & 8) != 0) {
            writer.WriteString(licensee.Company);
        }
        if ((flags & 16) != 0) {
            writer.WriteString(licensee.Url);
        }
        if ((flags & 32) != 0) {
            writer.WriteLengthPrefixedBytes(licensee.Data);
        }
    }
    /// <summary>
    /// Returns true for every restriction, so each restriction record carries a header.
    /// </summary>
    private bool IncludeRestrictionHeader(Torsavex.Licensing.Restriction restriction) {
        return true;
    }
    /// <summary>
    /// Writes three flag bits, the optional Id, then WriteDosTime of ten days after the current UTC
    /// time. The flags are 5 with an Id and 4 without; bit 1 is always clear.
    /// </summary>
    private void WriteRestrictionHeader(BitStreamWriter writer, Torsavex.Licensing.Restriction restriction) {
        int flags = BuildFlags(new bool[]{
            !string.IsNullOrEmpty(restriction.Id),
            false,
            true
        });
        writer.WriteBits((long)flags, 3);
        if ((flags & 1) != 0) {
            writer.WriteString(restriction.Id);
        }
        writer.WriteDosTime(System.DateTime.UtcNow.AddDays(10.0));
    }
    /// <summary>
    /// Walks the array from its end, shifting left before adding each bit, so values[0] lands in
    /// bit 0, values[1] in bit 1, and so on. Example: [true,false,true] runs 0 to 1, then 2, then
    /// 5, giving 5. An empty array gives 0.
    /// </summary>
    private static int BuildFlags(params bool[] values) {
        int result = 0;
        for (int index = values.Length - 1; index >= 0; index--) {
            result <<= 1;
            int current = result;
            int bit;
            if (values[index]) {
                bit = 1;
            } else {
                bit = 0;
            }
            result = (current | bit);
        }
        return result;
    }
}
