/*
 * Loads a signed XML license file into a list of licenses whose first entry is the primary
 * license. Load reads the file named by the source, and InternalLoad validates the schema, parses
 * the primary License element, then parses each License under the primary's Licenses element. Each
 * parse copies attributes, properties, restrictions, extended properties, note and signature into
 * an XmlLicense, then hashes the serialized element with the signature provider. A provider
 * created from a non-empty key is kept in a field and reused for nested licenses, which are loaded
 * with a null key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Torsavex.Licensing
{
    internal sealed class XmlLicenseFile : ILicenseFile
    {
        /// <summary>
        /// Set only by InternalLoad when a non-empty key is given, and kept across later loads.
        /// </summary>
        private ISignatureProvider _signatureProvider;
        private XmlLicenseFileSource _source;
        private List<ILicense> _licenses;
        private byte[] _signature;
        /// <summary>
        /// Null until Load succeeds.
        /// </summary>
        private XDocument _document;

        // Properties
        public ISignatureProvider SignatureProvider
        {
            get { return this._signatureProvider; }
        }
        public byte[] Signature
        {
            get { return this._signature; }
        }
        public XDocument Document
        {
            get { return this._document; }
        }

        // Constructors
        public XmlLicenseFile(XmlLicenseFileSource source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Created once here, so Licenses is never null, even before Load.
            this._licenses = new List<ILicense>();
            this._source = source;
        }

        /// <summary>
        /// Both views return the same live list, so a caller holding it sees later loads.
        /// </summary>
        public IList<ILicense> Licenses
        {
            get { return this._licenses; }
        }

        IEnumerable<ILicense> ILicenseFile.Licenses
        {
            get { return this._licenses; }
        }

        // Methods
        public void Load(string signatureKey)
        {
            using (var stream = File.OpenRead(this._source.LicenseFilePath))
            using (var reader = XmlReader.Create(stream, new XmlReaderSettings()))
                this._document = XDocument.Load(reader, LoadOptions.None);
            // A document with no root is rejected before the list is touched.
            if (this._document.Root == null)
                throw new XmlSchemaException("Invalid License File");

            // Clearing first makes repeated loads replace rather than append; if loading fails
            // after this point, the list stays empty or partly filled.
            this._licenses.Clear();

            this.InternalLoad(this._document, signatureKey);
        }

        private void InternalLoad(XDocument document, string signatureKey)
        {
            // A null or empty key leaves any provider from an earlier load in place.
            if (!string.IsNullOrEmpty(signatureKey))
                this._signatureProvider = new RSACryptoProvider(signatureKey);

            var licenseFileElement = document.Root;

            LicenseSchemaHelper.ValidateLicenseFileSchema(licenseFileElement);

            var license = this.LoadLicense(licenseFileElement.Element(LicenseConstants.ElementName.License), signatureKey);

            // Nested licenses come from the Licenses element under the root of the primary
            // license's Document. They get a null key, so LoadLicense falls back to the provider
            // field.
            var licensesElement = license.Document.Root.Element(LicenseConstants.ElementName.Licenses);
            if (licensesElement != null)
                foreach (var licenseElement in licensesElement.Elements(LicenseConstants.ElementName.License))
                    this._licenses.Add(this.LoadLicense(licenseElement, null));

            // The primary is inserted last, at index 0, so with two nested licenses the list ends
            // as primary, first nested, second nested.
            this._licenses.Insert(0, license);
        }

        private XmlLicense LoadLicense(XElement element, string signatureKey)
        {
            LicenseSchemaHelper.ValidateLicenseSchema(element);

            // Validation runs on the element as passed in; the License element it resolves to is
            // what the rest of the method reads.
            element = GetLicenseElement(element);
            // The finally block runs RestoreSignatureElement on the resolved element whether
            // parsing succeeds or throws.
            try
            {
                var license = new XmlLicense(this, element);

                var identifierAttribute = element.Attribute(LicenseConstants.AttributeName.Identifier);
                if (identifierAttribute != null) license.Identifier = identifierAttribute.Value;

                // Attributes outside BuiltInAttributes are kept by local name, so custom
                // attributes survive alongside the named properties.
                foreach (var attribute in element.Attributes())
                    if (LicenseConstants.AttributeName.BuiltInAttributes.Contains(attribute.Name.LocalName) == false)
                        license.Attributes.Add(attribute.Name.LocalName, attribute.Value);

                ApplyLicenseProperties(element, license);

                this.LoadRestrictions(element, license);

                license.LoadExtendedProperties(element);

                license.Note = element.ElementValue(LicenseConstants.ElementName.Note);
                license.Signature = element.ElementValue(LicenseConstants.ElementName.Signature);

                // A null key reuses the provider field, which may itself be null.
                var signatureProvider = LoadSignatureProvider(signatureKey);

                using (var ms = new MemoryStream())
                {
                    // Saving without formatting and then rewinding gives the reader the element
                    // exactly as serialized; without the Seek, the reader would start at the end
                    // and see no content.
                    element.Save(ms, SaveOptions.DisableFormatting);
                    ms.Flush();
                    ms.Seek(0, SeekOrigin.Begin);

                    using (var reader = XmlReader.Create(ms))
                    {
                        Sign(signatureProvider, reader);
                    }
                }

                return license;
            }
            finally
            {
                element.RestoreSignatureElement();
            }
        }

        private void ApplyLicenseProperties(XElement element, XmlLicense license)
        {
            license.Name = element.ElementValue(LicenseConstants.ElementName.Name);
            license.Description = element.ElementValue(LicenseConstants.ElementName.Description);
            license.Sku = element.ElementValue(LicenseConstants.ElementName.SKU);
            license.Edition = element.ElementValue(LicenseConstants.ElementName.Edition);
            license.Version = element.ElementValue(LicenseConstants.ElementName.Version);
            license.LicenseType = EnumParser(element.ElementValue(LicenseConstants.ElementName.LicenseType));
            license.Kind = EnumParser(element.ElementValue(LicenseConstants.ElementName.Kind));
            // Dates that are missing, empty or unparseable become null rather than failing the
            // load.
            license.EffectiveDate = this.GetDateTime(element, LicenseConstants.ElementName.EffectiveDate);
            license.EffectiveDateUtc = this.GetDateTime(element, LicenseConstants.ElementName.EffectiveDateUtc);
            license.ValidityPeriod = element.ElementValue<long?>(LicenseConstants.ElementName.ValidityPeriod);
            license.Timestamp = this.GetDateTime(element, LicenseConstants.ElementName.Timestamp);
            license.RetryCount = element.ElementValue<int?>(LicenseConstants.ElementName.RetryCount);
            license.UpgradeMode = EnumParser(element.ElementValue(LicenseConstants.ElementName.UpgradeMode));
            license.Validation = element.ElementValue(LicenseConstants.ElementName.Validation);
            license.Revocation = element.ElementValue(LicenseConstants.ElementName.Revocation);
            license.SystemUID = element.ElementValue(LicenseConstants.ElementName.SystemUID);
        }

        private void LoadRestrictions(XElement element, XmlLicense license)
        {
            // Without a Restrictions element, the features, fields and restriction lists stay as
            // they are.
            var restrictionsElement = element.Element(LicenseConstants.ElementName.Restrictions);
            if (restrictionsElement != null)
            {
                LoadFeatures(restrictionsElement, license.Features);
                LoadFields(restrictionsElement, license.Fields);

                this.LoadRestrictionItems(restrictionsElement, license.Restrictions);
            }
        }

        private DateTime? GetDateTime(XElement element, string name)
        {
            var value = element.ElementValue(name);
            if (string.IsNullOrEmpty(value))
                return null;

            DateTime result;
            // RoundtripKind keeps the kind the text states: a trailing Z gives a UTC value, an
            // explicit offset gives local time, and no zone gives Unspecified.
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result))
                return result;

            return null;
        }

        private void LoadFeatures(XElement restrictionsElement, ICollection<string> features)
        {
            var featuresElement = restrictionsElement.Element(LicenseConstants.ElementName.Features);
            // Feature elements with empty text are skipped; LoadFields below follows the same rule
            // for Field elements.
            if (featuresElement != null)
                features.AddRange
                    (from featureElement in featuresElement.Elements(LicenseConstants.ElementName.Feature)
                     where string.IsNullOrEmpty(featureElement.Value) == false
                     select featureElement.Value);
        }

        private void LoadFields(XElement restrictionsElement, ICollection<string> fields)
        {
            var fieldsElement = restrictionsElement.Element(LicenseConstants.ElementName.Fields);
            if (fieldsElement != null)
                fields.AddRange
                    (from fieldElement in fieldsElement.Elements(LicenseConstants.ElementName.Field)
                     where string.IsNullOrEmpty(fieldElement.Value) == false
                     select fieldElement.Value);
        }

        private void LoadRestrictionItems(XElement restrictionsElement, ICollection<Restriction> restrictions)
        {
            // Every direct child of Restrictions becomes a restriction, whatever its name.
            foreach (var restrictionElement in restrictionsElement.Elements())
                restrictions.Add(this.LoadRestriction(restrictionElement));
        }

        private Restriction LoadRestriction(XElement restrictionElement)
        {
            // Only the local name is compared, so a Trial element in any namespace loads as a
            // TrialRestriction, and every other name loads as a UsageRestriction.
            var result = restrictionElement.Name.LocalName == LicenseConstants.RestrictionName.Trial
                ? new TrialRestriction(this, restrictionElement).Load()
                : new UsageRestriction(this, restrictionElement).Load();

            return result;
        }

        public static XElement GetLicenseElement(XElement element) => GetElement(element, LicenseConstants.ElementName.License);

        /// <summary>
        /// Reads a base64 Signature under the root's Licenses element into the signature field;
        /// text that is not valid base64 throws FormatException.
        /// </summary>
        private void LoadLicenseFileSingnature(XDocument document)
        {
            var element = document.Root.Element(LicenseConstants.ElementName.Licenses);
            if (element != null)
            {
                var signature = element.ElementValue(LicenseConstants.ElementName.Signature);
                if (string.IsNullOrEmpty(signature) == false)
                    this._signature = Convert.FromBase64String(signature);
            }
        }

        /// <summary>
        /// Walks the element tree depth first: an element with any attribute in XmlNamespace ends
        /// the walk for that branch, otherwise its children are visited.
        /// </summary>
        private void VerifyNamespace(XElement baseElement)
        {
            foreach (var attribute in baseElement.Attributes())
            {
                if (attribute.Name.Namespace == XmlNamespace)
                    return;
            }

            foreach (var element in baseElement.Elements())
                this.VerifyNamespace(element);
        }

        private ISignatureProvider LoadSignatureProvider(string key)
        {
            // Only null falls back to the field; an empty string still goes to the
            // RSACryptoProvider constructor, unlike InternalLoad, which treats an empty key as no
            // key.
            if (key == null)
                return this._signatureProvider;
            else
                return new RSACryptoProvider(key);
        }

        private static void Sign(ISignatureProvider provider, XmlReader reader)
        {
            // Without a provider, nothing is hashed.
            if (provider != null)
                provider.ComputeHash(reader);
        }
    }
}
