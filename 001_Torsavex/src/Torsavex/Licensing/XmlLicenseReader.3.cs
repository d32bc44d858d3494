/*
 * Parses license XML text into license objects and an optional signature. Read parses the text
 * with XDocument, then ParseLicense refills the shared license list from every License element.
 * Each license is filled from child elements through XmlLicenseUtils, with the key pair resolver
 * creating its fields, features, restrictions and the signature provider. A Signature element
 * directly under the root is then looked up, and its namespace decides which of two paths sets the
 * signature provider and the raw signature bytes. Read stores the parsed document only after all
 * of this succeeds, and turns any failure other than TorsavexLicenseException into an
 * invalid-license status.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security;

namespace Torsavex.Licensing
{
	sealed class XmlLicenseReader : ILicenseReader
	{
		/// <summary>
		/// Assigned only when a signature is parsed; ParseLicense does not reset it, so a Read of
		/// text without a signature keeps the provider from an earlier Read.
		/// </summary>
		ISignatureProvider _signatureProvider;
		IKeyPairResolver _keyPairResolver;
		/// <summary>
		/// Cleared at the start of each parse and handed out as-is through both Licenses
		/// properties, so callers see later Reads change it.
		/// </summary>
		List<ILicense> _licenses;
		/// <summary>
		/// Mode one decodes these bytes from the base64 text of SignatureValue; mode two takes them
		/// from XmlDigitalSignature.SignatureValue.
		/// </summary>
		byte[] _xmlSignatureValue;
		/// <summary>
		/// Set only after ParseLicense returns without throwing; a failed Read leaves the previous
		/// document in place.
		/// </summary>
		XDocument _xDoc;

		public ISignatureProvider SignatureProvider
		{
			get { return this._signatureProvider; }
		}

		public byte[] XmlSignatureValue
		{
			get { return this._xmlSignatureValue; }
		}

		public XDocument XmlDocument
		{
			get { return this._xDoc; }
		}

		/// <summary>
		/// The resolver is required because every field, feature, restriction and signature
		/// provider is created through it.
		/// </summary>
		public XmlLicenseReader(IKeyPairResolver keyPairResolver)
		{
			if (keyPairResolver == null)
				throw new ArgumentNullException("keyPairResolver");

			this._licenses = new List<ILicense>();
			this._keyPairResolver = keyPairResolver;
		}

		public IList<ILicense> Licenses { get { return this._licenses; } }

		IEnumerable<ILicense> ILicenseReader.Licenses { get { return this._licenses; } }

		public void Read(String licenseText)
		{
			if (licenseText == null)
				throw new ArgumentNullException("licenseText");

			try
			{
				// Malformed XML throws here, and the catch below reports it as
				// LicenseStatus.Invalid.
				XDocument xDoc = XDocument.Parse(licenseText, LoadOptions.None);

                ParseLicense(xDoc, licenseText);

                this._xDoc = xDoc;

            }
			catch (System.Exception e)
			{
				// Library exceptions already carry a license status, so they are rethrown
				// unchanged; anything else, such as XmlException, FormatException or
				// NotSupportedException, is wrapped by throwing the exception that
				// LicenseStatus.Invalid.Throw returns.
				if (e is TorsavexLicenseException)
					throw;
				else
					throw LicenseStatus.Invalid.Throw(e);
			}
		}

		private void ParseLicense(XDocument xDoc, string x)
		{
			this._licenses.Clear();

            // Descendants matches License elements at any depth, so nested License elements each
            // become their own entry, in document order.
            foreach (var licEle in xDoc.Descendants("License"))
            {
                XmlLicense license = parseLicense(licEle, x);
                this._licenses.Add(license);
            }

            // Only a direct child of the root is considered; a Signature inside a License element
            // is ignored here.
            XElement xmlSigEle = XmlLicenseReader.GetXmlDSigElement(xDoc.Root);

            if (xmlSigEle == null)
                return;

            // An unqualified Signature element takes mode one, which reads SignedInfo through a
            // resolver-created provider; one in the XML-DSig namespace takes mode two, which
            // verifies the whole document text.
            if(xmlSigEle.Name.NamespaceName != XmlDigitalSignature.XmlDSigNamespace)
            {
                ParseXmlDSigInModeOne(xmlSigEle);
            }
            else
            {
                ParseXmlDSigInModeTwo(xDoc);
            }
        }


		private XmlLicense parseLicense(XElement licEle, string x)
		{
            // Every license keeps the complete original license text, not just its own element.
            XmlLicense license = new XmlLicense(x);

            license.Id = XmlLicenseUtils.GetElementValueString(licEle, "Id");
            license.Type = XmlLicenseUtils.GetElementValueString(licEle, "Type");
            license.Sites = XmlLicenseUtils.GetElementValueInt32(licEle, "Sites");
            license.IssueDate = GetDateTime(licEle, "IssueDate");
            license.ExpireDate = GetDateTime(licEle, "ExpireDate");
            license.SupportExpireDate = GetDateTime(licEle, "SupportExpireDate");
            ParseLicensee(licEle, license);
            ParseProduct(licEle, license);
            // The License element itself is passed, so Assembly elements are found anywhere below
            // it rather than under one container.
            ParseAssemblies(licEle, license.Assemblies);
            ParseComponents(licEle, license.Components);
            ParseRestrictions(licEle, license.Restrictions);
            ParseFeatures(licEle, license.Features);
            ParseFields(licEle, license.Fields);

            return license;
		}

        private void ParseLicensee(XElement element, XmlLicense license)
        {
			var licensee = element.Element("Licensee");
			if (licensee != null)
			{
				var l = new Licensee();

                l.Id = XmlLicenseUtils.GetElementValueString(licensee, "Id");
                l.Name = XmlLicenseUtils.GetElementValueString(licensee, "Name");
                l.Company = XmlLicenseUtils.GetElementValueString(licensee, "Company");
                l.Url = XmlLicenseUtils.GetElementValueString(licensee, "Url");
                l.ContactInfo = XmlLicenseUtils.GetElementValueString(licensee, "ContactInfo");
                l.Data = XmlLicenseUtils.GetAttributeValueString(licensee, "Data");

                license.Licensee = l;
            }
        }

		private void ParseProduct(XElement licEle, XmlLicense license)
        {
            var product = licEle.Element("Product");
            if (product != null)
            {
                var p = new Product();

                p.Id = XmlLicenseUtils.GetElementValueString(product, "Id");
                p.Name = XmlLicenseUtils.GetElementValueString(product, "Name");
                p.Version = XmlLicenseUtils.GetElementValueString(product, "Version");
                p.Url = XmlLicenseUtils.GetElementValueString(product, "Url");
                p.Copyright = XmlLicenseUtils.GetElementValueString(product, "Copyright");
                p.Description = XmlLicenseUtils.GetAttributeValueValueString(product, "Description");

                license.Product = p;
            }
        }

		private DateTime? GetDateTime(XElement parent, string name)
        {
            return XmlLicenseUtils.GetElementValueDate(parent, name);
        }

        private void ParseAssemblies(XElement assemblies, ICollection<string> assemblyNames)
        {
            // Children are read by lowercase names (id, name, file_name, version), and only the
            // ToString text of each XmlAssembly is kept.
            foreach (var item in assemblies.Descendants("Assembly"))
            {

                string id = XmlLicenseUtils.GetElementValueString(item, "id");
                string name = XmlLicenseUtils.GetElementValueString(item, "name");
                string file_name = XmlLicenseUtils.GetElementValueString(item, "file_name");
                string version = XmlLicenseUtils.GetElementValueString(item, "version");

                XmlAssembly assembly = new XmlAssembly
                {
                    Id = id,
                    Name = name,
                    FileName = file_name,
                    Version = version
                };

                assemblyNames.Add(assembly.ToString());
            }
        }

        private void ParseComponents(XElement parent, ICollection<string> iccms)
        {
            var iccmsElement = parent.Element("Components");
            if (iccmsElement != null)
            {
                // Every direct child of Components adds its text, whatever the child element's
                // name.
                foreach (var iccmElement in iccmsElement.Elements())
                {
                    if (iccmElement.Value != null)
                        iccms.Add(iccmElement.Value);
                }
            }
        }

        private void ParseRestrictions(XElement licensee, ICollection<Restriction> restrictions)
        {
            var restrictionsElement = licensee.Element("Restrictions");
            if (restrictionsElement != null)
            {
                foreach (var restrictionEle in restrictionsElement.Descendants("Restriction"))
                {
                    Restriction restriction = CreateRestriction(restrictionEle);
                    if (restriction == null)
                        continue;

                    // Id and ExpireDate are assigned after CreateRestriction has run the
                    // restriction's own Read, so these values replace anything that Read set.
                    restriction.Id = XmlLicenseUtils.GetElementValueString(restrictionEle, "Id");
                    restriction.ExpireDate = XmlLicenseUtils.GetElementValueDate(restrictionEle, "ExpireDate");

                    restrictions.Add(restriction);
                }
            }
        }

        private void ParseFields(XElement licensee, ICollection<Field> fields)
        {
            var fieldsElement = licensee.Element("Fields");
            if (fieldsElement != null)
            {
                // Each direct child of Fields becomes a field; a missing or empty Name throws
                // InvalidOperationException, which Read reports as an invalid license.
                foreach (var fieldEle in fieldsElement.Elements())
                {
                    string name = XmlLicenseUtils.GetElementValueString(fieldEle, "Name");
                    if (string.IsNullOrEmpty(name))
                        throw new InvalidOperationException("Field 'name' can't be empty");

                    Field field = _keyPairResolver.CreateField(name);

                    field.Id = XmlLicenseUtils.GetElementValueString(fieldEle, "Id");
                    field.Value = fieldEle.Value;

                    fields.Add(field);
                }
            }
        }

        private void ParseFeatures(XElement licensee, ICollection<Feature> features)
        {
            var featuresElement = licensee.Element("Features");
            if (featuresElement != null)
            {
                // Each direct child of Features becomes a feature; a missing or empty Id throws,
                // and the resolver creates the feature from that id.
                foreach (var featureEle in featuresElement.Elements())
                {
                    string id = XmlLicenseUtils.GetElementValueString(featureEle, "Id");
                    if (string.IsNullOrEmpty(id))
                        throw new InvalidOperationException("Feature 'id' can't be empty");

                    Feature feature = _keyPairResolver.CreateFeature(id);

                    feature.Id = XmlLicenseUtils.GetElementValueString(featureEle, "Id");
                    feature.ExpireDate = XmlLicenseUtils.GetElementValueDate(featureEle, "ExpireDate");
                    feature.Description = XmlLicenseUtils.GetAttributeValueValueString(featureEle, "Description");
                    feature.Data = XmlLicenseUtils.GetAttributeValueString(featureEle, "Data");
                    feature.Key = XmlLicenseUtils.GetAttributeValueString(featureEle, "Key");

                    features.Add(feature);
                }
            }
        }

        private Restriction CreateRestriction(XElement restrictionEle)
        {
            // The type attribute must be in the "busi" namespace; without it the whole license
            // read fails with BadRestrictionFormat.
            XAttribute typeAttr = restrictionEle.Attribute(XName.Get("type", "busi"));
            if (typeAttr == null)
                throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);

            string type = typeAttr.Value;

            // The resolver receives both the type text and the full XML of the restriction
            // element.
            Restriction restriction = _keyPairResolver.CreateRestriction(type, restrictionEle.ToString());

            if (restriction == null)
                throw new TorsavexLicenseException(string.Format("can't resolve restriction for type '{0}'", type));

            // A restriction that is not ILicenseSerializable is wrapped by the adapter; if the
            // adapter also gives null, the restriction is returned without reading its XML.
            ILicenseSerializable ls = restriction as ILicenseSerializable;
            if (ls == null)
                ls = LicenseSerializableAdapter.Create(restriction);

            if (ls != null)
            {
                // The reader covers only this Restriction element and is disposed as soon as Read
                // returns.
                using (XmlReader valueReader = restrictionEle.CreateReader())
                {
                    ls.Read(valueReader);
                }
            }

            return restriction;
        }

        public static XElement GetXmlDSigElement(XElement root)
        {
            if (root == null) return null;

            // The unqualified name is tried first, so if the root has both forms, the unqualified
            // element wins and mode one is used.
            var xmlSigEle = root.Element("Signature");
            if (xmlSigEle == null)
                xmlSigEle = root.Element(System.Xml.Linq.XName.Get("Signature", XmlDigitalSignature.XmlDSigNamespace));

            return xmlSigEle;
        }

        private void ParseXmlDSigInModeTwo(XDocument parent)
        {
            // The entire document is serialized back to a string, so the signature is processed
            // over the license elements and the Signature element together.
            XmlDigitalSignature sig = XmlDigitalSignature.CreateFromSignedXml(parent.ToString());
            this._signatureProvider = sig;
            this._xmlSignatureValue = sig.SignatureValue;
        }


        private void ParseXmlDSigInModeOne(XElement xEle)
        {
            // A Signature element without SignedInfo returns silently, leaving the provider and
            // signature bytes from any earlier Read.
            var xmlSigEle = xEle.Element("SignedInfo");
            if (xmlSigEle == null)
                return;

            // Algorithm is read as the text of a child element of SignedInfo, not as an attribute.
            string algorithm = XmlLicenseUtils.GetElementValueString(xmlSigEle, "Algorithm");
            if (algorithm == null)
            {
                throw new TorsavexLicenseException("Bad signature data");
            }
    

            ISignatureProvider signatureProvider = CreateSignatureProvider(algorithm);
            // This NotSupportedException is not a TorsavexLicenseException, so Read reports it as
            // LicenseStatus.Invalid.
            if (signatureProvider == null)
                throw new System.NotSupportedException(string.Format("Signature provider is not supported,algorithm={0}", algorithm));

			// The provider reads the whole Signature element, including SignedInfo and
			// SignatureValue, not just SignedInfo.
			using (XmlReader valueReader = xEle.CreateReader())
			{
				TryInvokeLicenseRead(signatureProvider, valueReader);
			}

            // The provider is stored before SignatureValue is decoded, so a bad base64 value still
            // leaves this provider set.
            this._signatureProvider = signatureProvider;

            var sigEle = xEle.Element("SignatureValue");
            if (sigEle != null)
            {
                // Invalid base64 throws FormatException, which Read reports as an invalid license;
                // without a SignatureValue element the previous bytes remain.
                this._xmlSignatureValue =Convert.FromBase64String( sigEle.Value);
            }
        }


        private ISignatureProvider CreateSignatureProvider(string algorithm)
        {
            return _keyPairResolver.CreateSignatureProvider(algorithm);
        }

        private static void TryInvokeLicenseRead(ISignatureProvider serializable, XmlReader reader)
        {
            // Providers that do not implement ILicenseSerializable are used without reading any
            // signature XML.
            ILicenseSerializable val = serializable as ILicenseSerializable;
            if (val != null)
            {
                val.Read(reader);
            }
        }
    }
}
