/*
 * Turns a license key string into a list of ILicense objects, plus the signed byte range and the
 * signature bytes that go with them. ymrylgki first strips dashes and control characters and, if
 * no encoding was given, picks Base32 or Ascii85. It then decodes the key to bytes, unmasks
 * everything after a leading block of sbtmyaqn bytes, and reads record type codes through yujlvfwt
 * until a zero code. Record types 1, 9 and 14 start a new StringLicense, and the other types
 * attach data to the license started most recently. After the records, the signature bytes are
 * read, and the bytes between the mask and the signature are kept as licenseData.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.IO;


namespace Torsavex.Licensing
{
	internal sealed class yujlvfuo : yujlvftb
	{
        /// <summary>
        /// Used to create fields, features, custom restrictions and signature providers. When it is
        /// null, fields and features fall back to plain Field and Feature objects, and
        /// CreateSignatureProvider returns null.
        /// </summary>
        private ILicenseFactory                 licenseFactory;
        /// <summary>
        /// Stays null until NormalizeLicenseString detects an encoding. Once set, by the
        /// constructor or by detection, it is reused for every later key this instance parses.
        /// </summary>
        private IEncoding                       licenseEncoding;
        private ISignatureProvider              signatureProvider;
        /// <summary>
        /// Replaced as a whole by ymrylgki only after a key has parsed without an exception.
        /// </summary>
        private List<ILicense>                  licenseList;
        /// <summary>
        /// Holds the decoded, unmasked bytes from the end of the mask up to the start of the
        /// signature block. These bytes are set by DecodeLicenses.
        /// </summary>
        private byte[]                          licenseData;
        private byte[]                          signatureData;
        /// <summary>
        /// Number of leading decoded bytes that serve as the mask. A value of zero turns unmasking
        /// off.
        /// </summary>
        private int                             maskSize;
        public ISignatureProvider               sbtmyaqi { get { return signatureProvider; } }
        public byte[]                           sbtmyaqj { get { return signatureData; } }
        public byte[]                           sbtmyaqk { get { return licenseData; } }
        public byte[]                           sbtmyaql { get { return signatureData; } }
        /// <summary>
        /// False before any key has been parsed, and also when the signature block that was read is
        /// empty.
        /// </summary>
        public bool                             sbtmyaqm { get { return signatureData != null && signatureData.Length > 0; } }
        /// <summary>
        /// The setter has to run before ymrylgki to change how the next key is split into mask and
        /// payload.
        /// </summary>
        public int                              sbtmyaqn { get { return maskSize; } set { maskSize = value; } }
        public IList<ILicense>                  sbtmyaqo { get { return licenseList; } }
        /// <summary>
        /// Hands out the same list instance as sbtmyaqo, typed as an enumerable.
        /// </summary>
        IEnumerable<ILicense>                   yujlvftb.ydxayccd { get { return sbtmyaqo; } }

        public yujlvfuo(ILicenseFactory factory) : this(factory, null)
		{
		}

        /// <summary>
        /// A null encoding leaves detection to the first parse, which chooses between Base32 and
        /// Ascii85.
        /// </summary>
        public yujlvfuo(ILicenseFactory factory, IEncoding encoding)
		{
            // The mask length starts at the StringLicense default and can be changed later through
            // sbtmyaqn.
            sbtmyaqn                    = StringLicense.DefaultMaskSize;
			licenseEncoding				= encoding;
			licenseFactory				= factory;
			licenseList					= new List<ILicense>();
		}

		/// <summary>
		/// Parses a key and replaces the license list. A null key throws ArgumentNullException
		/// before any state changes.
		/// </summary>
		public void ymrylgki(string licenseKey)
		{
			if (licenseKey == null)
			{
				throw new ArgumentNullException(yujlvgfv.wlwbpyjg("kqn_»kf^hyvc\x007fv2wqu&znfZled", 58478));
			}
			// Licenses are collected in a new list so that a failed parse leaves the previous
			// licenseList in place. Fields assigned during parsing, such as the encoding or the
			// signature provider, keep whatever they received before the failure.
			List<ILicense>										result = new List<ILicense>();

			try
			{
				ReadLicenses(result, licenseKey);
				licenseList											= result;
			}
			catch (Exception exception)
			{				
				// License exceptions are rethrown unchanged. Any other exception is passed to
				// yujlvfsv.ujiqjdve.egckjxfr, and whatever that call returns is thrown.
				if (exception is TorsavexLicenseException)
				{
					throw;
				}
				else
				{
					throw yujlvfsv.ujiqjdve.egckjxfr(exception);
				}			
			}
		}

        private void ReadLicenses(List<ILicense> licenses, string licenseKey)
        {
            // The key is normalized first because that step also fixes licenseEncoding, which
            // DecodeLicenses needs.
            String licenseString                    = NormalizeLicenseString(licenseKey);

            DecodeLicenses(licenses, licenseString);
        }

        /// <summary>
        /// Drops every '-' and every control character. For example, "AB-CD\r\nEF" becomes
        /// "ABCDEF". When no encoding is set, it also chooses one.
        /// </summary>
        private String NormalizeLicenseString(string licenseKey)
		{
            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < licenseKey.Length; i++)
            {
                char chra       = licenseKey[i];

                if (chra != '-')
                {
                    if (char.IsControl(chra) == false)
                    {
                        builder.Append(chra);
                    }
                }
            }

            String result       = builder.ToString();

            // Base32 is tried before Ascii85. If neither can decode the key, the format is
            // rejected with BadLicenseFormat.
            if (licenseEncoding == null)
            {
                if (Base32Encoding.CanDecode(result))
                {
                    licenseEncoding    = new Base32Encoding();
                }
                else
                {
                    if (Ascii85Encoding.CanDecode(licenseKey))
                    {
                        licenseEncoding = new Ascii85Encoding();
                    }
                    else
                    {
                        throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
                    }
                }
            }

            // This check runs whether the encoding was supplied or detected. When '-' belongs to
            // the alphabet, the dashes are data, so the key is returned as originally given.
            if (licenseEncoding.IsValidChar('-'))
            {
                /*
                 * The encoding alphabet contains '-', so the string
                 * is decoded unchanged.
                 */
                return licenseKey;
            }

			return result;
		}

        /// <summary>
        /// Decodes the string and unmasks the payload. It then reads the records into licenses and
        /// finally records the signature and the signed byte range.
        /// </summary>
        private void DecodeLicenses(IList<ILicense> licenses, string licenseString)
        {
            byte[] data                             = licenseEncoding.Decode(licenseString);

            // At least one byte must follow the mask. With a mask of 4, a 4-byte decode is
            // rejected and a 5-byte decode passes this check. With a mask of 0, only empty data is
            // rejected.
            if (data.Length <= sbtmyaqn)
            {
                throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);
            }

            if (sbtmyaqn > 0)
            {
                // The first sbtmyaqn bytes are copied out as the mask. For 20 decoded bytes and a
                // mask of 4, pvusfnip gets start 4 and count 16, so the mask bytes themselves are
                // left as they are.
                byte[] mask                         = new byte[sbtmyaqn];
                Array.Copy(data, mask, sbtmyaqn);
                yujlvfvi.pvusfnip(data, mask, sbtmyaqn, data.Length - sbtmyaqn);
            }
            
            using (yujlvfwt reader                  = new yujlvfwt(new MemoryStream(data)))     
            {
                // Reads past the mask bytes so that the first record type is taken from the
                // payload.
                reader.hymsljap(sbtmyaqn);

                int             recordType          = (int)reader.hymsljan(4);
                // A placeholder license receives any records that arrive before the first start
                // record. It is added to the list only when such a record comes first.
                StringLicense   license             = new StringLicense(licenseString);
                // True while the current license has not yet been added to the list. This ensures
                // each license is added exactly once, right after its starting record.
                bool            pending             = true;
                bool            last                = false;

                // A record type of 0 ends the list. If the first code is 0, no license is added,
                // but the signature is still read.
                while (recordType != 0)
                {
                    switch (recordType)
                    {
                        // Types 1, 9 and 14 each create a new license. All following attribute
                        // records attach to that license until the next start record.
                        case 0x01:
                            license         = new StringLicense(licenseString);
                            ReadLicenseHeader(license, reader);
                            pending         = true;
                            break;

                        case 0x02:
                            ReadAssembly(license, reader);
                            break;

                        case 0x03:
                            ReadLicensee(license, reader);
                            break;

                        case 0x04:
                            ReadProduct(license, reader);
                            break;

                        case 0x05:
                            ReadComponent(license, reader);
                            break;

                        case 0x06:
                            ReadField(license, reader);
                            break;

                        case 0x07:
                            ReadFeature(license, reader);
                            break;

                        case 0x08:
                            ReadRestriction(license, reader);
                            break;

                        // A trial record ends the record list. After it, the loop stops without
                        // reading another type code and goes straight to the signature.
                        case 0x09:
                            license         = new StringLicense(licenseString);
                            ReadTrialLicense(license, reader);
                            pending         = true;
                            last            = true;
                            break;

                        case 0x0a:
                            ReadLicenseeV2(license, reader);
                            break;

                        case 0x0b:
                            ReadRestrictionV2(license, reader);
                            break;

                        case 0x0c:
                            ReadAssemblyV2(license, reader);
                            break;

                        case 0x0d:
                            ReadSignatureProvider(license, reader);
                            break;

                        case 0x0e:
                            license         = new StringLicense(licenseString);
                            ReadLicenseHeaderV2(license, reader);
                            pending         = true;
                            break;

                        // Any code with no case here makes the whole key fail with
                        // BadLicenseFormat.
                        default:
                            throw new TorsavexLicenseException(LicenseStatus.BadLicenseFormat);                           
                    }

                    if (pending)
                    {
                        licenses.Add(license);
                        
                        pending = false;
                    }

                    if (last)
                    {
                        break;
                    }

                    recordType = (int)reader.hymsljan(4);
                }

                {
                    // ReadSignature returns the stream position where the signature block begins.
                    // That position is counted from the start of data, including the mask.
                    int     offset      = ReadSignature(license, reader);

                    // Removing the mask length gives the payload length. For example, a signature
                    // starting at position 60 with a 4-byte mask gives licenseData as the 56 bytes
                    // from index 4 to index 59.
                    offset -= sbtmyaqn;

                    licenseData         = new byte[offset];
                    Array.Copy(data, sbtmyaqn, licenseData, 0, offset);
                }               
            }
        }

        /// <summary>
        /// Reads a 4-flag header. Each set bit, from bit 0 to bit 3, is followed in the stream by
        /// the id, issue date, expiry date and type, in that order. Clear bits consume nothing.
        /// </summary>
        private void ReadLicenseHeader(StringLicense license, yujlvfwt reader)
        {
            int mask                                = (int)reader.hymsljan(4);

			if (IsBitSet(mask, 0))
            {
                license.Id                          = reader.hymsljat();
			}

			if (IsBitSet(mask, 1))
            {
                license.IssueDate                   = reader.hymsljav();
            }

            if (IsBitSet(mask, 2))
            {
                license.ExpireDate                  = reader.hymsljav();
            }

			if (IsBitSet(mask, 3))
            {
                license.Type                        = reader.hymsljat();
            }
        }

        /// <summary>
        /// Reads the same fields as ReadLicenseHeader, taken from a wider flag value, and adds the
        /// support expiry date (bit 4) and the site count (bit 5).
        /// </summary>
        private void ReadLicenseHeaderV2(StringLicense license, yujlvfwt reader)
        {
            int mask                                = (int)reader.hymsljan(8);

			if (IsBitSet(mask, 0))
            {
                license.Id                          = reader.hymsljat();
			}

			if (IsBitSet(mask, 1))
            {
                license.IssueDate                   = reader.hymsljav();
            }

            if (IsBitSet(mask, 2))
            {
                license.ExpireDate                  = reader.hymsljav();
            }

			if (IsBitSet(mask, 3))
            {
                license.Type                        = reader.hymsljat();
            }

			if (IsBitSet(mask, 4))
            {
                license.SupportExpireDate           = reader.hymsljav();
            }

			if (IsBitSet(mask, 5))
            {
                license.Sites                       = reader.hymsljaq();
            }
        }

        /// <summary>
        /// Trial header. The id is a number turned into a string, and the expiry date is read with
        /// hymsljau, whereas the other headers read dates with hymsljav.
        /// </summary>
        private void ReadTrialLicense(StringLicense license, yujlvfwt reader)
        {
            int mask                                = (int)reader.hymsljan(4);

			if (IsBitSet(mask, 0))
            {
                license.Id                          = reader.hymsljax().ToString();
			}

			if (IsBitSet(mask, 1))
            {
                license.ExpireDate                  = reader.hymsljau();
            }

			{
                TrialRestriction trial              = new TrialRestriction();
                // A TrialRestriction is added only when bit 2 is set. Otherwise no expire-days
                // value is read, and no restriction is added.
                bool             hasExpireDays      = IsBitSet(mask, 2);

				if (hasExpireDays)
                {
                    trial.ExpireDays                = (int)reader.hymsljax();
                }

                if (hasExpireDays)
                {
                    license.Restrictions.Add(trial);
                }
            }

			if (IsBitSet(mask, 3))
            {
                license.Type                        = reader.hymsljat();
            }
        }

        /// <summary>
        /// All four strings are always present, in fixed order. The name and version go to the
        /// yujlvfuq constructor, and the next two strings go to its properties.
        /// </summary>
        private void ReadAssembly(StringLicense license, yujlvfwt reader)
        {
            string          name                    = reader.hymsljat();
            string          version                 = reader.hymsljat();
            yujlvfuq        assembly                = new yujlvfuq(name, version);    
                
            assembly.yhopfrrm                       = reader.hymsljat();
            assembly.yhopfrro                       = reader.hymsljat();
            
            {
                // Only assemblies whose ToString result is non-empty are added to the license.
                string      text                    = assembly.ToString();
                
                if (string.IsNullOrEmpty(text) == false)
                {
                    license.Assemblies.Add(text);
                }
            }
        }

        /// <summary>
        /// Only the name is mandatory here. Flags 0 to 2 control three optional strings, read in
        /// the order yhopfrrn, yhopfrrm, yhopfrro.
        /// </summary>
        private void ReadAssemblyV2(StringLicense license, yujlvfwt reader)
        {
            int             mask                    = (int)reader.hymsljan(3);
            yujlvfuq        assembly                = new yujlvfuq(reader.hymsljat());
                       
			if (IsBitSet(mask, 0))
            {
                assembly.yhopfrrn                   = reader.hymsljat();
            }

            if (IsBitSet(mask, 1))
            {
                assembly.yhopfrrm                   = reader.hymsljat();
            }
            
            if (IsBitSet(mask, 2))
            {
                assembly.yhopfrro                   = reader.hymsljat();
            }

            {
                string      text                    = assembly.ToString();
                
                if (string.IsNullOrEmpty(text) == false)
                {
                    license.Assemblies.Add(text);
                }
            }
        }

        /// <summary>
        /// Each call replaces license.Licensee with a new object. A later licensee record therefore
        /// overwrites an earlier one instead of merging with it.
        /// </summary>
        private static void ReadLicensee(StringLicense license, yujlvfwt reader)
        {
            /*
             *  license.Licensee
             */
            int mask                                = (int)reader.hymsljan(4);
            Licensee licensee                       = new Licensee();

			if (IsBitSet(mask, 0))
            {
                licensee.Id                         = reader.hymsljat();
			}
            if (IsBitSet(mask, 1))
            {
                licensee.Name                       = reader.hymsljat();
            }
            if (IsBitSet(mask, 2))
            {
                licensee.ContactInfo                = reader.hymsljat();
            }
            if (IsBitSet(mask, 3))
            {
                licensee.Company                    = reader.hymsljat();
            }

            license.Licensee                        = licensee;
        }

        /// <summary>
        /// Same layout as ReadLicensee, plus a URL string at bit 4 and a raw byte block at bit 5.
        /// </summary>
        private static void ReadLicenseeV2(StringLicense license, yujlvfwt reader)
        {
            /*
             *  license.Licensee
             */
            int mask                                = (int)reader.hymsljan(6);
            Licensee licensee                       = new Licensee();

			if (IsBitSet(mask, 0))
            {
                licensee.Id                         = reader.hymsljat();
			}
            if (IsBitSet(mask, 1))
            {
                licensee.Name                       = reader.hymsljat();
            }
            if (IsBitSet(mask, 2))
            {
                licensee.ContactInfo                = reader.hymsljat();
            }
            if (IsBitSet(mask, 3))
            {
                licensee.Company                    = reader.hymsljat();
            }
            if (IsBitSet(mask, 4))
            {
                licensee.Url                        = reader.hymsljat();
            }
            if (IsBitSet(mask, 5))
            {
                licensee.Data                       = reader.hymsljay();
            }

            license.Licensee                        = licensee;
        }

        private static void ReadProduct(StringLicense license, yujlvfwt reader)
        {
            int     mask                            = (int)reader.hymsljan(6);
            Product product                         = new Product();

			if (IsBitSet(mask, 0))
            {
                product.Id                          = reader.hymsljat();
			}

            if (IsBitSet(mask, 1))
            {
                product.Name                        = reader.hymsljat();
            }

            if (IsBitSet(mask, 2))
            {
                product.Version                     = reader.hymsljat();
            }

            if (IsBitSet(mask, 3))
            {
                product.Copyright                   = reader.hymsljat();
            }

            if (IsBitSet(mask, 4))
            {
                product.Url                         = reader.hymsljat();
            }

            if (IsBitSet(mask, 5))
            {
                product.Description                 = reader.hymsljat();
            }

            license.Product                         = product;
        }
        
        /// <summary>
        /// A component string is always consumed, but an empty one is not added.
        /// </summary>
        private static void ReadComponent(StringLicense license, yujlvfwt reader)
        {
            string      component                   = reader.hymsljat();

            if (string.IsNullOrEmpty(component) == false)
            {
                license.Components.Add(component);
            }
        }

        /// <summary>
        /// Two flags control an optional id and an optional type string. Without them, the id stays
        /// null and the type is the empty string.
        /// </summary>
        private void ReadField(StringLicense license, yujlvfwt reader)
        {
            int mask    = (int)reader.hymsljan(2);
            String id   = null;
            
            if (IsBitSet(mask, 0))
            {
                id      = reader.hymsljat();
            }
            
            String type = String.Empty;
                
            if (IsBitSet(mask, 1))
            {
                type = reader.hymsljat();
            }         
        
            // The value block is read whether or not either flag is set. It is decoded as UTF-8
            // text.
            byte[] data = reader.hymsljay();
            
            String value= System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
            Field field = null;
            
            // The factory can return a subtype chosen by type. Without a factory, a plain Field
            // with that type is created.
            if (licenseFactory != null)
            {
                field = licenseFactory.CreateField(type);
            }
            else
            {
                field = new Field(type);
            }

            field.Value = value;
            field.Id    = id;
        
            license.Fields.Add(field);
        }

		/// <summary>
		/// The type string comes before the optional fields, because it is needed to create the
		/// feature before its flags are applied.
		/// </summary>
		private void ReadFeature(StringLicense license, yujlvfwt reader)
		{
			int mask                                = (int)reader.hymsljan(5);
            string type                             = reader.hymsljat();
            Feature feature                         = null;
            
            if (licenseFactory != null)
            {
                feature                             = licenseFactory.CreateFeature(type);
            }
            else
            {
                feature                             = new Feature(type);
            }


			if (IsBitSet(mask, 0))
            {
                feature.Id                          = reader.hymsljat();
			}

			if (IsBitSet(mask, 1))
            {
                feature.ExpireDate                  = reader.hymsljav();
            }

			if (IsBitSet(mask, 2))
            {
                feature.Description                 = reader.hymsljat();
            }

			if (IsBitSet(mask, 3))
            {
                feature.Key                         = reader.hymsljay();
            }

			if (IsBitSet(mask, 4))
            {
                feature.Data                        = reader.hymsljay();
            }

            license.Features.Add(feature);
        }

		/// <summary>
		/// The type code selects one of seven restriction readers. Codes outside 1 to 7 consume
		/// nothing more and add nothing.
		/// </summary>
		private void ReadRestriction(StringLicense license, yujlvfwt reader)
		{
            int kind                                = (int)reader.hymsljan(3);
            Restriction r                           = null;
            
            switch (kind)
            {
                case 1:
                    r                               = ReadBetaRestriction(reader);
                    break;

                case 2:
                    r                               = ReadDomainRestriction(reader);
                    break;

                case 3:
                    r                               = ReadHardwareRestriction(reader);
                    break;
                    
                case 4:
                    r                               = ReadTrialRestriction(reader);
                    break;

                case 5:
                    r                               = ReadUsageRestriction(reader);
                    break;

                case 6:
                    r                               = ReadUsageRestrictionV2(reader);
                    break;

                case 7:
                    r                               = ReadCustomRestriction(reader);
                    break;
            }

            if (r != null)
            {
                license.Restrictions.Add(r);
            }
        }
		/// <summary>
		/// Uses the same code-to-reader mapping as ReadRestriction. Only the record type that leads
		/// here differs.
		/// </summary>
		private void ReadRestrictionV2(StringLicense license, yujlvfwt reader)
		{
            int kind                                = (int)reader.hymsljan(3);
            Restriction r                           = null;
            
            switch (kind)
            {
                case 1:
                    r                               = ReadBetaRestriction(reader);
                    break;

                case 2:
                    r                               = ReadDomainRestriction(reader);
                    break;

                case 3:
                    r                               = ReadHardwareRestriction(reader);
                    break;
                    
                case 4:
                    r                               = ReadTrialRestriction(reader);
                    break;

                case 5:
                    r                               = ReadUsageRestriction(reader);
                    break;

                case 6:
                    r                               = ReadUsageRestrictionV2(reader);
                    break;

                case 7:
                    r                               = ReadCustomRestriction(reader);
                    break;
            }

            if (r != null)
            {
                license.Restrictions.Add(r);
            }
        }

        /// <summary>
        /// Every restriction reader follows the same pattern: a flag value, then the shared base
        /// fields if bit 0 is set, then the type's own fields.
        /// </summary>
        private Restriction ReadBetaRestriction(yujlvfwt reader)
        {
            /* 
             *  BetaRestriction
             */
            BetaRestriction         restriction = new BetaRestriction();
            int                     mask        = (int)reader.hymsljan(3);
            
            if (IsBitSet(mask, 0))
            {        
                // The base fields are read before the type's own fields, so the stream order has
                // to match.
                ReadRestrictionBase(reader, restriction);
            }
            
            if (IsBitSet(mask, 1))
            {
                restriction.BuildType           = reader.hymsljat();
            }

            if (IsBitSet(mask, 2))
            {
                restriction.RecentChanges       = reader.hymsljat();
            }
            
            return restriction;
        }

        private Restriction ReadDomainRestriction(yujlvfwt reader)
        {
            /* 
             *  DomainRestriction
             */
            DomainRestriction       restriction = new DomainRestriction();
            int                     mask        = (int)reader.hymsljan(3);
            
            if (IsBitSet(mask, 0))
            {        
                ReadRestrictionBase(reader, restriction);
            }
            
            if (IsBitSet(mask, 1))
            {
                restriction.Domain              = reader.hymsljat();
            }

            if (IsBitSet(mask, 2))
            {
                restriction.Role                = reader.hymsljat();
            }
            
            return restriction;
        }
        
        private Restriction ReadHardwareRestriction(yujlvfwt reader)
        {
            /* 
             *  HardwareRestriction
             */
            HardwareRestriction     restriction = new HardwareRestriction();
            int                     mask        = (int)reader.hymsljan(3);
            
            if (IsBitSet(mask, 0))
            {        
                ReadRestrictionBase(reader, restriction);
            }
            
            if (IsBitSet(mask, 1))
            {
                restriction.HardwareKey         = reader.hymsljat();
            }

            if (IsBitSet(mask, 2))
            {
                restriction.Data                = reader.hymsljay();
            }
            
            return restriction;
        }

        /// <summary>
        /// Six flags in total. Bits 1 to 5 select expire days, run count, run instances, run time
        /// and terms.
        /// </summary>
        private Restriction ReadTrialRestriction(yujlvfwt reader)
        {
            /* 
             *  TrialRestriction
             */
            TrialRestriction        restriction = new TrialRestriction();
            int                     mask        = (int)reader.hymsljan(6);
            
            if (IsBitSet(mask, 0))
            {        
                ReadRestrictionBase(reader, restriction);
            }
            
            if (IsBitSet(mask, 1))
            {
                restriction.ExpireDays          = (int)reader.hymsljax();
            }

            if (IsBitSet(mask, 2))
            {
                restriction.RunCount            = (int)reader.hymsljax();
            }

            if (IsBitSet(mask, 3))
            {
                restriction.RunInstances        = (int)reader.hymsljax();
            }

            if (IsBitSet(mask, 4))
            {
                // The value is in ticks of 100 ns. For example, 36,000,000,000 ticks gives a run
                // time of one hour.
                restriction.RunTime             = TimeSpan.FromTicks(reader.hymsljar());
            }

            if (IsBitSet(mask, 5))
            {
                restriction.Terms               = reader.hymsljat();
            }
            
            return restriction;
        }

        /// <summary>
        /// The usage value is stored as one of two fixed strings, chosen by a boolean read from the
        /// stream.
        /// </summary>
        private Restriction ReadUsageRestriction(yujlvfwt reader)
        {
            /* 
             *  UsageRestriction
             */
            UsageRestriction        restriction = new UsageRestriction();
            int                     mask        = (int)reader.hymsljan(3);
            
            if (IsBitSet(mask, 0))
            {        
                ReadRestrictionBase(reader, restriction);
            }
            
            if (IsBitSet(mask, 1))
            {
                restriction.Usage               = (reader.hymsljam() == true) ? yujlvgfv.wlwbpyjg("Pian7eSP", 63058) : yujlvgfv.wlwbpyjg("ViNs", 62916);
            }

            if (IsBitSet(mask, 2))
            {
                // This reads whether the licensed code may run in a virtual environment.
                restriction.CanRunInVirtualEnvironment = reader.hymsljam();
            }
            
            return restriction;
        }

        /// <summary>
        /// Same layout as ReadUsageRestriction, plus a process list string at bit 3.
        /// </summary>
        private Restriction ReadUsageRestrictionV2(yujlvfwt reader)
        {
            /* 
             *  UsageRestriction
             */
            UsageRestriction        restriction = new UsageRestriction();
            int                     mask        = (int)reader.hymsljan(4);
        
            if (IsBitSet(mask, 0))
            {        
                ReadRestrictionBase(reader, restriction);
            }
            
            if (IsBitSet(mask, 1))
            {
                restriction.Usage               = (reader.hymsljam() == true) ? yujlvgfv.wlwbpyjg("cr3ZJTnj", 60315) : yujlvgfv.wlwbpyjg("cr3ZJTnj", 62181);
            }

            if (IsBitSet(mask, 2))
            {
                restriction.CanRunInVirtualEnvironment = reader.hymsljam();
            }

            if (IsBitSet(mask, 3))
            {
                restriction.ProcessList         = reader.hymsljat();
            }

            return restriction;
        }

        /// <summary>
        /// A name must be present and must map to a factory-created restriction. An empty name
        /// throws BadRestrictionFormat, and a null result from the factory throws a license
        /// exception that includes the name.
        /// </summary>
        private Restriction ReadCustomRestriction(yujlvfwt reader)
        {
            string      restrictionName             = reader.hymsljat();
                
            if (restrictionName.Length == 0)
            {
                throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);
            }

            Restriction restriction                 = licenseFactory.CreateRestriction(restrictionName);
            
            if (restriction == null)
            {
                throw new TorsavexLicenseException(string.Format(yujlvgfv.wlwbpyjg("7uamQU3p18Ru2Cl00tchHXf2gcw", 62043), restrictionName));
            }

            // Only serializable restrictions carry a payload. For any other restriction, nothing
            // follows the name.
            if (restriction is ILicenseSerializable)
            {
                ILicenseSerializable  serializable  = (ILicenseSerializable)restriction;
                int                   length        = reader.hymsljaq();

                // A length of 0 or less reads no payload bytes. Otherwise, exactly that many bytes
                // are given to the restriction's own Read method.
                if (length > 0)
                {
                    reader.hymsljal();

                    using (BinaryReader br          = new BinaryReader(new MemoryStream(reader.hymsljap(length))))
                    {
                        serializable.Read(br);
                    }
                }
            }

            return restriction;           
        }

        /// <summary>
        /// Shared restriction fields: the id at bit 0, a boolean at bit 1 and the expiry date at
        /// bit 2.
        /// </summary>
        private void ReadRestrictionBase(yujlvfwt reader, Restriction restriction)
        {
            int     mask                            = (int)reader.hymsljan(3);
            
            if (IsBitSet(mask, 0))
            {
                restriction.Id                      = reader.hymsljat();
            }

            if (IsBitSet(mask, 1))
            {
                // The boolean is read only to move the reader past it. Its value is not stored.
                reader.hymsljam();
            }

            if (IsBitSet(mask, 2))
            {
                restriction.ExpireDate              = reader.hymsljav();
            }
        }

        /// <summary>
        /// Keeps the current provider if its AlgorithmName matches the name in the stream.
        /// Otherwise it asks the factory for one. With neither, it throws NotSupportedException.
        /// </summary>
        private void ReadSignatureProvider(StringLicense license, yujlvfwt reader)
        {
            string      algorithmName               = reader.hymsljat();
            ISignatureProvider provider             = sbtmyaqi;
            
            if (provider != null)
            {
                if (provider.AlgorithmName != algorithmName)
                {
                    provider                        = null;
                }
            }

            if (provider == null )
            {
                provider                            = CreateSignatureProvider(algorithmName);
            }

            if (provider == null )
            {
                throw new NotSupportedException(string.Format(yujlvgfv.wlwbpyjg("kD9FoNev0F5AjzrHK6R030089ph", 60922), algorithmName));
            }
                        
            // Provider data is read before the field is assigned, so an exception here leaves the
            // previous provider as sbtmyaqi.
            ReadSignatureProviderData(provider, reader);

            signatureProvider                       = provider;
        }

        /// <summary>
        /// Only serializable providers read a data block. An empty block leaves the provider
        /// unchanged.
        /// </summary>
        private static void ReadSignatureProviderData(ISignatureProvider provider, yujlvfwt reader)
        {
            if (provider is ILicenseSerializable)
            {
                ILicenseSerializable    serializable= (ILicenseSerializable)provider;

                reader.hymsljal();

                byte[]                  data        = reader.hymsljay();

                if (data.Length != 0)
                {
                    using (BinaryReader br          = new BinaryReader(new MemoryStream(data)))
                    {
                        serializable.Read(br);
                    }
                }
            }        
        }

        /// <summary>
        /// Returns null when there is no factory, which makes ReadSignatureProvider throw
        /// NotSupportedException.
        /// </summary>
        private ISignatureProvider CreateSignatureProvider(string algorithmName)
        {
            if (licenseFactory == null)
            {
                return null;
            }

            return licenseFactory.CreateSignatureProvider(algorithmName);
        }

        /// <summary>
        /// Records the position where the signature block starts, then stores the block itself as
        /// signatureData.
        /// </summary>
        private int ReadSignature(StringLicense license, yujlvfwt reader)
        {
            reader.hymsljal();
            // The position is taken after hymsljal, so the offset marks where the signature bytes
            // are read from.
            int offset      = (int)reader.ciiqsriv.Position;

            signatureData   = reader.hymsljay();
            
            return offset;
        }

        /// <summary>
        /// Tests one flag bit. For example, with mask 5 (binary 101), bit 2 tests 5 &amp; 4 = 4 and
        /// is set, while bit 1 tests 5 &amp; 2 = 0 and is clear.
        /// </summary>
        private static bool IsBitSet(int mask, int bit)
        {
            return (mask & (1 << bit)) != 0;
        }
	}
}
