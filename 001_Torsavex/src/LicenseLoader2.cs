using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Torsavex.Licensing;

/// <summary>
/// Loads licenses from an XML text buffer.
/// </summary>
internal sealed class LicenseLoader2 : ILicenseContainer {
    private ISignatureProvider m_signatureProvider;
    private LicenseContext m_context;
    private List<ILicense> m_licenses;
    private byte[] m_signatureHash;
    private XDocument m_rootXml;

    #region Properties

    /// <summary>
    /// The signature provider or null.
    /// </summary>
    public ISignatureProvider SignatureProvider { get { return m_signatureProvider; } }

    public byte[] SignatureValue { get { return m_signatureHash; } }

    /// <summary>
    /// Gets the loaded xml document.
    /// </summary>
    public XDocument LicenseDocument { get { return m_rootXml; } }

    /// <summary>
    /// Gets the licenses read from the document.
    /// </summary>
    public IList<ILicense> Licenses { get { return m_licenses; } }

    IEnumerable<ILicense> ILicenseContainer.Licenses { get { return m_licenses; } }

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseLoader2"/> class.
    /// </summary>
    /// <param name="context">The license context.</param>
    /// <exception cref="System.ArgumentNullException">SecureLicenseManager</exception>
    public LicenseLoader2(LicenseContext context) {
        if (context == null) throw new ArgumentNullException("SecureLicenseManager");
        m_licenses = new List<ILicense>();
        m_context = context;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Loads the licenses from the specified XML text.
    /// </summary>
    /// <param name="xml">The XML.</param>
    /// <exception cref="System.ArgumentNullException">fileName</exception>
    public void Load(string xml) {
        if (xml == null) throw new ArgumentNullException("fileName");

        try {
            XDocument doc = XDocument.Parse(xml, LoadOptions.None);

            ReadLicensesFromXmlDigitalSignature(doc, xml);
            m_rootXml = doc;
        } catch (Exception e) {
            if (e is TorsavexLicenseException) throw;
            throw ExceptionTranslator.ExceptionWrapper.Wrap(e);
        }
    }

    /// <summary>
    /// Reads licenses from an XmlDigitalSignature enveloped file.
    /// </summary>
    /// <param name="doc">The doc.</param>
    /// <param name="xml">The license text.</param>
    private void ReadLicensesFromXmlDigitalSignature(XDocument doc, string xml) {
        m_licenses.Clear();

        foreach (XElement element in doc.Descendants(XmlDigitalSignature.LicenseElementName)) {
            XmlLicense license = ReadXmlLicense(element, xml);
            m_licenses.Add(license);
        }

        XElement signature = FindSignatureElement(doc.Root);
        if (signature == null) return;

        if (signature.Name.NamespaceName == XmlDigitalSignature.XmlDsigNamespace) {
            DecodeSignatureNode(doc);
        } else {
            DecodeOldSignatureNode(signature);
        }
    }

    /// <summary>
    /// Reads the specified license and returns it.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="lic">The license text.</param>
    /// <returns>The value of the element</returns>
    private XmlLicense ReadXmlLicense(XElement element, string lic) {
        XmlLicense license = new XmlLicense(lic);

        license.Id = ArrayCheck.LoadString(element, "Id");
        license.Type = ArrayCheck.LoadString(element, "Type");

        license.IssueDate = GetDateTimeValue(element, "IssueDate");
        license.ExpireDate = GetDateTimeValue(element, "ExpireDate");
        license.SupportExpireDate = GetDateTimeValue(element, "SupportExpireDate");

        ReadLicensee(element, license);
        ReadProduct(element, license);
        ReadAssemblies(element, license.Assemblies);
        ReadComponents(element, license.Components);
        ReadRestrictions(element, license.Restrictions);
        ReadFeatures(element, license.Features);
        ReadFields(element, license.Fields);

        return license;
    }


    /// <summary>
    /// Reads the licensee.
    /// </summary>
    /// <param name="element">Element of license.</param>
    /// <param name="license">The license to fill.</param>
    private void ReadLicensee(XElement element, XmlLicense license) {
        XElement ele = element.Element("Licensee");
        while (ele != null) {
            Licensee licensee = new Licensee();

            licensee.Id          = ArrayCheck.LoadString(ele, "Id");
            licensee.Name        = ArrayCheck.LoadString(ele, "Name");
            licensee.Company     = ArrayCheck.LoadString(ele, "Company");
            licensee.Url         = ArrayCheck.LoadString(ele, "Url");
            licensee.ContactInfo = ArrayCheck.LoadString(ele, "ContactInfo");
            licensee.Data        = ArrayCheck.LoadStringOrBase64String(ele, "Data");

            license.Licensee = licensee;
            break;
        }
    }

    /// <summary>
    /// Reads the product of a license.
    /// </summary>
    /// <param name="element">Element of license.</param>
    /// <param name="license">The license to fill.</param>
    private void ReadProduct(XElement element, XmlLicense license) {
        XElement ele = element.Element("Product");
        while (ele != null) {
            Product product = new Product();

            product.Id          = ArrayCheck.LoadString(ele, "Id");
            product.Name        = ArrayCheck.LoadString(ele, "Name");
            product.Version     = ArrayCheck.LoadString(ele, "Version");
            product.Url         = ArrayCheck.LoadString(ele, "Url");
            product.Copyright   = ArrayCheck.LoadString(ele, "Copyright");
            product.Description = ArrayCheck.LoadText(ele, "Description");

            license.Product = product;
            break;
        }
    }

    /// <summary>
    /// Gets the date time value.
    /// </summary>
    /// <param name="element">Element of license.</param>
    /// <param name="nameOfElement">The name of the element.</param>
    /// <returns>The value of the element.</returns>
    private DateTime? GetDateTimeValue(XElement element, string nameOfElement) {
        return ArrayCheck.LoadDateTime(element, nameOfElement);
    }

    /// <summary>
    /// Reads the assemblies of a license.
    /// </summary>
    /// <param name="element">Element of license.</param>
    /// <param name="assemblies">Assemblies of license.</param>
    private void ReadAssemblies(XElement element, ICollection<String> assemblies) {
        foreach (XElement assembly in element.Descendants("Assembly")) {
            var descriptor = new LicenseDescriptor();
            descriptor.Id = ArrayCheck.LoadString(assembly, "Name");
            descriptor.Owner = ArrayCheck.LoadString(assembly, "Culture");
            descriptor.Signature = ArrayCheck.LoadString(assembly, "Version");
            descriptor.Features = ArrayCheck.LoadString(assembly, "PublicKeyToken");
            assemblies.Add(descriptor.ToString());
        }
    }

    /// <summary>
    /// Reads the components.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="components">Components of license.</param>
    private void ReadComponents(XElement element, ICollection<String> components) {
        XElement ele = element.Element("Components");
        if (ele == null) return;
        foreach (XElement component in ele.Elements()) {
            if (component.Value != null) components.Add(component.Value);
        }
    }

    /// <summary>
    /// Reads the restrictions.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="restrictions">Restrictions of license.</param>
    private void ReadRestrictions(XElement element, ICollection<Restriction> restrictions) {
        XElement ele = element.Element("Restrictions");
        if (ele == null) return;
        foreach (var child in ele.Descendants("Restriction")) {
            Restriction restriction = CreateRestriction(child);
            if (restriction == null) continue;
            Restriction added = restriction;

            added.Id = ArrayCheck.LoadString(child, "Id");
            added.ExpireDate = ArrayCheck.LoadDateTime(child, "ExpireDate");

            restrictions.Add(restriction);
        }
    }

    /// <summary>
    /// Reads the fields of a license.
    /// </summary>
    /// <param name="element">Element of license.</param>
    /// <param name="fields">Fields of license.</param>
    private void ReadFields(XElement element, ICollection<Field> fields) {
        var node = element.Element("Fields");
        if (node == null) {
            return;
        }
        foreach (var field in node.Elements()) {
            string name = ArrayCheck.LoadString(field, "Name");
            if (string.IsNullOrEmpty(name)) {
                throw new InvalidOperationException("Field keys must have a value.");
            }

            var keyValuePair = new Field(name, field.Value) {
                Id = ArrayCheck.LoadString(field, "Id")
            };
            fields.Add(keyValuePair);
        }
    }
    /// <summary>
    /// Reads the features of a license.
    /// </summary>
    /// <param name="element">Element of license.</param>
    /// <param name="features">Features of license.</param>
    private void ReadFeatures(XElement element, ICollection<Feature> features) {
        var node = element.Element("Features");
        if (node == null) {
            return;
        }
        foreach (var feature in node.Elements()) {
            var name = ArrayCheck.LoadString(feature, "Name");

            if (string.IsNullOrEmpty(name)) {
                throw new InvalidOperationException("Feature key must have a value.");
            }
            var key = new Feature(name) {
                Id = ArrayCheck.LoadString(feature, "Id"),
                ExpireDate = ArrayCheck.LoadDateTime(feature, "ExpireDate"),
                Description = ArrayCheck.LoadText(feature, "Description"),
                Data = ArrayCheck.LoadStringOrBase64String(feature, "Data"),
                Key = ArrayCheck.LoadStringOrBase64String(feature, "Key"),
            };

            features.Add(key);
        }
    }

    /// <summary>
    /// Creates the restriction for the specified restriction element.
    /// Throws an Exception, if the restriction cannot be created.
    /// </summary>
    /// <param name="child">The xml element.</param>
    /// <returns>The new restriction</returns>
    private Restriction CreateRestriction(XElement child) {
        var typeAttr = child.Attribute(System.Xml.Linq.XName.Get("Type", XmlNamespaces.TorsavexLicense));

        if (typeAttr == null) throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);

        var type = typeAttr.Value;
        var restriction   = m_context.CreateRestriction(type, child.ToString());
        if (restriction == null) throw new TorsavexLicenseException(string.Format("The restriction {0} is No ILicenseSerializable!", type));

        var serializable  = restriction as ILicenseSerializable;
        if (serializable == null) serializable = RestrictionSerializerBase.CreateSerializer(restriction);

        if (serializable != null) {
            using (var xmlReader = child.CreateReader()) {
                serializable.Read(xmlReader);
            }
        }
        return restriction;
    }

    public static XElement FindSignatureElement(XElement root) {
        if (root == null) return null;

        var signature = root.Element("Signature");
        if (signature != null) return signature;

        return root.Element(XName.Get("Signature", XmlDigitalSignature.XmlDsigNamespace));
    }

    /// <summary>
    /// Decodes the signature node.
    /// </summary>
    /// <param name="lic">The license.</param>
    private void DecodeSignatureNode(XDocument lic) {
        XmlDigitalSignature signature = XmlDigitalSignature.CreateFromSignedXml(lic.ToString());
        m_signatureProvider           = signature;
        m_signatureHash = signature.SignatureValue;
    }

    private void DecodeOldSignatureNode(XElement signature) {
        var sigProv = signature.Element("Provider");
        if (sigProv == null) return;

        string provStr = ArrayCheck.LoadString(sigProv, "Name");
        if (provStr == null) throw new TorsavexLicenseException("Signature provider name is missing.");

        ISignatureProvider provider = CreateSignatureProvider(provStr);
        if (provider == null) throw new NotSupportedException(string.Format("Signature provider {0} is not supported.", provStr));

        using (XmlReader reader = signature.CreateReader()) {
            ReadSignatureProvider(provider, reader);
        }
        m_signatureProvider = provider;

        XElement ele = signature.Element("SignatureValue");
        if (ele == null) return;
        m_signatureHash = Convert.FromBase64String(ele.Value);
    }

    private ISignatureProvider CreateSignatureProvider(string provStr) {
        return m_context.CreateSignatureProvider(provStr);
    }

    private static void ReadSignatureProvider(ISignatureProvider provider, XmlReader reader) {
        var sig = provider as ILicenseSerializable;
        if (sig != null) sig.Read(reader);
    }
    #endregion

}
