/*
 * Reads an XML license document into license objects and an optional signature, using a
 * LicenseFactory to create the fields, features, restrictions and signature providers that appear
 * in it. Load parses the text, and ParseXml clears the license list and builds one XmlLicense for
 * each License element at any depth. It then looks for a Signature child of the root and reads it
 * either as an XML digital signature over the whole document or as a provider-specific block.
 * Results stay in the instance's fields and are exposed through the ILicenseSet properties.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Torsavex.Licensing;

#region LicenseFileReader
internal sealed class LicenseFileReader : ILicenseSet
{
   /// <summary>
   /// Live list returned by both Licenses properties, so callers see and can change the same
   /// instance that each Load refills.
   /// </summary>
   private readonly List<ILicense> m_licenses;
   /// <summary>
   /// Factory used to resolve names and type strings found in the XML into concrete field, feature,
   /// restriction and signature provider objects.
   /// </summary>
   private readonly LicenseFactory m_decoder;

   public LicenseFileReader(LicenseFactory decoder)
   {
      if (decoder == null)
         throw new ArgumentNullException("decoder");

      m_licenses = new List<ILicense>();
      m_decoder = decoder;
   }

   #region ILicenseSet Members
   public ISignatureProvider SignatureProvider
   {
      get
      {
         return m_signer;
      }
   }
   /// <summary>
   /// Neither m_signer nor m_signatureValue is reset when parsing starts, so a document without a
   /// signature keeps the values from an earlier Load.
   /// </summary>
   private ISignatureProvider m_signer;

   public byte[] SignatureBytes
   {
      get
      {
         return m_signatureValue;
      }
   }
   private byte[] m_signatureValue;

   public XDocument Document
   {
      get
      {
         return m_signedXml;
      }
   }
   /// <summary>
   /// Assigned only after ParseXml returns, so a failed Load leaves the previous document here even
   /// though the license list has been cleared.
   /// </summary>
   private XDocument m_signedXml;

   public IList<ILicense> Licenses
   {
      get
      {
         return m_licenses;
      }
   }

   IEnumerable<ILicense> ILicenseSet.Licenses
   {
      get
      {
         return m_licenses;
      }
   }
   #endregion

   #region ILicenseSet Members
   /// <summary>
   /// Exceptions of type TorsavexLicenseException pass through unchanged; any other failure,
   /// including XML syntax errors, the InvalidOperationException from nameless fields or features,
   /// NotSupportedException and base64 errors, is wrapped as a BadFormat license exception.
   /// </summary>
   public void Load(string xml)
   {
      if (xml == null)
         throw new ArgumentNullException("xml");

      try
      {
         var doc = XDocument.Parse(xml, LoadOptions.None);

         ParseXml(doc, xml);
         m_signedXml = doc;
      }
      catch (Exception ex)
      {
         if (ex is TorsavexLicenseException)
            throw;
         else
            throw LicenseResults.BadFormat.CreateException(ex);
      }
   }
   #endregion

   #region Private Methods
   private void ParseXml(XDocument doc, String sourceXml)
   {
      m_licenses.Clear();

      // Descendants matches License elements at any depth, and the licenses are added in document
      // order.
      foreach (var element in doc.Descendants("License"))
      {
         var license = ParseXmlLicense(element, sourceXml);
         m_licenses.Add(license);
      }

      var rootLicense = FindSignatureElement(doc.Root);
      if (rootLicense == null)
         return;

      // A Signature element in the digital-signature namespace means the whole document is
      // verified as signed XML; an unqualified one is read by a provider chosen by its Id.
      if (rootLicense.Name.NamespaceName == XmlDigitalSignature.SignatureNamespace)
         ParseXmlSignature(doc);
      else
         ParseXmlSignature(rootLicense);
   }

   private XmlLicense ParseXmlLicense(XElement element, string sourceXml)
   {
      // Each license keeps the complete source text, not just the text of its own element.
      var license = new XmlLicense(sourceXml);

      license.Id = DataHelpers.GetAttributeValue(element, "Id");
      license.Type = DataHelpers.GetAttributeValue(element, "Type");
      license.IssueDate = GetDateValue(element, "IssueDate");
      license.ExpireDate = GetDateValue(element, "ExpireDate");
      license.SupportExpireDate = GetDateValue(element, "SupportExpireDate");
      ParseLicenseLicensee(element, license);
      ParseLicenseProduct(element, license);
      ParseLicenseAssemblies(element, license.Assemblies);
      ParseLicenseComponents(element, license.Components);
      ParseLicenseRestrictions(element, license.Restrictions);
      ParseLicenseFeatures(element, license.Features);
      ParseLicenseFields(element, license.Fields);

      return license;
   }

   private void ParseLicenseProduct(XElement element, XmlLicense license)
   {
      var product = element.Element("Product");
      if (product == null)
         return;

      var result = new Product();
      result.Id = DataHelpers.GetAttributeValue(product, "Id");
      result.Name = DataHelpers.GetAttributeValue(product, "Name");
      result.Version = DataHelpers.GetAttributeValue(product, "Version");
      result.Url = DataHelpers.GetAttributeValue(product, "Url");
      result.Copyright = DataHelpers.GetAttributeValue(product, "Copyright");
      result.Description = DataHelpers.GetElementValue(product, "Description");

      license.Product = result;
   }

   private void ParseLicenseLicensee(XElement element, XmlLicense license)
   {
      var licensee = element.Element("Licensee");
      if (licensee == null)
         return;

      var result = new Licensee();
      result.Id = DataHelpers.GetAttributeValue(licensee, "Id");
      result.Name = DataHelpers.GetAttributeValue(licensee, "Name");
      result.Company = DataHelpers.GetAttributeValue(licensee, "Company");
      result.Url = DataHelpers.GetAttributeValue(licensee, "Url");
      result.ContactInfo = DataHelpers.GetAttributeValue(licensee, "ContactInfo");
      result.Data = DataHelpers.GetElementBytes(licensee, "Data");

      license.Licensee = result;
   }

   private DateTime? GetDateValue(XElement element, string name)
   {
      return DataHelpers.GetAttributeDateTime(element, name);
   }

   private void ParseLicenseRestrictions(XElement element, ICollection<Restriction> restrictions)
   {
      var elem = element.Element("Restrictions");
      if (elem == null)
         return;

      // After ParseRestriction has read the element, Id and ExpireDate are set from attributes,
      // replacing any values the restriction's Read assigned to them.
      foreach (var rest in elem.Descendants("Restriction"))
      {
         var restriction = ParseRestriction(rest);
         if (restriction == null)
            continue;

         restriction.Id = DataHelpers.GetAttributeValue(rest, "Id");
         restriction.ExpireDate = DataHelpers.GetAttributeDateTime(rest, "ExpireDate");

         restrictions.Add(restriction);
      }
   }

   private void ParseLicenseComponents(XElement element, ICollection<String> components)
   {
      var elem = element.Element("Components");
      if (elem == null)
         return;

      foreach (var component in elem.Elements())
      {
         // XElement.Value gives an empty string for an element with no text, so empty child
         // elements still add an empty entry.
         if (component.Value != null)
            components.Add(component.Value);
      }
   }

   private void ParseLicenseAssemblies(XElement element, ICollection<String> assemblies)
   {
      // Assembly elements are matched at any depth under the license. Each one becomes a
      // ConnectionSettings filled from four attributes, and its ToString text is what gets stored.
      foreach (var assembly in element.Descendants("Assembly"))
      {
         var settings = new ConnectionSettings();
         settings.DataSource = DataHelpers.GetAttributeValue(assembly, StringTable3.GetString(1));
         settings.UserId = DataHelpers.GetAttributeValue(assembly, StringTable3.GetString(9));
         settings.Password = DataHelpers.GetAttributeValue(assembly, StringTable3.GetString(49));
         settings.Database = DataHelpers.GetAttributeValue(assembly, StringTable3.GetString(26));

         assemblies.Add(settings.ToString());
      }
   }

   private void ParseLicenseFields(XElement element, ICollection<Field> fields)
   {
      var elem = element.Element(StringTable3.GetString(91));
      if (elem == null)
         return;

      // Every child element becomes a field created by the factory from its name attribute; a
      // missing or empty name stops the whole load.
      foreach (var field in elem.Elements())
      {
         var name = DataHelpers.GetAttributeValue(field, StringTable3.GetString(82));
         if (String.IsNullOrEmpty(name))
            throw new InvalidOperationException(StringTable3.GetString(431));

         var f = m_decoder.CreateField(name);
         f.Id = DataHelpers.GetAttributeValue(field, StringTable3.GetString(437));
         f.Value = field.Value;

         fields.Add(f);
      }
   }

   private void ParseLicenseFeatures(XElement element, ICollection<Feature> features)
   {
      var elem = element.Element("Features");
      if (elem == null)
         return;

      foreach (var feature in elem.Elements())
      {
         // The Id attribute is used both as the factory key and as the feature's Id.
         var name = DataHelpers.GetAttributeValue(feature, "Id");
         if (String.IsNullOrEmpty(name))
            throw new InvalidOperationException("A name value is required");

         var f = m_decoder.CreateFeature(name);
         f.Id = DataHelpers.GetAttributeValue(feature, "Id");
         f.ExpireDate = DataHelpers.GetAttributeDateTime(feature, StringTable3.GetString(486));
         f.Description = DataHelpers.GetElementValue(feature, StringTable3.GetString(497));
         f.Data = DataHelpers.GetElementBytes(feature, StringTable3.GetString(509));
         f.Key = DataHelpers.GetElementBytes(feature, StringTable3.GetString(501));

         features.Add(f);
      }
   }

   private Restriction ParseRestriction(XElement element)
   {
      // The Type attribute must be in the namespace from string-table entry 478; an unqualified
      // Type attribute is not found.
      var attr = element.Attribute(XName.Get("Type", StringTable3.GetString(478)));
      if (attr == null)
         throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);

      var type = attr.Value;
      var serializer = m_decoder.CreateRestriction(type, element.ToString());
      if (serializer == null)
         throw new TorsavexLicenseException(String.Format("Restriction {0} was not found", type));

      // If the factory's object does not implement ILicenseSerializable, MarshalReadableOnly may
      // supply a reader. When neither gives one, the restriction is returned without reading the
      // element.
      var impl = serializer as ILicenseSerializable;
      if (impl == null)
         impl = serializer.MarshalReadableOnly();

      if (impl != null)
      {
         using (var reader = element.CreateReader())
         {
            impl.Read(reader);
         }
      }

      return serializer;
   }

   /// <summary>
   /// The unqualified Signature child is checked first, so it wins when both forms are present. A
   /// null element returns null.
   /// </summary>
   public static XElement FindSignatureElement(XElement content)
   {
      if (content == null)
         return null;

      var value = content.Element("Signature");
      if (value == null)
         value = content.Element(XName.Get("Signature", XmlDigitalSignature.SignatureNamespace));

      return value;
   }

   private void ParseXmlSignature(XDocument doc)
   {
      // The whole document is serialized back to text so XmlDigitalSignature can process the
      // signed XML as a unit.
      var signatureObject = XmlDigitalSignature.CreateFromSignedXml(doc.ToString());

      m_signer = signatureObject;
      m_signatureValue = signatureObject.SignatureValue;
   }

   private void ParseXmlSignature(XElement element)
   {
      // The element passed in is the Signature element itself, so this looks one level further
      // down; if that child is absent, nothing is set and the method returns.
      var signatureElement = element.Element(StringTable3.GetString(365));
      if (signatureElement == null)
         return;

      var id = DataHelpers.GetAttributeValue(signatureElement, "Id");
      // Only a missing Id attribute throws here; an empty Id is passed on to the factory.
      if (id == null)
         throw new TorsavexLicenseException(StringTable3.GetString(380));

      var provider = CreateSignatureProvider(id);
      if (provider == null)
         throw new NotSupportedException(String.Format("Signature {0} is not supported", id));

      // The provider reads the entire Signature element, not just the child that supplied the Id.
      using (var reader = element.CreateReader())
      {
         ReadSignatureProvider(provider, reader);
      }

      m_signer = provider;

      // The payload text is base64-decoded into the signature bytes; invalid base64 throws and
      // Load wraps it as BadFormat.
      var signature = element.Element("payload");
      if (signature != null)
         m_signatureValue = Convert.FromBase64String(signature.Value);
   }

   private ISignatureProvider CreateSignatureProvider(String id)
   {
      return m_decoder.CreateSignatureProvider(id);
   }

   /// <summary>
   /// Providers that do not implement ILicenseSerializable are used as created, without reading
   /// anything from the XML.
   /// </summary>
   private static void ReadSignatureProvider(ISignatureProvider provider, System.Xml.XmlReader reader)
   {
      var impl = provider as ILicenseSerializable;
      if (impl != null)
         impl.Read(reader);
   }
   #endregion
}
#endregion
