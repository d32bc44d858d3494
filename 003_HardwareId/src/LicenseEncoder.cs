/*
 * Serializes a list of license objects into one tagged binary stream through the cjfovxrl writer,
 * records the bytes to be signed, appends a caller-supplied signature and can prepend a prefix.
 * Encode walks the licenses, and WriteLicense picks for each one either the single compact record
 * (tag 9) or the sequence of records written by the Write* helpers. Every record starts with a tag
 * passed to cqsvckfk with 4 as its second argument, usually followed by a presence mask built by
 * ToFlags whose second argument is the flag count. Only fields whose bit is set follow the mask,
 * in bit order. Signature, Prefix and Signer must be set before Encode, and DataToSign and
 * EncodedData hold its results afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;

internal sealed class LicenseEncoder
{
    /// <summary>
    /// Bytes written before the signature; replaced by each Encode call with a non-empty list.
    /// </summary>
    private byte[] dataToSign;
    /// <summary>
    /// Final output of Encode, including the appended signature, and combined with Prefix through
    /// cjfovxov.agtmnqxi when Prefix is non-empty.
    /// </summary>
    private byte[] encodedData;
    /// <summary>
    /// Appended as-is after the signed bytes; the constructor leaves it null, which GetSignature
    /// turns into an empty array.
    /// </summary>
    private byte[] signature;
    /// <summary>
    /// Prepended to the output when non-empty; must not be null, since Encode reads its Length.
    /// </summary>
    private byte[] prefix;
    /// <summary>
    /// Decides whether a license may use the compact record (only when it is a cjfovxit) and is
    /// written as the tag-13 record at the end of each full license; null means no signer record.
    /// </summary>
    private cjfovxkm signer;

    public byte[] DataToSign
    {
        get
        {
            return this.dataToSign;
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

    public cjfovxkm Signer
    {
        get
        {
            return this.signer;
        }
        set
        {
            this.signer = value;
        }
    }

    /// <summary>
    /// Starts the byte arrays empty so DataToSign, EncodedData and Prefix never return null before
    /// the first Encode; Signature and Signer stay null.
    /// </summary>
    public LicenseEncoder()
    {
        this.dataToSign = new byte[0];
        this.encodedData = new byte[0];
        this.prefix = new byte[0];
    }

    /// <summary>
    /// Writes the licenses in list order and stops after the first one that fits the compact
    /// format, so later entries are not encoded; e.g. with three licenses where the second is
    /// compact, the first is written in full, the second compact, and the third not at all. An
    /// empty list returns at once and leaves DataToSign and EncodedData as they were; a null list
    /// throws.
    /// </summary>
    internal void Encode(IList<cjfovxjt> licenses)
    {
        if (licenses.Count == 0)
        {
            return;
        }
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (cjfovxrl writer = new cjfovxrl(memoryStream))
            {
                // Holds whether the last written license was compact, which decides whether the
                // terminator below is written.
                bool flag = false;
                foreach (cjfovxjt license in licenses)
                {
                    flag = this.WriteLicense(writer, license);
                    if (flag)
                    {
                        break;
                    }
                }
                // A tag of 0 ends the stream only when it closes on a full license; a compact
                // record is never followed by it.
                if (!flag)
                {
                    writer.cqsvckfk(0L, 4);
                }
                // The signed bytes are captured after cqsvckfi and before the signature is
                // appended, so DataToSign excludes the signature itself.
                writer.cqsvckfi();
                this.dataToSign = memoryStream.ToArray();
                // The signature is whatever Signature held before this call, not one computed from
                // the bytes just captured; with no Signature an empty array is written.
                byte[] array = this.GetSignature();
                writer.cqsvckfs(array);
            }
            // Read after the writer is disposed, so it includes the appended signature.
            byte[] array2 = memoryStream.ToArray();
            if (this.Prefix.Length != 0)
            {
                // Lays out the prefix followed by the stream; e.g. a 2-byte prefix and a 50-byte
                // stream give a 52-byte buffer with the stream starting at offset 2.
                byte[] array3 = new byte[this.Prefix.Length + array2.Length];
                Array.Copy(this.Prefix, array3, this.Prefix.Length);
                Array.Copy(array2, 0, array3, this.Prefix.Length, (int)array2.Length);
                // cjfovxov.agtmnqxi receives the combined buffer, the prefix and both lengths
                // before the buffer becomes the output.
                cjfovxov.agtmnqxi(array3, this.Prefix, this.Prefix.Length, (int)array2.Length);
                array2 = array3;
            }
            this.encodedData = array2;
        }
    }

    /// <summary>
    /// Returns true only when the license has none of the fields the compact record cannot hold:
    /// whdxgcbz, whdxgccb and whdxgccc must be null, the four lists null or empty, whdxgcbw absent
    /// or parseable as int, whdxgcca within the years 2000 to 2127, and at most one constraint.
    /// Signer must also be a cjfovxit, so a null Signer always forces the full format.
    /// </summary>
    private bool CanUseCompactFormat(cjfovxjt license)
    {
        if (license.whdxgcbz != null)
        {
            return false;
        }
        if (license.whdxgccb != null)
        {
            return false;
        }
        if (license.whdxgccc != null)
        {
            return false;
        }
        if (license.whdxgcce != null && license.whdxgcce.Count > 0)
        {
            return false;
        }
        if (license.whdxgccf != null && license.whdxgccf.Count > 0)
        {
            return false;
        }
        if (license.whdxgcch != null && license.whdxgcch.Count > 0)
        {
            return false;
        }
        if (license.whdxgccg != null && license.whdxgccg.Count > 0)
        {
            return false;
        }
        // A single constraint is allowed only when it is a cjfovxmk whose bttrvkna, bttrvkmz,
        // uaxyiimn and bttrvknb are all null; any other type, or any of those set, reaches the
        // return false below.
        if (license.whdxgcci != null)
        {
            if (license.whdxgcci.Count > 1)
            {
                return false;
            }
            if (license.whdxgcci.Count == 1)
            {
                using (IEnumerator<cjfovxmd> enumerator = license.whdxgcci.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        cjfovxmk constraint = enumerator.Current as cjfovxmk;
                        if (constraint == null)
                        {
                            return false;
                        }
                        if (!constraint.bttrvkna.HasValue)
                        {
                            if (!constraint.bttrvkmz.HasValue)
                            {
                                if (constraint.uaxyiimn == null)
                                {
                                    if (constraint.bttrvknb == null)
                                    {
                                        // With a one-element list, continue ends the loop, so
                                        // passing here leads on to the remaining checks.
                                        continue;
                                    }
                                }
                            }
                        }
                        return false;
                    }
                }
            }
        }
        if (license.whdxgcbw != null)
        {
            int num;
            // Compact records store this value as a number, so text such as "12" passes while
            // "A12" forces the full format.
            if (!int.TryParse(license.whdxgcbw, out num))
            {
                return false;
            }
        }
        if (license.whdxgcca != null)
        {
            // Both limits are inclusive: years 2000 and 2127 pass, 1999 and 2128 do not.
            DateTime value = license.whdxgcca.Value;
            if (value.Year > 2127)
            {
                return false;
            }
            DateTime value2 = license.whdxgcca.Value;
            if (value2.Year < 2000)
            {
                return false;
            }
        }
        return this.Signer is cjfovxit;
    }

    /// <summary>
    /// Substitutes an empty array for a null Signature so the writer always receives a byte array.
    /// </summary>
    private byte[] GetSignature()
    {
        byte[] result;
        if (this.Signature == null)
        {
            result = new byte[0];
        }
        else
        {
            result = this.Signature;
        }
        return result;
    }

    /// <summary>
    /// Returns whether the compact record was used, which Encode relies on to stop its loop and to
    /// skip the terminator.
    /// </summary>
    private bool WriteLicense(cjfovxrl writer, cjfovxjt license)
    {
        bool flag = this.CanUseCompactFormat(license);
        if (flag)
        {
            this.WriteCompactLicense(writer, license);
        }
        else
        {
            this.WriteFullLicense(writer, license);
        }
        return flag;
    }

    /// <summary>
    /// Writes tag 9, then a four-flag mask: bit 1 for the parsed whdxgcbw, bit 2 for whdxgcca, bit
    /// 4 for a constraint's bttrvkmy and bit 8 for a non-empty whdxgcbx, each followed by its value
    /// in that order; e.g. only whdxgcca and whdxgcbx give mask 10. No signer record follows,
    /// unlike the full format.
    /// </summary>
    private void WriteCompactLicense(cjfovxrl writer, cjfovxjt license)
    {
        writer.cqsvckfk(9L, 4);
        int num = 0;
        // Parsing again recovers the number checked by CanUseCompactFormat; the uint cast below
        // keeps a negative value's two's-complement bits, so -1 is written as 4294967295.
        bool flag = license.whdxgcbw != null && int.TryParse(license.whdxgcbw, out num);
        int num2 = 0;
        bool flag2 = false;
        ICollection<cjfovxmd> list = license.whdxgcci;
        if (list != null && list.Count != 0)
        {
            using (IEnumerator<cjfovxmd> enumerator = license.whdxgcci.GetEnumerator())
            {
                // Looks only at the first cjfovxmk and stops there whether or not it has bttrvkmy;
                // no other constraint field is written.
                while (enumerator.MoveNext())
                {
                    cjfovxmk constraint = enumerator.Current as cjfovxmk;
                    if (constraint != null)
                    {
                        int? bttrvkmy = constraint.bttrvkmy;
                        if (bttrvkmy == null)
                        {
                            break;
                        }
                        flag2 = true;
                        num2 = constraint.bttrvkmy.Value;
                        break;
                    }
                }
            }
        }
        bool[] array = new bool[4]
        {
            flag,
            license.whdxgcca != null,
            flag2,
            !string.IsNullOrEmpty(license.whdxgcbx)
        };
        int num3 = ToFlags(array);
        writer.cqsvckfk(num3, 4);
        if ((num3 & 1) != 0)
        {
            writer.cqsvckfr((uint)num);
        }
        if ((num3 & 2) != 0)
        {
            // The date goes through cqsvckft here, while the full header writes the same field
            // with cqsvckfu.
            writer.cqsvckft(license.whdxgcca.Value);
        }
        if ((num3 & 4) != 0)
        {
            writer.cqsvckfr((uint)num2);
        }
        if ((num3 & 8) != 0)
        {
            writer.cqsvckfq(license.whdxgcbx);
        }
    }

    /// <summary>
    /// Writes one license's records in a fixed order: header, owner, contact, parsed values,
    /// values, properties, features, constraints and signer. Sections with nothing to write add no
    /// bytes, except features and properties, which emit one record per item even when its mask is
    /// 0.
    /// </summary>
    private void WriteFullLicense(cjfovxrl writer, cjfovxjt license)
    {
        // The extended header is used when whdxgccb or whdxgcby is set, since only it has flag
        // bits for those two fields.
        if (this.HasExtendedFields(license))
        {
            WriteExtendedHeader(writer, license);
        }
        else
        {
            WriteHeader(writer, license);
        }
        WriteOwner(writer, license);
        WriteContact(writer, license);
        WriteParsedValues(writer, license);
        WriteValues(writer, license);
        WriteProperties(writer, license);
        WriteFeatures(writer, license);
        this.WriteConstraints(writer, license);
        this.WriteSigner(writer, license);
    }

    private bool HasExtendedFields(cjfovxjt license)
    {
        if (license.whdxgccb != null)
        {
            return true;
        }
        if (license.whdxgcby != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes tag 13 and the signer's yeambpht; if the signer is a cjfovxju, its own output from
    /// rlicqway follows as a byte block. A null Signer writes nothing.
    /// </summary>
    private void WriteSigner(cjfovxrl writer, cjfovxjt license)
    {
        cjfovxkm currentSigner = this.Signer;
        if (currentSigner == null)
        {
            return;
        }
        writer.cqsvckfk(13L, 4);
        cjfovxju serializable = currentSigner as cjfovxju;
        writer.cqsvckfq(currentSigner.yeambpht);
        if (serializable != null)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    // The BinaryWriter is disposed before ToArray so everything it buffered has
                    // reached the memory stream.
                    serializable.rlicqway(binaryWriter);
                }
                // cqsvckfi is called right before the raw block, as Encode does before the
                // signature.
                writer.cqsvckfi();
                writer.cqsvckfs(memoryStream.ToArray());
            }
        }
    }

    /// <summary>
    /// Writes one record per constraint in enumeration order; a null list writes nothing.
    /// </summary>
    private void WriteConstraints(cjfovxrl writer, cjfovxjt license)
    {
        if (license.whdxgcci != null)
        {
            using (IEnumerator<cjfovxmd> enumerator = license.whdxgcci.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    cjfovxmd constraint = enumerator.Current;
                    this.WriteConstraint(writer, constraint);
                }
            }
        }
    }

    /// <summary>
    /// Each record starts with tag 8 and a subtype of width 3: 1 for cjfovxmg, 2 for cjfovxmi, 3
    /// for cjfovxmj, 4 for cjfovxmk, 5 or 6 for cjfovxml and 7 for any other constraint. The type
    /// tests run in the order cjfovxmk, cjfovxmj, cjfovxmi, cjfovxml, cjfovxmg, so an object
    /// matching several is written as the first. Apart from subtype 7, a constraint whose mask is 0
    /// writes nothing at all.
    /// </summary>
    private void WriteConstraint(cjfovxrl writer, cjfovxmd constraint)
    {
        bool flag = constraint is cjfovxmk;
        if (flag)
        {
            cjfovxmk countConstraint = (cjfovxmk)constraint;
            // Six flags: common fields, then bttrvkmy, bttrvkna, bttrvkmz, bttrvknb and bttrvknc,
            // giving mask bits 1 through 32.
            int num = ToFlags(new bool[6]
            {
                this.HasCommonFields(countConstraint),
                countConstraint.bttrvkmy != null,
                countConstraint.bttrvkna != null,
                countConstraint.bttrvkmz != null,
                countConstraint.bttrvknb != null,
                !string.IsNullOrEmpty(countConstraint.bttrvknc)
            });
            if (num != 0)
            {
                writer.cqsvckfk(8L, 4);
                writer.cqsvckfk(4L, 3);
                writer.cqsvckfk((long)num, 6);
                if ((num & 1) != 0)
                {
                    this.WriteCommonFields(writer, countConstraint);
                }
                if ((num & 2) != 0)
                {
                    // Cast to uint as in the compact record, so a negative value keeps its bit
                    // pattern.
                    writer.cqsvckfr((uint)countConstraint.bttrvkmy.Value);
                }
                if ((num & 4) != 0)
                {
                    writer.cqsvckfr((uint)countConstraint.bttrvkna.Value);
                }
                if ((num & 8) != 0)
                {
                    writer.cqsvckfr((uint)countConstraint.bttrvkmz.Value);
                }
                if ((num & 16) != 0)
                {
                    // Stored as its Ticks through cqsvckfp, a different writer method from the
                    // other numbers.
                    writer.cqsvckfp(countConstraint.bttrvknb.Value.Ticks);
                }
                if ((num & 32) != 0)
                {
                    writer.cqsvckfq(countConstraint.bttrvknc);
                }
            }
        }
        else
        {
            bool flag2 = constraint is cjfovxmj;
            if (flag2)
            {
                cjfovxmj dataConstraint = (cjfovxmj)constraint;
                // The third flag is set when cjfovxov.agtmnqxk returns false for yfcxslgw.
                int num2 = ToFlags(new bool[3]
                {
                    this.HasCommonFields(dataConstraint),
                    !string.IsNullOrEmpty(dataConstraint.yfcxslgv),
                    !cjfovxov.agtmnqxk(dataConstraint.yfcxslgw)
                });
                if (num2 != 0)
                {
                    writer.cqsvckfk(8L, 4);
                    writer.cqsvckfk(3L, 3);
                    writer.cqsvckfk((long)num2, 3);
                    if ((num2 & 1) != 0)
                    {
                        this.WriteCommonFields(writer, dataConstraint);
                    }
                    if ((num2 & 2) != 0)
                    {
                        writer.cqsvckfq(dataConstraint.yfcxslgv);
                    }
                    if ((num2 & 4) != 0)
                    {
                        writer.cqsvckfs(dataConstraint.yfcxslgw);
                    }
                }
            }
            else
            {
                bool flag3 = constraint is cjfovxmi;
                if (flag3)
                {
                    cjfovxmi textConstraint = (cjfovxmi)constraint;
                    int num3 = ToFlags(new bool[3]
                    {
                        this.HasCommonFields(textConstraint),
                        !string.IsNullOrEmpty(textConstraint.pejvktmj),
                        !string.IsNullOrEmpty(textConstraint.pejvktmk)
                    });
                    if (num3 != 0)
                    {
                        writer.cqsvckfk(8L, 4);
                        writer.cqsvckfk(2L, 3);
                        writer.cqsvckfk((long)num3, 3);
                        if ((num3 & 1) != 0)
                        {
                            this.WriteCommonFields(writer, textConstraint);
                        }
                        if ((num3 & 2) != 0)
                        {
                            writer.cqsvckfq(textConstraint.pejvktmj);
                        }
                        if ((num3 & 4) != 0)
                        {
                            writer.cqsvckfq(textConstraint.pejvktmk);
                        }
                    }
                }
                else
                {
                    cjfovxml flagConstraint = constraint as cjfovxml;
                    if (flagConstraint != null)
                    {
                        bool hasValueText = !string.IsNullOrEmpty(flagConstraint.bukjdofv);
                        string modeText = flagConstraint.bukjdofu;
                        // Bit 8 can be set only when hasValueText is true; without it the mask is
                        // at most 7, so subtype 5 writes the mask with width 3 and subtype 6 with
                        // width 4. E.g. common fields plus bukjdofw give mask 5 under subtype 5.
                        int num4 = ToFlags(new bool[4]
                        {
                            this.HasCommonFields(flagConstraint),
                            !string.IsNullOrEmpty(modeText),
                            flagConstraint.bukjdofw != null,
                            hasValueText
                        });
                        if (num4 != 0)
                        {
                            writer.cqsvckfk(8L, 4);
                            writer.cqsvckfk(hasValueText ? 6L : 5L, 3);
                            writer.cqsvckfk((long)num4, hasValueText ? 4 : 3);
                            if ((num4 & 1) != 0)
                            {
                                this.WriteCommonFields(writer, flagConstraint);
                            }
                            if ((num4 & 2) != 0)
                            {
                                writer.cqsvckfj(string.Equals("", modeText, StringComparison.OrdinalIgnoreCase));
                            }
                            if ((num4 & 4) != 0)
                            {
                                writer.cqsvckfj(flagConstraint.bukjdofw.Value);
                            }
                            if ((num4 & 8) != 0)
                            {
                                writer.cqsvckfq(flagConstraint.bukjdofv);
                            }
                        }
                    }
                    else
                    {
                        cjfovxmg pairConstraint = constraint as cjfovxmg;
                        if (pairConstraint != null)
                        {
                            int num5 = ToFlags(new bool[3]
                            {
                                this.HasCommonFields(pairConstraint),
                                !string.IsNullOrEmpty(pairConstraint.psndyjdf),
                                !string.IsNullOrEmpty(pairConstraint.psndyjdg)
                            });
                            if (num5 != 0)
                            {
                                writer.cqsvckfk(8L, 4);
                                writer.cqsvckfk(1L, 3);
                                writer.cqsvckfk((long)num5, 3);
                                if ((num5 & 1) != 0)
                                {
                                    this.WriteCommonFields(writer, pairConstraint);
                                }
                                if ((num5 & 2) != 0)
                                {
                                    writer.cqsvckfq(pairConstraint.psndyjdf);
                                }
                                if ((num5 & 4) != 0)
                                {
                                    writer.cqsvckfq(pairConstraint.psndyjdg);
                                }
                            }
                        }
                        else
                        {
                            // These records have no mask: yfcxslgx is always written, followed,
                            // for a cjfovxju, by the length of its rlicqway output and, only when
                            // that length is non-zero, by the bytes themselves. A constraint that
                            // is not a cjfovxju ends after yfcxslgx.
                            writer.cqsvckfk(8L, 4);
                            writer.cqsvckfk(7L, 3);
                            writer.cqsvckfq(constraint.yfcxslgx);
                            cjfovxju serializable = constraint as cjfovxju;
                            if (serializable != null)
                            {
                                using (MemoryStream memoryStream = new MemoryStream())
                                {
                                    using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                                    {
                                        serializable.rlicqway(binaryWriter);
                                    }
                                    byte[] array = memoryStream.ToArray();
                                    writer.cqsvckfo(array.Length);
                                    if (array.Length != 0)
                                    {
                                        writer.cqsvckfi();
                                        writer.cqsvckfm(array);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One tag-7 record per feature, written even when all five flags are clear; yfcxslgx always
    /// follows the mask, then uaxyiimk, uaxyiimn, uaxyiimm, uaxyiimp and uaxyiimo for bits 1 to 16.
    /// The two arrays count as present only when non-empty.
    /// </summary>
    private static void WriteFeatures(cjfovxrl writer, cjfovxjt license)
    {
        if (license.whdxgccg != null)
        {
            using (IEnumerator<cjfovxjl> enumerator = license.whdxgccg.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    cjfovxjl feature = enumerator.Current;
                    int num = ToFlags(new bool[5]
                    {
                        !string.IsNullOrEmpty(feature.uaxyiimk),
                        feature.uaxyiimn != null,
                        !string.IsNullOrEmpty(feature.uaxyiimm),
                        feature.uaxyiimp != null && feature.uaxyiimp.Length != 0,
                        feature.uaxyiimo != null && feature.uaxyiimo.Length != 0
                    });
                    writer.cqsvckfk(7L, 4);
                    writer.cqsvckfk((long)num, 5);
                    writer.cqsvckfq(feature.yfcxslgx);
                    if ((num & 1) != 0)
                    {
                        writer.cqsvckfq(feature.uaxyiimk);
                    }
                    if ((num & 2) != 0)
                    {
                        writer.cqsvckfu(feature.uaxyiimn.Value);
                    }
                    if ((num & 4) != 0)
                    {
                        writer.cqsvckfq(feature.uaxyiimm);
                    }
                    if ((num & 8) != 0)
                    {
                        writer.cqsvckfs(feature.uaxyiimp);
                    }
                    if ((num & 16) != 0)
                    {
                        writer.cqsvckfs(feature.uaxyiimo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tag 6 with two flags for uaxyiimk and yfcxslgx; nrsriiml is always written as its UTF-8
    /// bytes, and Encoding.UTF8.GetBytes throws ArgumentNullException when it is null.
    /// </summary>
    private static void WriteProperties(cjfovxrl writer, cjfovxjt license)
    {
        if (license.whdxgcch != null)
        {
            using (IEnumerator<cjfovxjm> enumerator = license.whdxgcch.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    cjfovxjm property = enumerator.Current;
                    int num = ToFlags(new bool[2]
                    {
                        !string.IsNullOrEmpty(property.uaxyiimk),
                        !string.IsNullOrEmpty(property.yfcxslgx)
                    });
                    writer.cqsvckfk(6L, 4);
                    writer.cqsvckfk((long)num, 2);
                    if ((num & 1) != 0)
                    {
                        writer.cqsvckfq(property.uaxyiimk);
                    }
                    if ((num & 2) != 0)
                    {
                        writer.cqsvckfq(property.yfcxslgx);
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(property.nrsriiml);
                    writer.cqsvckfs(bytes);
                }
            }
        }
    }

    /// <summary>
    /// Each string becomes its own tag-5 record; no count precedes them, so the tags alone separate
    /// the entries.
    /// </summary>
    private static void WriteValues(cjfovxrl writer, cjfovxjt license)
    {
        if (license.whdxgccf != null)
        {
            using (IEnumerator<string> enumerator = license.whdxgccf.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    string value = enumerator.Current;
                    writer.cqsvckfk(5L, 4);
                    writer.cqsvckfq(value);
                }
            }
        }
    }

    /// <summary>
    /// Each string is first parsed by cjfovxof.chvuuiln; qunxqsqq is always written, and the mask
    /// covers qunxqsqs, qunxqsqr and qunxqsqt in that bit order, which is also the write order.
    /// </summary>
    private static void WriteParsedValues(cjfovxrl writer, cjfovxjt license)
    {
        if (license.whdxgcce != null)
        {
            using (IEnumerator<string> enumerator = license.whdxgcce.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    cjfovxof entry = cjfovxof.chvuuiln(enumerator.Current);
                    int num = ToFlags(new bool[3]
                    {
                        !string.IsNullOrEmpty(entry.qunxqsqs),
                        !string.IsNullOrEmpty(entry.qunxqsqr),
                        !string.IsNullOrEmpty(entry.qunxqsqt)
                    });
                    writer.cqsvckfk(12L, 4);
                    writer.cqsvckfk((long)num, 3);
                    writer.cqsvckfq(entry.qunxqsqq);
                    if ((num & 1) != 0)
                    {
                        writer.cqsvckfq(entry.qunxqsqs);
                    }
                    if ((num & 2) != 0)
                    {
                        writer.cqsvckfq(entry.qunxqsqr);
                    }
                    if ((num & 4) != 0)
                    {
                        writer.cqsvckfq(entry.qunxqsqt);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tag 4 with six flags in wrorhgar to wrorhgaw order; a null contact, or one with all six
    /// empty, writes nothing.
    /// </summary>
    private static void WriteContact(cjfovxrl writer, cjfovxjt license)
    {
        if (license.whdxgccd != null)
        {
            cjfovxlh contact = license.whdxgccd;
            int num = ToFlags(new bool[6]
            {
                !string.IsNullOrEmpty(contact.wrorhgar),
                !string.IsNullOrEmpty(contact.wrorhgas),
                !string.IsNullOrEmpty(contact.wrorhgat),
                !string.IsNullOrEmpty(contact.wrorhgau),
                !string.IsNullOrEmpty(contact.wrorhgav),
                !string.IsNullOrEmpty(contact.wrorhgaw)
            });
            if (num != 0)
            {
                writer.cqsvckfk(4L, 4);
                writer.cqsvckfk((long)num, 6);
                if ((num & 1) != 0)
                {
                    writer.cqsvckfq(contact.wrorhgar);
                }
                if ((num & 2) != 0)
                {
                    writer.cqsvckfq(contact.wrorhgas);
                }
                if ((num & 4) != 0)
                {
                    writer.cqsvckfq(contact.wrorhgat);
                }
                if ((num & 8) != 0)
                {
                    writer.cqsvckfq(contact.wrorhgau);
                }
                if ((num & 16) != 0)
                {
                    writer.cqsvckfq(contact.wrorhgav);
                }
                if ((num & 32) != 0)
                {
                    writer.cqsvckfq(contact.wrorhgaw);
                }
            }
        }
    }

    /// <summary>
    /// Picks the tag-10 record when gxrlrpqp is non-empty or gxrlrpqs has bytes, otherwise tag 3; a
    /// null owner writes nothing.
    /// </summary>
    private static void WriteOwner(cjfovxrl writer, cjfovxjt license)
    {
        if (license.whdxgccc != null)
        {
            cjfovxkp owner = license.whdxgccc;
            if (HasExtendedOwnerFields(owner))
            {
                WriteExtendedOwnerFields(writer, owner);
            }
            else
            {
                WriteOwnerFields(writer, owner);
            }
        }
    }

    /// <summary>
    /// Tag 1 with four flags for whdxgcbw, whdxgcbz, whdxgcca and whdxgcbx; when all four are
    /// absent no header record is written.
    /// </summary>
    private static void WriteHeader(cjfovxrl writer, cjfovxjt license)
    {
        int num = ToFlags(new bool[4]
        {
            !string.IsNullOrEmpty(license.whdxgcbw),
            license.whdxgcbz != null,
            license.whdxgcca != null,
            !string.IsNullOrEmpty(license.whdxgcbx)
        });
        if (num != 0)
        {
            writer.cqsvckfk(1L, 4);
            writer.cqsvckfk((long)num, 4);
            if ((num & 1) != 0)
            {
                writer.cqsvckfq(license.whdxgcbw);
            }
            if ((num & 2) != 0)
            {
                writer.cqsvckfu(license.whdxgcbz.Value);
            }
            if ((num & 4) != 0)
            {
                writer.cqsvckfu(license.whdxgcca.Value);
            }
            if ((num & 8) != 0)
            {
                writer.cqsvckfq(license.whdxgcbx);
            }
        }
    }

    /// <summary>
    /// Keeps the basic header's first four bits and adds bit 16 for whdxgccb and bit 32 for
    /// whdxgcby; the mask is written with width 8 although six flags reach at most 63. whdxgcby
    /// goes through cqsvckfo, the method also used for lengths.
    /// </summary>
    private static void WriteExtendedHeader(cjfovxrl writer, cjfovxjt license)
    {
        int num = ToFlags(new bool[6]
        {
            !string.IsNullOrEmpty(license.whdxgcbw),
            license.whdxgcbz != null,
            license.whdxgcca != null,
            !string.IsNullOrEmpty(license.whdxgcbx),
            license.whdxgccb != null,
            license.whdxgcby != null
        });
        if (num != 0)
        {
            writer.cqsvckfk(14L, 4);
            writer.cqsvckfk((long)num, 8);
            if ((num & 1) != 0)
            {
                writer.cqsvckfq(license.whdxgcbw);
            }
            if ((num & 2) != 0)
            {
                writer.cqsvckfu(license.whdxgcbz.Value);
            }
            if ((num & 4) != 0)
            {
                writer.cqsvckfu(license.whdxgcca.Value);
            }
            if ((num & 8) != 0)
            {
                writer.cqsvckfq(license.whdxgcbx);
            }
            if ((num & 16) != 0)
            {
                writer.cqsvckfu(license.whdxgccb.Value);
            }
            if ((num & 32) != 0)
            {
                writer.cqsvckfo(license.whdxgcby.Value);
            }
        }
    }

    private static bool HasExtendedOwnerFields(cjfovxkp owner)
    {
        if (!string.IsNullOrEmpty(owner.gxrlrpqp))
        {
            return true;
        }
        if (owner.gxrlrpqs != null && owner.gxrlrpqs.Length != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Bits 1, 2, 4 and 8 stand for gxrlrpqn, gxrlrpqq, gxrlrpqr and gxrlrpqo, the same positions
    /// the tag-10 record uses for them.
    /// </summary>
    private static void WriteOwnerFields(cjfovxrl writer, cjfovxkp owner)
    {
        int num = ToFlags(new bool[4]
        {
            !string.IsNullOrEmpty(owner.gxrlrpqn),
            !string.IsNullOrEmpty(owner.gxrlrpqq),
            !string.IsNullOrEmpty(owner.gxrlrpqr),
            !string.IsNullOrEmpty(owner.gxrlrpqo)
        });
        if (num != 0)
        {
            writer.cqsvckfk(3L, 4);
            writer.cqsvckfk((long)num, 4);
            if ((num & 1) != 0)
            {
                writer.cqsvckfq(owner.gxrlrpqn);
            }
            if ((num & 2) != 0)
            {
                writer.cqsvckfq(owner.gxrlrpqq);
            }
            if ((num & 4) != 0)
            {
                writer.cqsvckfq(owner.gxrlrpqr);
            }
            if ((num & 8) != 0)
            {
                writer.cqsvckfq(owner.gxrlrpqo);
            }
        }
    }

    /// <summary>
    /// Adds bit 16 for gxrlrpqp and bit 32 for gxrlrpqs, which is written as a byte block.
    /// </summary>
    private static void WriteExtendedOwnerFields(cjfovxrl writer, cjfovxkp owner)
    {
        int num = ToFlags(new bool[6]
        {
            !string.IsNullOrEmpty(owner.gxrlrpqn),
            !string.IsNullOrEmpty(owner.gxrlrpqq),
            !string.IsNullOrEmpty(owner.gxrlrpqr),
            !string.IsNullOrEmpty(owner.gxrlrpqo),
            !string.IsNullOrEmpty(owner.gxrlrpqp),
            owner.gxrlrpqs != null && owner.gxrlrpqs.Length != 0
        });
        if (num != 0)
        {
            writer.cqsvckfk(10L, 4);
            writer.cqsvckfk((long)num, 6);
            if ((num & 1) != 0)
            {
                writer.cqsvckfq(owner.gxrlrpqn);
            }
            if ((num & 2) != 0)
            {
                writer.cqsvckfq(owner.gxrlrpqq);
            }
            if ((num & 4) != 0)
            {
                writer.cqsvckfq(owner.gxrlrpqr);
            }
            if ((num & 8) != 0)
            {
                writer.cqsvckfq(owner.gxrlrpqo);
            }
            if ((num & 16) != 0)
            {
                writer.cqsvckfq(owner.gxrlrpqp);
            }
            if ((num & 32) != 0)
            {
                writer.cqsvckfs(owner.gxrlrpqs);
            }
        }
    }

    /// <summary>
    /// Decides bit 1 of a constraint's mask and thus whether WriteCommonFields runs; true when
    /// uaxyiimk is non-empty or uaxyiimn is set.
    /// </summary>
    private bool HasCommonFields(cjfovxmd constraint)
    {
        if (!string.IsNullOrEmpty(constraint.uaxyiimk))
        {
            return true;
        }
        if (constraint.uaxyiimn != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes a three-flag mask whose middle bit is always clear, so it is 1, 4 or 5; e.g. uaxyiimn
    /// alone gives 4. Every caller checks HasCommonFields first, so 0 does not occur.
    /// </summary>
    private void WriteCommonFields(cjfovxrl writer, cjfovxmd constraint)
    {
        int num = ToFlags(new bool[3]
        {
            !string.IsNullOrEmpty(constraint.uaxyiimk),
            false,
            constraint.uaxyiimn != null
        });
        writer.cqsvckfk((long)num, 3);
        if ((num & 1) != 0)
        {
            writer.cqsvckfq(constraint.uaxyiimk);
        }
        if ((num & 4) != 0)
        {
            writer.cqsvckfu(constraint.uaxyiimn.Value);
        }
    }

    /// <summary>
    /// Makes values[i] bit i by shifting from the last element back to the first; e.g. {true,
    /// false, true, false} yields 5 and {false, true} yields 2. Beyond 32 flags the
    /// earliest-shifted bits are lost.
    /// </summary>
    private static int ToFlags(params bool[] values)
    {
        int result = 0;
        for (int i = values.Length - 1; i >= 0; i--)
        {
            result <<= 1;
            result |= values[i] ? 1 : 0;
        }
        return result;
    }
}
