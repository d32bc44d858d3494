/*
 * Turns a text license key into a list of license objects, along with the signed bytes and
 * signature that a caller can check afterwards. The text passes from xgblnoxd through PrepareText,
 * which cleans it and picks an encoding, to ReadLicenses, which decodes it, removes the mask and
 * walks a chain of typed blocks. Each block reader fills in the license currently being built. The
 * encoding, the signature provider, the signed bytes and the signature are instance state that the
 * properties expose once a parse has run. The mask size has to be set before parsing, because it
 * controls both unmasking and where the payload starts.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class iiykpptq : iiykppso
    {
        /// <summary>
        /// Optional. When it is set, it builds fields, features and signature providers, and it is
        /// called for every custom restriction. Without it, plain Field and Feature objects are
        /// created instead.
        /// </summary>
        private ILicenseFactory licenseFactory;
        /// <summary>
        /// A null value means the encoding is detected from the text. Once PrepareText has chosen
        /// an encoding, it is kept for later parses on the same instance.
        /// </summary>
        private IEncoding encoding;
        /// <summary>
        /// Set by ReadSignature when a signature block (type 13) is read. Later parses reuse it
        /// while the algorithm name matches.
        /// </summary>
        private ISignatureProvider signatureProvider;
        /// <summary>
        /// Replaced as a whole only after a parse succeeds, so a failed parse leaves the earlier
        /// list as it was.
        /// </summary>
        private List<ILicense> licenses;
        /// <summary>
        /// The decoded and unmasked bytes between the end of the mask and the start of the
        /// signature. These are the bytes the signature covers.
        /// </summary>
        private Byte[] signedData;
        /// <summary>
        /// The raw signature bytes read after the last block. It stays null until a parse reaches
        /// the end of the block chain.
        /// </summary>
        private Byte[] signature;
        /// <summary>
        /// The number of leading decoded bytes that act as the mask. Those bytes are skipped before
        /// block reading starts, and the signed region begins after them.
        /// </summary>
        private Int32 maskSize;

        public ISignatureProvider isgyrdol
        {
            get { return this.signatureProvider; }
        }

        public Byte[] isgyrdom
        {
            get { return this.signature; }
        }

        public Byte[] isgyrdon
        {
            get { return this.signedData; }
        }

        public Byte[] isgyrdoo
        {
            get { return this.signature; }
        }

        /// <summary>
        /// True only once a parse has stored a signature of at least one byte. A null or empty
        /// signature gives false.
        /// </summary>
        public Boolean isgyrdop
        {
            get { return this.signature != null && this.signature.Length > 0; }
        }

        /// <summary>
        /// Change this only between parses. ReadLicenses reads it for the length check, the mask
        /// length, the skip count and the signed-data offset.
        /// </summary>
        public Int32 isgyrdoq
        {
            get { return this.maskSize; }
            set { this.maskSize = value; }
        }

        public IList<ILicense> isgyrdor
        {
            get { return this.licenses; }
        }

        /// <summary>
        /// Exposes the same list through the interface as a read-only enumeration.
        /// </summary>
        IEnumerable<ILicense> iiykppso.lrhjacsu
        {
            get { return this.isgyrdor; }
        }

        /// <summary>
        /// Passing a null encoding turns on format detection in PrepareText.
        /// </summary>
        public iiykpptq(ILicenseFactory factory)
            : this(factory, null)
        {
        }

        public iiykpptq(ILicenseFactory factory, IEncoding encoding)
        {
            // Starts from the library's default mask size. A caller can override it through
            // isgyrdoq before parsing.
            this.isgyrdoq = StringLicense.DefaultMaskSize;
            this.licenseFactory = factory;
            this.encoding = encoding;
            this.licenses = new List<ILicense>();
        }

        public void xgblnoxd(String text)
        {
            if (text == null)
                throw new ArgumentNullException(iiykpqeg.cpuhcaaz(iiykpqeg.iknacztp, 63029));
            // Parsing goes into a separate list, so this.licenses is swapped only if every block
            // reads without error.
            List<ILicense> result = new List<ILicense>();
            try
            {
                this.Deserialize(result, text);
                this.licenses = result;
            }
            catch (Exception e)
            {
                // License exceptions pass through unchanged so that their status survives. Any
                // other failure, such as a decoding or stream error, goes to
                // iiykppsl.tojlncyo.knidqdvp, and what that returns is thrown instead.
                if (e is TorsavexLicenseException)
                    throw;
                throw iiykppsl.tojlncyo.knidqdvp(e);
            }
        }

        /// <summary>
        /// String表示からのライセンスのデシリアライズ
        /// </summary>
        private void Deserialize(List<ILicense> result, String text)
        {
            // Cleaning must come first, because it also sets this.encoding, which ReadLicenses
            // uses to decode.
            String prepared = this.PrepareText(text);
            this.ReadLicenses(result, prepared);
        }

        // String表記のトリムと、エンコード形式の決定
        private String PrepareText(String text)
        {
            // Drops every '-' separator and every control character, such as line breaks and tabs.
            // For example, "ABCD-EFGH\r\n" becomes "ABCDEFGH".
            StringBuilder builder = new StringBuilder();
            for (Int32 index = 0; index < text.Length; index++)
            {
                Char c = text[index];
                if (c != '-' && !Char.IsControl(c))
                    builder.Append(c);
            }

            String trimmed = builder.ToString();
            // 明示的なエンコード指定がされていない限りは動的に判定する
            if (this.encoding == null)
            {
                // Base32 is tried first, on the cleaned text. Ascii85 is checked next, on the text
                // as given. If neither fits, the key is rejected as a bad format before any
                // decoding.
                if (Base32Encoding.CanDecode(trimmed))
                    this.encoding = new Base32Encoding();
                else if (Ascii85Encoding.CanDecode(text))
                    this.encoding = new Ascii85Encoding();
                else
                    throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
            }
            // If the encoding counts '-' as a real character, the dashes belong to the data, so
            // the original text is returned and nothing is stripped.
            if (this.encoding.IsValidChar('-'))
                return text;
            return trimmed;
        }

        private void ReadLicenses(IList<ILicense> result, String text)
        {
            // The decoded bytes are the mask, followed by the block stream and then the signature.
            Byte[] data = this.encoding.Decode(text);

            // 最低限の長さに満たない場合は無効
            if (data.Length <= this.isgyrdoq)
                throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);

            // マスクビットを先に除去する
            if (this.isgyrdoq > 0)
            {
                // The first maskSize bytes are the mask itself. iiykppup.jpftyrnu applies them to
                // the bytes after them, in place, over data.Length - maskSize bytes, and leaves
                // the mask bytes unchanged.
                Byte[] mask = new Byte[this.isgyrdoq];
                Array.Copy(data, mask, this.isgyrdoq);
                iiykppup.jpftyrnu(data, mask, this.isgyrdoq, data.Length - this.isgyrdoq);
            }

            // バイトデータの読み込み
            using (iiykppvm reader = new iiykppvm(new MemoryStream(data)))
            {
                // Moves the reader past the mask bytes so that block parsing starts at the
                // payload.
                reader.qbegefmq(this.isgyrdoq);
                // Each block starts with a type value read with width 4. A value of 0 ends the
                // chain.
                Int32 blockType = (Int32)reader.qbegefmo(4);
                // A license exists before any block is read, so blocks that come before a type 1,
                // 9 or 14 block still have somewhere to write. Because pending starts as true,
                // this license is added after the first block.
                StringLicense license = new StringLicense(text);
                Boolean pending = true;
                // Types 1, 14 and 9 start a new license. Every other type adds data to the most
                // recent license. For example, blocks 1, 4, 3, 1, 0 give two licenses, and the
                // product and licensee both belong to the first one.
                while (blockType != 0)
                {
                    Boolean last = false;
                    switch (blockType)
                    {
                        case 1:
                            license = new StringLicense(text);
                            this.ReadLicenseV1(license, reader);
                            pending = true;
                            break;
                        case 2:
                            this.ReadAssembly(license, reader);
                            break;
                        case 3:
                            this.ReadLicensee(license, reader);
                            break;
                        case 4:
                            this.ReadProduct(license, reader);
                            break;
                        case 5:
                            this.ReadComponent(license, reader);
                            break;
                        case 6:
                            this.ReadField(license, reader);
                            break;
                        case 7:
                            this.ReadFeature(license, reader);
                            break;
                        case 8:
                            this.ReadRestriction(license, reader);
                            break;
                        // A trial license ends the chain at once. No type value is read after it,
                        // and the signature is read straight away.
                        case 9:
                            license = new StringLicense(text);
                            this.ReadTrialLicense(license, reader);
                            pending = true;
                            last = true;
                            break;
                        case 10:
                            this.ReadLicenseeV2(license, reader);
                            break;
                        case 11:
                            this.ReadRestrictionV2(license, reader);
                            break;
                        case 12:
                            this.ReadAssemblyV2(license, reader);
                            break;
                        // A signature block sets up the signature provider only. The signature
                        // bytes themselves come after the chain, in ReadSignatureBytes.
                        case 13:
                            this.ReadSignature(license, reader);
                            break;
                        case 14:
                            license = new StringLicense(text);
                            this.ReadLicenseV2(license, reader);
                            pending = true;
                            break;
                        // An unknown block type stops the whole parse, because the reader cannot
                        // know how long that block is.
                        default:
                            throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
                    }
                    // Each new license is added to the result exactly once, in the same iteration
                    // that creates it. Later blocks change the same object after it has been
                    // added.
                    if (pending)
                    {
                        result.Add(license);
                        pending = false;
                    }
                    if (last)
                        break;
                    // 次のブロックあり？
                    blockType = (Int32)reader.qbegefmo(4);
                }

                // The returned value is the stream position where the signature starts. Taking off
                // the mask size gives the length of the signed region. For example, with a mask
                // size of 4 and the signature at position 40, bytes 4 to 39 (36 bytes) become
                // signedData.
                Int32 length = this.ReadSignatureBytes(license, reader) - this.isgyrdoq;
                this.signedData = new Byte[length];
                Array.Copy(data, this.isgyrdoq, this.signedData, 0, length);
            }
        }

        private void ReadLicenseV1(StringLicense license, iiykppvm reader)
        {
            // A value read with width 4 that holds one presence flag per optional field. Fields
            // appear in the stream in bit order, and only when their bit is set.
            Int32 general = (Int32)reader.qbegefmo(4);
            if (Convert.ToBoolean(general & (1 << 0)))
                license.Id = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 1)))
                license.IssueDate = reader.qbegefmw();
            if (Convert.ToBoolean(general & (1 << 2)))
                license.ExpireDate = reader.qbegefmw();
            if (Convert.ToBoolean(general & (1 << 3)))
                license.Type = reader.qbegefmu();
        }

        private void ReadLicenseV2(StringLicense license, iiykppvm reader)
        {
            // The same layout as version 1, but with width 8, and bits 4 and 5 add the support
            // expiry date and the site count.
            Int32 general = (Int32)reader.qbegefmo(8);
            if (Convert.ToBoolean(general & (1 << 0)))
                license.Id = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 1)))
                license.IssueDate = reader.qbegefmw();
            if (Convert.ToBoolean(general & (1 << 2)))
                license.ExpireDate = reader.qbegefmw();
            if (Convert.ToBoolean(general & (1 << 3)))
                license.Type = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 4)))
                license.SupportExpireDate = reader.qbegefmw();
            if (Convert.ToBoolean(general & (1 << 5)))
                license.Sites = reader.qbegefmr();
        }

        private void ReadTrialLicense(StringLicense license, iiykppvm reader)
        {
            // Trial blocks read the Id through qbegefmx, turned into a string, and the expiry date
            // through qbegefmv. These readers differ from the ones used in the other license
            // blocks.
            Int32 general = (Int32)reader.qbegefmo(4);
            if (Convert.ToBoolean(general & (1 << 0)))
                license.Id = reader.qbegefmx().ToString();
            if (Convert.ToBoolean(general & (1 << 1)))
                license.ExpireDate = reader.qbegefmv();
            TrialRestriction trialRestriction = new TrialRestriction();
            // Bit 2 both reads an expiry-day count and attaches a TrialRestriction carrying it.
            // Without that bit, no restriction is added.
            Boolean flag = Convert.ToBoolean(general & (1 << 2));
            if (flag)
                trialRestriction.ExpireDays = (Int32)reader.qbegefmx();
            if (flag)
                license.Restrictions.Add(trialRestriction);
            if (Convert.ToBoolean(general & (1 << 3)))
                license.Type = reader.qbegefmu();
        }

        private void ReadAssembly(StringLicense license, iiykppvm reader)
        {
            // Four strings are always read in a fixed order: two go to the constructor, then
            // mvjtvevy, then mvjtvewa. An assembly whose text form is empty is read but not
            // stored.
            iiykppuh assembly = new iiykppuh(reader.qbegefmu(), reader.qbegefmu());
            assembly.mvjtvevy = reader.qbegefmu();
            assembly.mvjtvewa = reader.qbegefmu();

            String name = assembly.ToString();
            if (String.IsNullOrEmpty(name) == false)
                license.Assemblies.Add(name);
        }

        private void ReadAssemblyV2(StringLicense license, iiykppvm reader)
        {
            // Only the first string is required. The three flag bits each add one more string,
            // read in the order mvjtvevz, mvjtvevy, mvjtvewa.
            Int32 general = (Int32)reader.qbegefmo(3);
            iiykppuh assembly = new iiykppuh(reader.qbegefmu());
            if (Convert.ToBoolean(general & (1 << 0)))
                assembly.mvjtvevz = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 1)))
                assembly.mvjtvevy = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 2)))
                assembly.mvjtvewa = reader.qbegefmu();
            String name = assembly.ToString();
            if (String.IsNullOrEmpty(name) == false)
                license.Assemblies.Add(name);
        }

        private void ReadLicensee(StringLicense license, iiykppvm reader)
        {
            // Replaces any licensee an earlier block set on this license. Fields whose flag bit is
            // clear keep the defaults of a new Licensee.
            Int32 general = (Int32)reader.qbegefmo(4);
            Licensee licensee = new Licensee();
            if (Convert.ToBoolean(general & (1 << 0)))
                licensee.Id = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 1)))
                licensee.Name = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 2)))
                licensee.ContactInfo = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 3)))
                licensee.Company = reader.qbegefmu();
            license.Licensee = licensee;
        }

        private void ReadLicenseeV2(StringLicense license, iiykppvm reader)
        {
            // The version 2 layout adds a Url (bit 4) and a raw byte payload (bit 5) to the four
            // fields of version 1.
            Int32 general = (Int32)reader.qbegefmo(6);
            Licensee licensee = new Licensee();
            if (Convert.ToBoolean(general & (1 << 0)))
                licensee.Id = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 1)))
                licensee.Name = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 2)))
                licensee.ContactInfo = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 3)))
                licensee.Company = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 4)))
                licensee.Url = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 5)))
                licensee.Data = reader.qbegefmy();
            license.Licensee = licensee;
        }

        private void ReadProduct(StringLicense license, iiykppvm reader)
        {
            // As with the licensee, each product block replaces the license's Product as a whole.
            Int32 general = (Int32)reader.qbegefmo(6);
            Product product = new Product();
            if (Convert.ToBoolean(general & (1 << 0)))
                product.Id = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 1)))
                product.Name = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 2)))
                product.Version = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 3)))
                product.Copyright = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 4)))
                product.Url = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 5)))
                product.Description = reader.qbegefmu();
            license.Product = product;
        }

        private void ReadComponent(StringLicense license, iiykppvm reader)
        {
            // Components with an empty name are read but not stored.
            String component = reader.qbegefmu();
            if (String.IsNullOrEmpty(component) == false)
                license.Components.Add(component);
        }

        private void ReadField(StringLicense license, iiykppvm reader)
        {
            // An absent id stays null, while an absent name becomes an empty string. The value is
            // always present and is read as bytes, then decoded as UTF-8.
            Int32 general = (Int32)reader.qbegefmo(2);
            String id = null;
            if (Convert.ToBoolean(general & (1 << 0)))
                id = reader.qbegefmu();

            String name = String.Empty;
            if (Convert.ToBoolean(general & (1 << 1)))
                name = reader.qbegefmu();

            Byte[] bytes = reader.qbegefmy();
            String value = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            Field field;
            if (this.licenseFactory != null)
                field = this.licenseFactory.CreateField(name);
            else
                field = new Field(name);
            field.Value = value;
            field.Id = id;
            license.Fields.Add(field);
        }

        private void ReadFeature(StringLicense license, iiykppvm reader)
        {
            // The flags are read before the name, and the name is always present. The five flag
            // bits then add the Id, expiry date, description, key bytes and data bytes, in that
            // order.
            Int32 num = (Int32)reader.qbegefmo(5);
            String name = reader.qbegefmu();
            Feature feature = null;
            if (this.licenseFactory != null)
                feature = this.licenseFactory.CreateFeature(name);
            else
                feature = new Feature(name);
            if (Convert.ToBoolean(num & (1 << 0)))
                feature.Id = reader.qbegefmu();
            if (Convert.ToBoolean(num & (1 << 1)))
                feature.ExpireDate = reader.qbegefmw();
            if (Convert.ToBoolean(num & (1 << 2)))
                feature.Description = reader.qbegefmu();
            if (Convert.ToBoolean(num & (1 << 3)))
                feature.Key = reader.qbegefmy();
            if (Convert.ToBoolean(num & (1 << 4)))
                feature.Data = reader.qbegefmy();
            license.Features.Add(feature);
        }

        private void ReadRestriction(StringLicense license, iiykppvm reader)
        {
            // The restriction kind is read with width 3 and runs from 1 to 7. Any other value,
            // including 0, reads nothing more and adds no restriction, without raising an error.
            Int32 num = (Int32)reader.qbegefmo(3);
            Restriction restriction = null;
            switch (num)
            {
                case 1:
                    restriction = this.ReadBetaRestriction(reader);
                    break;
                case 2:
                    restriction = this.ReadDomainRestriction(reader);
                    break;
                case 3:
                    restriction = this.ReadHardwareRestriction(reader);
                    break;
                case 4:
                    restriction = this.ReadTrialRestriction(reader);
                    break;
                case 5:
                    restriction = this.ReadUsageRestriction(reader);
                    break;
                case 6:
                    restriction = this.ReadProcessUsageRestriction(reader);
                    break;
                case 7:
                    restriction = this.ReadCustomRestriction(reader);
                    break;
            }
            if (restriction != null)
                license.Restrictions.Add(restriction);
        }

        private void ReadRestrictionV2(StringLicense license, iiykppvm reader)
        {
            // Reads a restriction with the same kind values and readers as ReadRestriction, under
            // block type 11.
            Int32 num = (Int32)reader.qbegefmo(3);
            Restriction restriction = null;
            switch (num)
            {
                case 1:
                    restriction = this.ReadBetaRestriction(reader);
                    break;
                case 2:
                    restriction = this.ReadDomainRestriction(reader);
                    break;
                case 3:
                    restriction = this.ReadHardwareRestriction(reader);
                    break;
                case 4:
                    restriction = this.ReadTrialRestriction(reader);
                    break;
                case 5:
                    restriction = this.ReadUsageRestriction(reader);
                    break;
                case 6:
                    restriction = this.ReadProcessUsageRestriction(reader);
                    break;
                case 7:
                    restriction = this.ReadCustomRestriction(reader);
                    break;
            }
            if (restriction != null)
                license.Restrictions.Add(restriction);
        }

        private Restriction ReadBetaRestriction(iiykppvm reader)
        {
            BetaRestriction betaRestriction = new BetaRestriction();
            // In each restriction reader, bit 0 means the common base fields (Id and expiry) come
            // first, before the fields specific to that kind.
            Int32 general = (Int32)reader.qbegefmo(3);
            if (Convert.ToBoolean(general & (1 << 0)))
                this.ReadRestrictionBase(reader, betaRestriction);
            if (Convert.ToBoolean(general & (1 << 1)))
                betaRestriction.BuildType = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 2)))
                betaRestriction.RecentChanges = reader.qbegefmu();
            return betaRestriction;
        }

        private Restriction ReadDomainRestriction(iiykppvm reader)
        {
            DomainRestriction domainRestriction = new DomainRestriction();
            Int32 general = (Int32)reader.qbegefmo(3);
            if (Convert.ToBoolean(general & (1 << 0)))
                this.ReadRestrictionBase(reader, domainRestriction);
            if (Convert.ToBoolean(general & (1 << 1)))
                domainRestriction.Domain = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 2)))
                domainRestriction.Role = reader.qbegefmu();
            return domainRestriction;
        }

        private Restriction ReadHardwareRestriction(iiykppvm reader)
        {
            HardwareRestriction hardwareRestriction = new HardwareRestriction();
            Int32 general = (Int32)reader.qbegefmo(3);
            if (Convert.ToBoolean(general & (1 << 0)))
                this.ReadRestrictionBase(reader, hardwareRestriction);
            if (Convert.ToBoolean(general & (1 << 1)))
                hardwareRestriction.HardwareKey = reader.qbegefmu();
            if (Convert.ToBoolean(general & (1 << 2)))
                hardwareRestriction.Data = reader.qbegefmy();
            return hardwareRestriction;
        }

        private Restriction ReadTrialRestriction(iiykppvm reader)
        {
            TrialRestriction trialRestriction = new TrialRestriction();
            // Six flag bits. RunTime is stored as a tick count turned into a TimeSpan, and counts
            // such as ExpireDays are read through qbegefmx and cast to Int32.
            Int32 general = (Int32)reader.qbegefmo(6);
            if (Convert.ToBoolean(general & (1 << 0)))
                this.ReadRestrictionBase(reader, trialRestriction);
            if (Convert.ToBoolean(general & (1 << 1)))
                trialRestriction.ExpireDays = (Int32)reader.qbegefmx();
            if (Convert.ToBoolean(general & (1 << 2)))
                trialRestriction.RunCount = (Int32)reader.qbegefmx();
            if (Convert.ToBoolean(general & (1 << 3)))
                trialRestriction.RunInstances = (Int32)reader.qbegefmx();
            if (Convert.ToBoolean(general & (1 << 4)))
                trialRestriction.RunTime = new TimeSpan?(TimeSpan.FromTicks(reader.qbegefms()));
            if (Convert.ToBoolean(general & (1 << 5)))
                trialRestriction.Terms = reader.qbegefmu();
            return trialRestriction;
        }

        private Restriction ReadUsageRestriction(iiykppvm reader)
        {
            UsageRestriction usageRestriction = new UsageRestriction();
            Int32 general = (Int32)reader.qbegefmo(3);
            if (Convert.ToBoolean(general & (1 << 0)))
                this.ReadRestrictionBase(reader, usageRestriction);
            // The stored Usage string depends only on the boolean read here. One of two fixed
            // strings is chosen.
            if (Convert.ToBoolean(general & (1 << 1)))
                usageRestriction.Usage = reader.qbegefmn() ? iiykpqeg.cpuhcaaz(iiykpqeg.iknacztp, 61690) : iiykpqeg.cpuhcaaz(iiykpqeg.iknacztp, 59687);
            if (Convert.ToBoolean(general & (1 << 2)))
                usageRestriction.CanRunInVirtualEnvironment = reader.qbegefmn();
            return usageRestriction;
        }

        private Restriction ReadProcessUsageRestriction(iiykppvm reader)
        {
            UsageRestriction usageRestriction = new UsageRestriction();
            Int32 general = (Int32)reader.qbegefmo(4);
            if (Convert.ToBoolean(general & (1 << 0)))
                this.ReadRestrictionBase(reader, usageRestriction);
            // This uses the same layout as ReadUsageRestriction, with a fourth flag for
            // ProcessList. The boolean picks between a different pair of Usage strings.
            if (Convert.ToBoolean(general & (1 << 1)))
                usageRestriction.Usage = reader.qbegefmn() ? iiykpqeg.cpuhcaaz(iiykpqeg.iknacztp, 60364) : iiykpqeg.cpuhcaaz(iiykpqeg.iknacztp, 59935);
            if (Convert.ToBoolean(general & (1 << 2)))
                usageRestriction.CanRunInVirtualEnvironment = reader.qbegefmn();
            if (Convert.ToBoolean(general & (1 << 3)))
                usageRestriction.ProcessList = reader.qbegefmu();
            return usageRestriction;
        }

        private Restriction ReadCustomRestriction(iiykppvm reader)
        {
            // A custom restriction is identified only by the name the factory resolves. An empty
            // name is rejected as BadRestrictionFormat.
            String text = reader.qbegefmu();
            if (text.Length == 0)
                throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);
            Restriction restriction = this.licenseFactory.CreateRestriction(text);
            if (restriction == null)
                throw new TorsavexLicenseException(String.Format(iiykpqeg.cpuhcaaz(iiykpqeg.iknacztp, 63035), text));
            // Only restrictions that implement ILicenseSerializable have a length-prefixed
            // payload. A length of 0 or less skips the payload, and a restriction that is not
            // serializable has no length read at all.
            if (restriction is ILicenseSerializable)
            {
                ILicenseSerializable serializable = (ILicenseSerializable)restriction;
                Int32 num = reader.qbegefmr();
                if (num > 0)
                {
                    // Called before raw byte reads here and in the signature readers. The payload
                    // bytes are then given to the restriction through a separate BinaryReader.
                    reader.qbegefmm();
                    using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(reader.qbegefmq(num))))
                        serializable.Read(binaryReader);
                }
            }
            return restriction;
        }

        private void ReadRestrictionBase(iiykppvm reader, Restriction restriction)
        {
            // The common restriction header is read with width 3: an optional Id, an optional
            // boolean, and an optional expiry date.
            Int32 general = (Int32)reader.qbegefmo(3);
            if (Convert.ToBoolean(general & (1 << 0)))
                restriction.Id = reader.qbegefmu();
            // The boolean is read so that the reader moves past it, but it is not stored on the
            // restriction.
            if (Convert.ToBoolean(general & (1 << 1)))
                reader.qbegefmn();
            if (Convert.ToBoolean(general & (1 << 2)))
                restriction.ExpireDate = reader.qbegefmw();
        }

        private void ReadSignature(StringLicense license, iiykppvm reader)
        {
            String algorithmName = reader.qbegefmu();
            // The provider from an earlier parse is kept only if its AlgorithmName matches the
            // name in the key. Otherwise the factory is asked for a new one.
            ISignatureProvider provider = this.isgyrdol;
            if (provider != null)
            {
                if (provider.AlgorithmName != algorithmName)
                    provider = null;
            }
            if (provider == null)
                provider = this.CreateSignatureProvider(algorithmName);
            // If neither the current provider nor the factory can handle the algorithm, the parse
            // fails with NotSupportedException, which xgblnoxd then wraps.
            if (provider != null)
                ReadSignatureProviderData(provider, reader);
            else
                throw new NotSupportedException(String.Format(iiykpqeg.cpuhcaaz(iiykpqeg.iknacztp, 57976), algorithmName));
            this.signatureProvider = provider;
        }

        private static void ReadSignatureProviderData(ISignatureProvider provider, iiykppvm reader)
        {
            // Providers that do not implement ILicenseSerializable have no data block, so nothing
            // further is read for them.
            ILicenseSerializable serializable = provider as ILicenseSerializable;
            if (serializable != null)
            {
                reader.qbegefmm();
                Byte[] buffer = reader.qbegefmy();
                // An empty data block is read but not passed to the provider.
                if (buffer.Length != 0)
                    using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer)))
                        serializable.Read(binaryReader);
            }
        }

        private ISignatureProvider CreateSignatureProvider(String algorithmName)
        {
            // Returns null when no factory is set. ReadSignature treats that as an unsupported
            // algorithm.
            if (this.licenseFactory == null)
                return null;
            return this.licenseFactory.CreateSignatureProvider(algorithmName);
        }

        private Int32 ReadSignatureBytes(StringLicense license, iiykppvm reader)
        {
            reader.qbegefmm();
            // The position is taken after qbegefmm and before the signature bytes are read. It
            // marks where the signed data ends and is returned to ReadLicenses.
            Int32 result = (Int32)reader.dkdsnpch.Position;
            this.signature = reader.qbegefmy();
            return result;
        }

        private static Boolean IsBitSet(Int32 value, Int32 bit)
        {
            // Returns true when the given bit of value is set. For example, value 5 with bit 2
            // gives true, and with bit 1 gives false.
            return (value & 1 << bit) != 0;
        }
    }
}
