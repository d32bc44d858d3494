#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

#endregion

namespace Torsavex.Licensing
{
	/// <summary>
	/// Internal class to parse the xml license.
	/// </summary>
	internal sealed class XmlLicenseParser : ILicenseParser
	{
        #region Public Properties
        public ISignatureProvider SignatureProvider
		{
			get { return m_signatureProvider; }
		}

		public byte[] SignatureValue
		{
			get { return m_signatureValue; }
		}

		public XDocument Document
		{
			get { return m_document; }
		}
        #endregion

        #region Constructors
        public XmlLicenseParser(ILicenseFactory factory)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");

			m_licenseList = new List<ILicense>();

			m_factory = factory;
		}
		#endregion

		#region ILicenseParser Members
		public IList<ILicense> Licenses
		{
			get { return m_licenseList; }
		}

		IEnumerable<ILicense> ILicenseParser.Licenses
		{
			get { return m_licenseList; }
		}

		public void Parse(string licenseKey)
		{
			if (licenseKey == null)
				throw new ArgumentNullException("licenseKey");

			try
			{
				// Load the xml
                XDocument document = XDocument.Parse(licenseKey, LoadOptions.None);
                // Parse licenses and signature
                ParseLicenseXmlInternal(document, licenseKey);
                m_document = document;
			}
			// Rethrow generated exception
			catch (TorsavexLicenseException)
			{
				throw;
			}
			// Translate exception
			catch (Exception ex)
			{
				throw ex.TranslateException();
			}
		}
        #endregion

        #region Private Methods
        /// <summary>
        /// Private helper function to parse the license xml
        /// </summary>
        /// <param name="document">License xml</param>
        /// <param name="xml">License xml string</param>
        private void ParseLicenseXmlInternal(XDocument document, string xml)
		{
			m_licenseList.Clear();

			// Get xml licenses
			foreach (var licenseNode in document.Descendants(XmlLicenseTag.LicenseTag))
			{
				XmlLicense license = ParseXmlLicense(licenseNode, xml);
				m_licenseList.Add(license);
			}
            // Get signature node
            XElement signature = GetSignatureNode(document.Root);
			if (signature == null)
				return;

            if (signature.Name.NamespaceName != XmlDigitalSignature.XmlDSigNamespace)
            {
                ParseCustomXmlSignature(signature);
                return;
            }
            // parse
            ParseSignature(document);

		}

        /// <summary>
        /// Internal helper to parse the xml license string
        /// </summary>
        /// <param name="licenseNode">The license xml node</param>
        /// <returns>License instance</returns>
        private XmlLicense ParseXmlLicense(XElement licenseNode, string licenseXml)
		{
			XmlLicense license = new XmlLicense(licenseXml);

            license.Id = licenseNode.GetStringValue(XmlLicenseTag.IdTag);
            license.Type = licenseNode.GetStringValue(XmlLicenseTag.TypeTag);
            license.Sites = licenseNode.GetStringArray(XmlLicenseTag.SitesTag);
            license.IssueDate = ParseDateTime(licenseNode, XmlLicenseTag.IssueDateTag);
            license.ExpireDate = ParseDateTime(licenseNode, XmlLicenseTag.ExpireDateTag);
            license.SupportExpireDate = ParseDateTime(licenseNode, XmlLicenseTag.SupportExpireDateTag);
            ParseLicensee(licenseNode, license);
            ParseProduct(licenseNode, license);
            ParseAssemblies(licenseNode, license.Assemblies);
            ParseComponents(licenseNode, license.Components);
            ParseRestrictions(licenseNode, license.Restrictions);
            ParseFeatures(licenseNode, license.Features);
            ParseFields(licenseNode, license.Fields);

			return license;
		}


        /// <summary>
        /// Helper function to parse Licensee node
        /// </summary>
        /// <param name="licenseeNode">License xml node containing the licensee</param>
        /// <param name="license">License instance to fill the parsing data</param>
        private void ParseLicensee(XElement licenseeNode, XmlLicense license)
		{
            var licenseeElement = licenseeNode.Element(XmlLicenseTag.LicenseeTag);
            if (licenseeElement == null)
                return;

			Licensee licensee = new Licensee();
			licensee.Id = licenseeElement.GetStringValue(XmlLicenseTag.IdTag);
			licensee.Name = licenseeElement.GetStringValue(XmlLicenseTag.NameTag);
			licensee.Company = licenseeElement.GetStringValue(XmlLicenseTag.CompanyTag);
			licensee.Url = licenseeElement.GetStringValue(XmlLicenseTag.UrlTag);
			licensee.ContactInfo = licenseeElement.GetStringValue(XmlLicenseTag.ContactInfoTag);
			licensee.Data = licenseeElement.GetByteArray(XmlLicenseTag.DataTag);

			license.Licensee = licensee;
		}

		/// <summary>
		/// Helper function to parse Product node
		/// </summary>
		/// <param name="productNode">License xml node containing the product</param>
		/// <param name="license">License instance to fill the parsing data</param>
		private void ParseProduct(XElement productNode, XmlLicense license)
		{
            var productElement = productNode.Element(XmlLicenseTag.ProductTag);
            if (productElement == null)
                return;

			Product product = new Product();
			product.Id = productElement.GetStringValue(XmlLicenseTag.IdTag);
			product.Name = productElement.GetStringValue(XmlLicenseTag.NameTag);
			product.Version = productElement.GetStringValue(XmlLicenseTag.VersionTag);
			product.Url = productElement.GetStringValue(XmlLicenseTag.UrlTag);
			product.Copyright = productElement.GetStringValue(XmlLicenseTag.CopyrightTag);
			product.Description = productElement.GetTextValue(XmlLicenseTag.DescriptionTag);

			license.Product = product;
		}

        /// <summary>
        /// Helper function to read a date value
        /// </summary>
        /// <param name="node">Xml node containing the date</param>
        /// <param name="tagName">Name of the date element</param>
        /// <returns>Date value, if any</returns>
        private DateTime? ParseDateTime(XElement node, string tagName)
        {
            return node.GetDateTimeValue(tagName);
        }

        /// <summary>
        /// Helper function to parse Components node
        /// </summary>
        /// <param name="componentNode">Xml node to parse</param>
        /// <param name="components">Collection to fill with the parsing data</param>
        private void ParseComponents(XElement componentNode, ICollection<string> components)
        {
            var componentsElement = componentNode.Element(XmlLicenseTag.ComponentsTag);
            if (componentsElement == null)
                return;

            foreach (var node in componentsElement.Elements())
            {
                if (node.Value != null)
                    components.Add(node.Value);
            }
        }

        /// <summary>
        /// Helper function to parse Assemblies node
        /// </summary>
        /// <param name="assembliesNode">Xml node to parse</param>
        /// <param name="assemblies">Collection to fill with the parsing data</param>
        private void ParseAssemblies(XElement assembliesNode, ICollection<string> assemblies)
        {
            foreach (var node in assembliesNode.Descendants(XmlLicenseTag.AssemblyTag))
            {
                AssemblyData assemblyData = new AssemblyData();
                assemblyData.AssemblyName = node.GetStringValue(XmlLicenseTag.AssemblyNameTag);
                assemblyData.Version = node.GetStringValue(XmlLicenseTag.VersionTag);
                assemblyData.Culture = node.GetStringValue(XmlLicenseTag.CultureTag);
                assemblyData.PublicKeyToken = node.GetStringValue(XmlLicenseTag.PublicKeyTokenTag);

                assemblies.Add(assemblyData.ToString());
            }

        }
        
        /// <summary>
        /// Helper function to parse Features node
        /// </summary>
        /// <param name="featuresNode">Xml node to parse</param>
        /// <param name="features">Collection to fill with the parsing data</param>
        private void ParseFeatures(XElement featuresNode, ICollection<Feature> features)
		{
            var featuresElement = featuresNode.Element(XmlLicenseTag.FeaturesTag);
            if (featuresElement == null)
                return;

            foreach (var node in featuresElement.Elements())
			{
                string name = node.GetStringValue(XmlLicenseTag.FeatureNameTag);
                if (string.IsNullOrEmpty(name))
                    throw new InvalidOperationException("'Name' attribute of feature is required.");

                var feature = m_factory.CreateFeature(name);
                feature.Id = node.GetStringValue(XmlLicenseTag.IdTag);
                feature.ExpireDate = node.GetDateTimeValue(XmlLicenseTag.ExpireDateTag);
                feature.Description = node.GetTextValue(XmlLicenseTag.DescriptionTag);
                feature.Data = node.GetByteArray(XmlLicenseTag.DataTag);
                feature.Key = node.GetByteArray(XmlLicenseTag.KeyTag);
				features.Add(feature);
			}
		}

        /// <summary>
        /// Helper function to parse Fields node
        /// </summary>
        /// <param name="fieldsNode">Xml node to parse</param>
        /// <param name="fields">Collection to fill with the parsing data</param>
        private void ParseFields(XElement fieldsNode, ICollection<Field> fields)
        {
            var fieldsElement = fieldsNode.Element(XmlLicenseTag.FieldsTag);
            if (fieldsElement == null)
                return;

            foreach (var node in fieldsElement.Elements())
			{
                string name = node.GetStringValue(XmlLicenseTag.FieldNameTag);
                if (string.IsNullOrEmpty(name))
                    throw new InvalidOperationException("'Name' attribute of field is required.");

                var field = m_factory.CreateField(name);
                field.Id = node.GetStringValue(XmlLicenseTag.IdTag);
                field.Value = node.Value;
				fields.Add(field);
			}
		}

        /// <summary>
        /// Helper function to parse Restrictions node
        /// </summary>
        /// <param name="restrictionsNode">Xml node to parse</param>
        /// <param name="restrictions">Collection to fill with the parsing data</param>
        private void ParseRestrictions(XElement restrictionsNode, ICollection<Restriction> restrictions)
		{
            var restrictionsElement = restrictionsNode.Element(XmlLicenseTag.RestrictionsTag);
            if (restrictionsElement == null)
                return;

            foreach (var node in restrictionsElement.Descendants(XmlLicenseTag.RestrictionTag))
			{
				Restriction restriction = ParseRestriction(node);
				if (restriction != null)
				{
					restriction.Id = node.GetStringValue(XmlLicenseTag.IdTag);
					restriction.ExpireDate = node.GetDateTimeValue(XmlLicenseTag.ExpireDateTag);
					restrictions.Add(restriction);
				}
			}
		}

		/// <summary>
		/// Helper function to parse Restriction node
		/// </summary>
		/// <param name="restrictionNode">Xml node to parse</param>
		/// <returns>Restriction isntance</returns>
		private Restriction ParseRestriction(XElement restrictionNode)
		{
			XAttribute typeAttribute = restrictionNode.Attribute(XName.Get(XmlLicenseTag.TypeAttribute, XmlLicenseTag.XsiSchemaNamespace));

            if (typeAttribute == null)
				throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);

            string typeStr = typeAttribute.Value;
			
			Restriction restriction = m_factory.CreateRestriction(typeStr);

			if (restriction == null)
				throw new TorsavexLicenseException(string.Format("Unable to instantiate restriction of type {0}", typeStr));

			ILicenseSerializable serializable = restriction as ILicenseSerializable;
			if (serializable == null)
				serializable = RestrictionSerializer.Create(restriction);

			if (serializable != null)
			{
				using (XmlReader reader = restrictionNode.CreateReader())
				{
			        serializable.Read(reader);
				}
			}

			return restriction;
		}


        /// <summary>
        /// Helper to find the signature element of the given node
        /// </summary>
        /// <param name="xmlNode">Node containing the signature</param>
        /// <returns>Signature element, or null if not found</returns>
        public static XElement GetSignatureNode(XElement xmlNode)
        {
            if (xmlNode == null)
                return null;

            var sigEle = xmlNode.Element(XmlLicenseTag.SignatureTag);
            if (sigEle == null)
                sigEle = xmlNode.Element(XName.Get(XmlLicenseTag.SignatureTag, XmlDigitalSignature.XmlDSigNamespace));
            return sigEle;
        }

		/// <summary>
		/// Internal helper to parse xml signature
		/// </summary>
		/// <param name="document">signed license document</param>
		private void ParseSignature(XDocument document)
		{
            XmlDigitalSignature signature = XmlDigitalSignature.CreateFromSignedXml(document.ToString());
            m_signatureProvider = signature;
            m_signatureValue = signature.SignatureValue;
		}

		// Parses the custom signature format used by license xml from previous versions.
		// New license xml uses the standard xml digital signature, see <see cref="ParseSignature" />.
		/// <summary>
		/// Internal helper to parse signature xml from previous versions.
		/// </summary>
		/// <param name="xmlNode">signature xml node</param>
		private void ParseCustomXmlSignature(XElement xmlNode)
		{
			var infoNode = xmlNode.Element(XmlLicenseTag.SignatureInfoTag);
			if (infoNode == null)
				return;

			string xmlSigTypeValue = infoNode.GetStringValue(XmlLicenseTag.SignatureTypeTag);
            if (xmlSigTypeValue == null)
            {
				throw new TorsavexLicenseException("Missing signature type.");
            }
			ISignatureProvider provider = this.CreateSignatureProvider(xmlSigTypeValue);
			if (provider == null)
			{
				throw new NotSupportedException(string.Format("Error: Unsupported signature type '{0}'", xmlSigTypeValue));
			}
            using (var reader = xmlNode.CreateReader())
            {
                XmlLicenseParser.ReadSignature(provider, reader);
            }

			m_signatureProvider = provider;

            // Get signature value
            var ele = xmlNode.Element(XmlLicenseTag.ValueTag);
            if (ele != null)
            {
                m_signatureValue = Convert.FromBase64String(ele.Value);
            }
        }
        #endregion

        #region Private Helper Methods (Call into Factory)
        /// <summary>
        /// Helper function to create digital signature provider instance from type string.
        /// </summary>
        /// <param name="xmlSigTypeValue">Type string</param>
        /// <returns></returns>
        private ISignatureProvider CreateSignatureProvider(string xmlSigTypeValue)
		{
			return m_factory.CreateSignatureProvider(xmlSigTypeValue);
		} 

        #region static helper methods
        /// <summary>
        /// Helper function to read signature data.
        /// </summary>
        /// <param name="provider">signature provider</param>
        /// <param name="reader">xml reader contains signature xml</param>
        private static void ReadSignature(ISignatureProvider provider, XmlReader reader)
		{
			ILicenseSerializable serializable = provider as ILicenseSerializable;

			if (serializable != null)
				serializable.Read(reader);
		} 	
        #endregion


        #endregion

        #region private field
        /// <summary>
        /// Licenses loaded from xml
        /// </summary>
        private List<ILicense> m_licenseList;

		/// <summary>
		/// Signature provider.
		/// </summary>
		private ISignatureProvider m_signatureProvider;

		/// <summary>
		/// License factory.
		/// </summary>
		private ILicenseFactory m_factory;

		/// <summary>
		/// Signature value.
		/// </summary>
		private byte[] m_signatureValue;

		/// <summary>
		/// Last loaded xml document.
		/// </summary>
		private XDocument m_document;

		#endregion
	}
}
