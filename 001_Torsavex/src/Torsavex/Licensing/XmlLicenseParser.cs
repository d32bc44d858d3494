/*
 * Parses license XML into XmlLicense objects and reads an optional signature that goes with them.
 * Parse loads the text into an XDocument, and ReadLicenses fills the shared license list from
 * every matching element. ReadLicense builds each license from helper readers, which create
 * fields, features, restrictions and signature providers through the injected
 * LicenseObjectFactory. After the licenses are read, FindSignatureElement looks for a signature
 * under the root: one in the XML-DSig namespace is handed to XmlDigitalSignature, and any other is
 * read through a named provider. Results are exposed through Licenses, Signature,
 * SignatureProvider and Document once Parse returns.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
  sealed class XmlLicenseParser : ILicenseParser
  {
    /// <summary>
    /// Set only when a signature element is read, and Parse does not reset it, so a later document
    /// without a signature leaves the earlier provider in place; signature below behaves the same
    /// way.
    /// </summary>
    private ISignatureProvider signatureProvider;
    private LicenseObjectFactory factory;
    /// <summary>
    /// Created once in the constructor and reused: each ReadLicenses clears it, so the list handed
    /// out by Licenses is the live instance and changes on the next Parse.
    /// </summary>
    private List<ILicense> licenses;
    private byte[] signature;
    private XDocument document;

    public ISignatureProvider SignatureProvider { get { return signatureProvider; } }
    public byte[] Signature { get { return signature; } }
    public XDocument Document { get { return document; } }

    public XmlLicenseParser(LicenseObjectFactory licenseFactory)
    {
      // The factory is required because fields, features, restrictions and signature providers are
      // all created through it.
      if (licenseFactory == null)
        throw new ArgumentNullException(StringTable.Get("", 63502));

      licenses = new List<ILicense>();
      factory = licenseFactory;
    }

    public IList<ILicense> Licenses
    {
      get { return licenses; }
    }

    IEnumerable<ILicense> ILicenseParser.Licenses
    {
      get { return licenses; }
    }

    public void Parse(string xml)
    {
      if (xml == null)
        throw new ArgumentNullException(StringTable.Get("", 59699));

      try
      {
        XDocument parsed = XDocument.Parse(xml, LoadOptions.None);

        // The document is stored only after ReadLicenses returns, so if reading throws, Document
        // keeps its value from the earlier successful Parse, while the license list may hold the
        // licenses completed before the failure.
        ReadLicenses(parsed, xml);
        document = parsed;
      }
      catch (Exception ex)
      {
        // License exceptions raised by the readers pass through unchanged. Anything else, such as
        // an XML syntax error, the InvalidOperationException for a nameless field or a
        // FormatException from bad Base64, goes through LicenseExceptions.Instance.Wrap, and its
        // result is thrown.
        if (ex is TorsavexLicenseException)
          throw;

        throw LicenseExceptions.Instance.Wrap(ex);
      }
    }

    private void ReadLicenses(XDocument doc, string xml)
    {
      licenses.Clear();

      // Descendants matches license elements at any depth, so nested or wrapped licenses are all
      // collected in document order.
      foreach (XElement licenseElement in doc.Descendants((XName)StringTable.Get("", 58451)))
      {
        XmlLicense license = ReadLicense(licenseElement, xml);
        licenses.Add(license);
      }

      // The signature is looked for only as a direct child of the root, after all licenses are
      // read.
      XElement signatureElement = FindSignatureElement(doc.Root);
      if (signatureElement == null)
        return;

      if (signatureElement.Name.NamespaceName == XmlDigitalSignature.XmlDSigNamespace)
      {
        ReadXmlSignature(doc);
      }
      else
      {
        ReadSignature(signatureElement);
      }
    }

		private XmlLicense ReadLicense(XElement element, string xml)
		{
        // Every license is given the whole XML text, not just its own element.
        XmlLicense license = new XmlLicense(xml);

        license.Id = XmlValues.ReadString(element, StringTable.Get("", 57617));
        license.Type = XmlValues.ReadString(element, StringTable.Get("", 63223));
        license.Sites = XmlValues.ReadList(element, StringTable.Get("", 60721));
        license.IssueDate = ReadDate(element, StringTable.Get("", 62647));
        license.ExpireDate = ReadDate(element, StringTable.Get("", 61157));
        license.SupportExpireDate = ReadDate(element, StringTable.Get("", 60674));
        ReadLicensee(element, license);
        ReadProduct(element, license);
        ReadAssemblies(element, license.Assemblies);
        ReadComponents(element, license.Components);
        ReadRestrictions(element, license.Restrictions);
        ReadFeatures(element, license.Features);
        ReadFields(element, license.Fields);
				
			return license;
		}

    private void ReadLicensee(XElement element, XmlLicense license)
    {
      XElement licenseeElement = element.Element((XName)StringTable.Get("", 57690));
      if (licenseeElement != null)
      {
        Licensee licensee = new Licensee();

        licensee.Id = XmlValues.ReadString(licenseeElement, StringTable.Get("", 58398));
        licensee.Name = XmlValues.ReadString(licenseeElement, StringTable.Get("", 57907));
        licensee.Company = XmlValues.ReadString(licenseeElement, StringTable.Get("", 62759));
        licensee.Url = XmlValues.ReadString(licenseeElement, StringTable.Get("", 59501));
        licensee.ContactInfo = XmlValues.ReadString(licenseeElement, StringTable.Get("", 61970));
        licensee.Data = XmlValues.ReadData(licenseeElement, StringTable.Get("", 57594));

          license.Licensee = licensee;
      }
    }

    private void ReadProduct(XElement element, XmlLicense license)
    {
      XElement productElement = element.Element((XName)StringTable.Get("", 58336));
      if (productElement != null)
      {
        Product product = new Product();

        product.Id = XmlValues.ReadString(productElement, StringTable.Get("", 62404));
        product.Name = XmlValues.ReadString(productElement, StringTable.Get("", 60545));
        product.Version = XmlValues.ReadString(productElement, StringTable.Get("", 62068));
        product.Url = XmlValues.ReadString(productElement, StringTable.Get("", 60320));
        product.Copyright = XmlValues.ReadString(productElement, StringTable.Get("", 58933));
        product.Description = XmlValues.ReadText(productElement, StringTable.Get("", 58623));

        license.Product = product;
      }
    }

    private DateTime? ReadDate(XElement element, string name)
    {
      return XmlValues.ReadDate(element, name);
    }

    private void ReadAssemblies(XElement element, ICollection<string> assemblies)
    {
      AssemblyDescriptor descriptor = default;

      // Descendants finds assembly elements at any depth below the license. Each one is flattened
      // to its descriptor's string form, so the collection holds strings, not descriptors.
      foreach (XElement assemblyElement in element.Descendants((XName)StringTable.Get("", 57869)))
      {
        descriptor = new AssemblyDescriptor();
        descriptor.Version = XmlValues.ReadString(assemblyElement, StringTable.Get("", 61725));
        descriptor.PublicKeyToken = XmlValues.ReadString(assemblyElement, StringTable.Get("", 59692));
        descriptor.Culture = XmlValues.ReadString(assemblyElement, StringTable.Get("", 63207));
        descriptor.Name = XmlValues.ReadString(assemblyElement, StringTable.Get("", 62604));

        assemblies.Add(descriptor.ToString());
      }
    }

    private void ReadComponents(XElement element, ICollection<string> components)
    {
      XElement componentsElement = element.Element((XName)StringTable.Get("", 58714));
      if (componentsElement != null)
      {
        // Every direct child counts as a component whatever its name, and its Value is the
        // concatenated text of the element and all its descendants.
        foreach (XElement componentElement in componentsElement.Elements())
        {
          if (componentElement.Value != null)
            components.Add(componentElement.Value);
        }
      }
    }

    private void ReadRestrictions(XElement element, ICollection<Restriction> restrictions)
    {
      XElement restrictionsElement = element.Element((XName)StringTable.Get("", 62075));
      if (restrictionsElement != null)
      {
        // Restrictions / Limitations.
        foreach (XElement restrictionElement in restrictionsElement.Descendants((XName)StringTable.Get("", 57362)))
        {
          Restriction restriction = CreateRestriction(restrictionElement);
          if (restriction != null)
          {
            // Id and ExpireDate are assigned after the serializer has read the element, so these
            // values replace anything the serializer set for them.
            restriction.Id = XmlValues.ReadString(restrictionElement, StringTable.Get("", 58630));
            restriction.ExpireDate = XmlValues.ReadDate(restrictionElement, StringTable.Get("", 63061));

            restrictions.Add(restriction);
          }
        }
      }
    }

    private void ReadFields(XElement element, ICollection<Field> fields)
    {
      XElement fieldsElement = element.Element((XName)StringTable.Get("", 57485));
      if (fieldsElement != null)
      {
        // Every direct child is treated as a field. A child without a name value aborts the whole
        // parse, and Parse wraps the resulting InvalidOperationException.
        foreach (XElement fieldElement in fieldsElement.Elements())
        {
          string name = XmlValues.ReadString(fieldElement, StringTable.Get("", 60380));

          if (string.IsNullOrEmpty(name))
            throw new InvalidOperationException(StringTable.Get("", 58280));

          Field field = factory.CreateField(name);

          field.Id = XmlValues.ReadString(fieldElement, StringTable.Get("", 61228));
          // The field's value is the element's full text content, not an attribute.
          field.Value = fieldElement.Value;

          fields.Add(field);
        }
      }
    }

    private void ReadFeatures(XElement element, ICollection<Feature> features)
    {
      XElement featuresElement = element.Element((XName)StringTable.Get("", 58278));
      if (featuresElement != null)
      {
        // Features follow the same rule as fields: any direct child is a feature, and a missing or
        // empty name stops the parse.
        foreach (XElement featureElement in featuresElement.Elements())
        {
          string name = XmlValues.ReadString(featureElement, StringTable.Get("", 60140));

          if (string.IsNullOrEmpty(name))
            throw new InvalidOperationException(StringTable.Get("", 57700));

          Feature feature = factory.CreateFeature(name);

          feature.Id = XmlValues.ReadString(featureElement, StringTable.Get("", 62245));
          feature.ExpireDate = XmlValues.ReadDate(featureElement, StringTable.Get("", 57534));
          feature.Description = XmlValues.ReadText(featureElement, StringTable.Get("", 58632));
          feature.Data = XmlValues.ReadData(featureElement, StringTable.Get("", 59169));
          feature.Key = XmlValues.ReadData(featureElement, StringTable.Get("", 60904));

          features.Add(feature);
        }
      }
    }

    private Restriction CreateRestriction(XElement element)
    {

      // The type attribute is looked up by local name plus namespace, so an unqualified attribute
      // with the same local name does not match and yields BadRestrictionFormat.
      var typeAttribute = element.Attribute(XName.Get(StringTable.Get("", 59350), StringTable.Get("", 57724)));
      if (typeAttribute == null)
        throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);

      string typeName = typeAttribute.Value;

      // The factory receives the element's full XML text along with the type name.
      Restriction restriction = factory.CreateRestriction(typeName, element.ToString());
      if (restriction == null)
        throw new TorsavexLicenseException(string.Format(StringTable.Get("", 61703), typeName));

      // A restriction that reads itself is preferred. Otherwise a serializer registered for it is
      // tried, and if neither exists the restriction is returned as the factory built it.
      ILicenseSerializable serializable = restriction as ILicenseSerializable;
      if (serializable == null)
        serializable = RestrictionSerializers.GetSerializer(restriction);

      if (serializable != null)
      {
        using (var reader = element.CreateReader())
        {
          serializable.Read(reader);
        }
      }

			return restriction;
    }

    public static XElement FindSignatureElement(XElement root)
    {
      if (root == null)
        return null;

      // For example, a root that holds both forms yields the unqualified one, because the
      // namespaced lookup runs only when the first lookup returns null.
      XElement signatureElement = root.Element((XName)StringTable.Get("", 57927)); // Try w/o namespace.
      if (signatureElement == null)
        signatureElement = root.Element(XName.Get(StringTable.Get("", 57927), XmlDigitalSignature.XmlDSigNamespace));

      return signatureElement;
    }

    private void ReadXmlSignature(XDocument doc)
    {
      // Retrieve signature.
      XmlDigitalSignature xmlSignature = XmlDigitalSignature.CreateFromSignedXml(doc.ToString());

      // The XML-DSig object itself becomes the provider, and its SignatureValue is exposed as
      // Signature.
      signatureProvider = xmlSignature;
      signature = xmlSignature.SignatureValue;
    }

    private void ReadSignature(XElement signatureElement)
    {
      // Find signature.
      XElement providerElement = signatureElement.Element((XName)StringTable.Get("", 58762));
      // Without a provider element nothing is recorded, not even a signature value that may be
      // present.
      if (providerElement == null)
        return;

      string providerName = XmlValues.ReadString(providerElement, StringTable.Get("", 61963));
      // A provider element without its name is a license error, while a name the factory cannot
      // map to a provider is reported as NotSupportedException.
      if (providerName == null)
        throw new TorsavexLicenseException(StringTable.Get("", 57952));

      var provider = CreateSignatureProvider(providerName);
      if (provider == null)
        throw new NotSupportedException(string.Format(StringTable.Get("", 61787), providerName));

      // The provider reads its settings from a reader over the whole signature element, not just
      // the provider element.
      using (var reader = signatureElement.CreateReader())
      {
        ReadSignatureProvider(provider, reader);
      }

      signatureProvider = provider;


      XElement valueElement = signatureElement.Element((XName)StringTable.Get("", 57599));
      if (valueElement != null)
      {
        // Convert.FromBase64String throws FormatException on malformed text. The value element is
        // optional, so a provider can be set while Signature keeps its earlier value.
        signature = Convert.FromBase64String(valueElement.Value);
      }
    }

    private ISignatureProvider CreateSignatureProvider(string providerName)
    {
      return factory.CreateSignatureProvider(providerName);
    }

    private static void ReadSignatureProvider(ISignatureProvider provider, XmlReader reader)
    {
      // Providers that do not implement ILicenseSerializable are used as the factory created them,
      // with no settings read.
      ILicenseSerializable serializable = provider as ILicenseSerializable;
      if (serializable != null)
      {
        serializable.Read(reader);
      }
    }
  }
}
