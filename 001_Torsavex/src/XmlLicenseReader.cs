/*
 * Turns a license XML string into license objects plus an optional signature and the provider that
 * goes with it. Read parses the text, then ReadLicenses clears the shared license list, builds one
 * XmlLicense per matching element found at any depth, and finally looks for a signature element
 * directly under the root. Helper readers fill each license's licensee, product, assemblies,
 * components, restrictions, features and fields, and the injected factory creates the restriction,
 * field, feature and signature provider objects by name. The parsed document, signature bytes and
 * provider are kept in fields and exposed through read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Torsavex.Licensing;

internal sealed class XmlLicenseReader : ILicenseReader
{
    /// <summary>
    /// Set only by ReadSignature or ReadXmlSignature; it stays null until a signature is read and
    /// is not reset when a later Read finds no signature.
    /// </summary>
    private ISignatureProvider signatureProvider;
    /// <summary>
    /// Guaranteed non-null by the constructor, so the Read helpers call it without checks.
    /// </summary>
    private LicenseObjectFactory factory;
    /// <summary>
    /// Created once in the constructor, then cleared and refilled each time parsing succeeds; both
    /// Licenses properties hand out this same instance.
    /// </summary>
    private List<ILicense> licenses;
    /// <summary>
    /// Holds either the XML-DSig signature value or the Base64-decoded value element, depending on
    /// which signature format was found.
    /// </summary>
    private byte[] signature;
    /// <summary>
    /// Assigned only after the licenses and signature were read without an exception, so a failed
    /// Read leaves the previous document here.
    /// </summary>
    private XDocument document;

    public ISignatureProvider SignatureProvider
    {
        get
        {
            return signatureProvider;
        }
    }

    public byte[] Signature
    {
        get
        {
            return signature;
        }
    }

    public XDocument Document
    {
        get
        {
            return document;
        }
    }

    /// <summary>
    /// The factory is required because restrictions, fields, features and signature providers are
    /// all created through it during Read.
    /// </summary>
    public XmlLicenseReader(LicenseObjectFactory factory)
    {
        if (factory == null)
        {
            throw new ArgumentNullException(StringProtector.Unprotect("\u5419\u5219\u5415\u541B\u5413\u5419\u5411\u5425\u541B\u5415\u541C\u5419\u541D\u541B\u541D\u5418\u5411\u5411", 61955));
        }

        licenses = new List<ILicense>();
        this.factory = factory;
    }

    /// <summary>
    /// Exposes the live list rather than a copy, so callers see every later Clear and refill, and
    /// changes they make survive until the next Read.
    /// </summary>
    public IList<ILicense> Licenses
    {
        get
        {
            return licenses;
        }
    }

    IEnumerable<ILicense> ILicenseReader.Licenses
    {
        get
        {
            return licenses;
        }
    }

    /// <summary>
    /// Passing null throws ArgumentNullException directly, since the check runs before the try
    /// block that wraps errors.
    /// </summary>
    public void Read(string xml)
    {
        if (xml == null)
        {
            throw new ArgumentNullException(StringProtector.Unprotect("\u5419\u5219\u5415\u541B\u5413\u5419\u5411\u5425\u541B\u5415\u541C\u5419\u541D\u541B\u541D\u5418\u5411\u5411", 58556));
        }

        try
        {
            // LoadOptions.None drops insignificant whitespace and line info, which matters for the
            // XML-DSig path that re-serializes this document.
            XDocument doc = XDocument.Parse(xml, LoadOptions.None);

            ReadLicenses(doc, xml);
            // Reached only when ReadLicenses returned normally; if it throws, the license list may
            // already be cleared or partly filled while Document keeps its old value.
            document = doc;
        }
        catch (Exception ex)
        {
            // License exceptions raised by the helpers, such as a bad restriction format, pass
            // through unchanged so their status is kept.
            if (ex is TorsavexLicenseException)
            {
                throw;
            }

            // Everything else, for example an XmlException from malformed text, a FormatException
            // from bad Base64, or the NotSupported and InvalidOperation exceptions thrown below,
            // is converted through LicenseErrors.Default.
            throw LicenseErrors.Default.Wrap(ex);
        }
    }

    private void ReadLicenses(XDocument doc, string xml)
    {
        // Clearing first keeps licenses from an earlier Read out of the result.
        licenses.Clear();

        // Read licenses.
        foreach (XElement licenseElement in doc.Descendants(StringProtector.Unprotect("\u5419\u5416\u5416\u5425\u5411\u5418\u5417\u5417", 60805)))
        {
            // Descendants matches at any depth, so license elements nested inside other elements
            // are read too, in document order.
            XmlLicense license = ReadLicense(licenseElement, xml);

            licenses.Add(license);
        }

        // Read licensing signature.
        XElement signatureElement = GetSignatureElement(doc.Root);

        // A document with no signature element still yields its licenses; the signature fields
        // then keep whatever they held before.
        if (signatureElement != null)
        {
            // An element in the XML-DSig namespace switches to whole-document signature handling;
            // any other namespace, including none, uses the provider-based format.
            if (signatureElement.Name.NamespaceName == XmlDigitalSignature.XmlDSigNamespace)
            {
                ReadXmlSignature(doc);
            }
            else
            {
                ReadSignature(signatureElement);
            }
        }
    }

    /// <summary>
    /// Every license receives the full original XML text, not just its own element, alongside the
    /// values read from the element.
    /// </summary>
    private XmlLicense ReadLicense(XElement element, string xml)
    {
        XmlLicense license = new XmlLicense(xml);

        license.Id = XmlReaderHelper.ReadString(element, StringProtector.Unprotect("\u541B\u5413\u5419\u541B\u5413\u5419\u5425\u5414", 59580));
        license.Type = XmlReaderHelper.ReadString(element, StringProtector.Unprotect("\u5419\u5415\u541C\u5411\u541C\u5416\u5417\u5418", 60267));
        license.Sites = XmlReaderHelper.ReadList(element, StringProtector.Unprotect("\u5419\u5415\u541B\u5416\u541C\u5415\u5413\u5419", 59097));
        license.IssueDate = ReadDate(element, StringProtector.Unprotect("\u5419\u5416\u5415\u5411\u5414\u5418\u5411\u541A\u5419\u5418", 63297));
        license.ExpireDate = ReadDate(element, StringProtector.Unprotect("\u5419\u541C\u541F\u5417\u541B\u541C\u5417\u5426\u541B\u5415\u5419\u5419", 62465));
        license.SupportExpireDate = ReadDate(element, StringProtector.Unprotect("\u5419\u5415\u5416\u5411\u5416\u5419\u5419\u5426\u5418\u5419", 57624));
        // The licensee and product are set only when their child elements exist; the collection
        // readers add to the collections the XmlLicense already owns.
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
        XElement licenseeElement = element.Element(StringProtector.Unprotect("\u5419\u541A\u5417\u541D\u541C\u5411\u5419\u5414", 59105));

        if (licenseeElement != null)
        {
            Licensee licensee = new Licensee();

            licensee.Id = XmlReaderHelper.ReadString(licenseeElement, StringProtector.Unprotect("\u5419\u5416\u541F\u5412\u541A\u541A\u5411", 60777));
            licensee.Name = XmlReaderHelper.ReadString(licenseeElement, StringProtector.Unprotect("\u5419\u541C\u5417\u541C\u5418\u5415\u5411", 62592));
            licensee.Company = XmlReaderHelper.ReadString(licenseeElement, StringProtector.Unprotect("\u5419\u5415\u541B\u5417\u5414\u5419\u5416", 57585));
            licensee.Url = XmlReaderHelper.ReadString(licenseeElement, StringProtector.Unprotect("\u541A\u5419\u5426\u5411\u5419\u5416\u5413\u5415\u5413", 63537));
            licensee.ContactInfo = XmlReaderHelper.ReadString(licenseeElement, StringProtector.Unprotect("\u5419\u541A\u541B\u541A\u541C\u5414\u541C", 59164));
            licensee.Data = XmlReaderHelper.ReadBinary(licenseeElement, StringProtector.Unprotect("\u541A\u5411\u5411\u5425\u5416\u5414\u5410", 57621));

            license.Licensee = licensee;
        }
    }

    private void ReadProduct(XElement element, XmlLicense license)
    {
        XElement productElement = element.Element(StringProtector.Unprotect("\u5419\u541F\u5414\u5415\u541E\u541E\u5411", 63201));

        if (productElement != null)
        {
            Product product = new Product();

            product.Id = XmlReaderHelper.ReadString(productElement, StringProtector.Unprotect("\u5419\u541F\u541D\u5416\u5414\u541B\u5419", 60774));
            product.Name = XmlReaderHelper.ReadString(productElement, StringProtector.Unprotect("\u5419\u5413\u541B\u5411\u5419\u5415\u541D", 60450));
            product.Version = XmlReaderHelper.ReadString(productElement, StringProtector.Unprotect("\u5419\u5417\u5416\u541B\u5419\u5416\u5410", 60741));
            product.Url = XmlReaderHelper.ReadString(productElement, StringProtector.Unprotect("\u541C\u5414\u5419\u5419\u5415\u541F\u541A", 59069));
            product.Copyright = XmlReaderHelper.ReadString(productElement, StringProtector.Unprotect("\u5419\u5413\u5414\u5413\u5416\u541D\u5412", 63469));
            product.Description = XmlReaderHelper.ReadText(productElement, StringProtector.Unprotect("\u5419\u5413\u5419\u5419\u5416\u5416\u5417", 63240));

            license.Product = product;
        }
    }

    private DateTime? ReadDate(XElement element, string name)
    {
        return XmlReaderHelper.ReadDateTime(element, name);
    }

    /// <summary>
    /// Descendants also picks up assembly elements nested below this license; each is reduced to
    /// the string form of its AssemblyIdentity before being stored.
    /// </summary>
    private void ReadAssemblies(XElement element, ICollection<string> assemblies)
    {
        foreach (XElement assemblyElement in element.Descendants(StringProtector.Unprotect("\u5419\u5419\u5414\u5411\u5414\u541B\u541C\u5412", 62955)))
        {
            AssemblyIdentity identity = new AssemblyIdentity();

            identity.Name = XmlReaderHelper.ReadString(assemblyElement, StringProtector.Unprotect("\u5419\u5419\u5414\u5419\u5411\u541A", 58247));
            identity.Version = XmlReaderHelper.ReadString(assemblyElement, StringProtector.Unprotect("\u5419\u5419\u5419\u5413\u541A\u5419", 61651));
            identity.Culture = XmlReaderHelper.ReadString(assemblyElement, StringProtector.Unprotect("\u5419\u5419\u5414\u541D\u5416\u541A", 60235));
            identity.PublicKeyToken = XmlReaderHelper.ReadString(assemblyElement, StringProtector.Unprotect("\u5419\u5419\u5419\u5413\u5418\u541C", 61970));

            assemblies.Add(identity.ToString());
        }
    }

    /// <summary>
    /// Each direct child of the container contributes its Value, which is the concatenated text of
    /// that child and all its descendants; child element names are not checked.
    /// </summary>
    private void ReadComponents(XElement element, ICollection<string> components)
    {
        XElement componentsElement = element.Element(StringProtector.Unprotect("\u5419\u541A\u541D\u5416\u541C\u5417\u5417\u5413", 60831));

        if (componentsElement != null)
        {
            foreach (XElement componentElement in componentsElement.Elements())
            {
                if (componentElement.Value != null)
                {
                    components.Add(componentElement.Value);
                }
            }
        }
    }

    /// <summary>
    /// Restriction elements are searched at any depth under the container, and each one is built by
    /// CreateRestriction, which throws instead of returning null on bad input.
    /// </summary>
    private void ReadRestrictions(XElement element, ICollection<Restriction> restrictions)
    {
        XElement restrictionsElement = element.Element(StringProtector.Unprotect("\u5419\u5419\u541A\u5416\u5412\u541E\u541D", 58596));

        if (restrictionsElement != null)
        {
            foreach (XElement restrictionElement in restrictionsElement.Descendants(StringProtector.Unprotect("\u5418\u541B\u5412\u541F\u5412\u541F\u541B\u541F", 58508)))
            {
                Restriction restriction = CreateRestriction(restrictionElement);

                if (restriction != null)
                {
                    // Id and ExpireDate are assigned after the restriction has deserialized
                    // itself, so these values overwrite anything it read for the same properties.
                    restriction.Id = XmlReaderHelper.ReadString(restrictionElement, StringProtector.Unprotect("\u541B\u541B\u5419\u5417\u541F", 58877));
                    restriction.ExpireDate = XmlReaderHelper.ReadDateTime(restrictionElement, StringProtector.Unprotect("\u541F\u5410\u5415\u541C", 60276));

                    restrictions.Add(restriction);
                }
            }
        }
    }

    /// <summary>
    /// Each direct child becomes a Field whose name comes from the child and whose value is the
    /// child's full text content.
    /// </summary>
    private void ReadFields(XElement element, ICollection<Field> fields)
    {
        XElement fieldsElement = element.Element(StringProtector.Unprotect("\u5419\u5416\u541F\u5415\u5411\u5416\u541B\u5419", 59140));

        if (fieldsElement != null)
        {
            foreach (XElement fieldElement in fieldsElement.Elements())
            {
                string name = XmlReaderHelper.ReadString(fieldElement, StringProtector.Unprotect("\u541A\u5411\u5411\u5425", 61753));

                // A missing or empty name stops the whole Read; Read wraps this
                // InvalidOperationException into a license error.
                if (string.IsNullOrEmpty(name))
                {
                    throw new InvalidOperationException(StringProtector.Unprotect("\u5424\u5418\u541F\u5416\u5411\u5411\u541B\u5413\u5411\u541E\u541B\u5411\u541A\u541C\u5419\u5419\u5412", 61701));
                }

                // The factory chooses the Field type from the name, so unknown names depend on
                // what the factory returns.
                Field field = factory.CreateField(name);

                field.Id = XmlReaderHelper.ReadString(fieldElement, StringProtector.Unprotect("\u541A\u5412", 58481));
                field.Value = fieldElement.Value;

                fields.Add(field);
            }
        }
    }

    /// <summary>
    /// Mirrors ReadFields: each direct child needs a non-empty name, and the factory creates the
    /// Feature before its Id, expiry, description, data and key are filled in.
    /// </summary>
    private void ReadFeatures(XElement element, ICollection<Feature> features)
    {
        XElement featuresElement = element.Element(StringProtector.Unprotect("\u5419\u5411\u541C\u541B\u5411\u5416\u5415\u5410", 59162));

        if (featuresElement != null)
        {
            foreach (XElement featureElement in featuresElement.Elements())
            {
                string name = XmlReaderHelper.ReadString(featureElement, StringProtector.Unprotect("\u5419\u5416\u541F\u5412\u541F\u5416", 58530));

                if (string.IsNullOrEmpty(name))
                {
                    throw new InvalidOperationException(StringProtector.Unprotect("\u5424\u5418\u541F\u5416\u5411\u5411\u541B\u5413\u5411\u541E\u541B\u5411\u541A\u541C\u5419\u5419\u5412", 59382));
                }

                Feature feature = factory.CreateFeature(name);

                feature.Id = XmlReaderHelper.ReadString(featureElement, StringProtector.Unprotect("\u541B\u5416\u541B\u541F\u5412\u541D", 57446));
                feature.ExpireDate = XmlReaderHelper.ReadDateTime(featureElement, StringProtector.Unprotect("\u5419\u5413\u5416\u5412\u541D\u541D\u5410", 61887));
                feature.Description = XmlReaderHelper.ReadText(featureElement, StringProtector.Unprotect("\u5419\u5413\u541D\u541B\u541B\u541A\u541C\u5417\u541B\u5410", 60427));
                feature.Data = XmlReaderHelper.ReadBinary(featureElement, StringProtector.Unprotect("\u5419\u541A\u541A\u5417\u5419", 61034));
                feature.Key = XmlReaderHelper.ReadBinary(featureElement, StringProtector.Unprotect("\u5419\u541A\u5416\u5413", 59201));

                features.Add(feature);
            }
        }
    }

    /// <summary>
    /// The type attribute is looked up with a namespace, so an unqualified attribute of the same
    /// local name does not count and raises BadRestrictionFormat.
    /// </summary>
    private Restriction CreateRestriction(XElement element)
    {
        XAttribute typeAttribute = element.Attribute(XName.Get(StringProtector.Unprotect("\u5418\u5419\u541C\u541B", 58925), StringProtector.Unprotect("\u5419\u5412\u541A\u541E\u541A\u541C\u5411\u541A\u5413\u541C\u5411\u541F", 61659)));

        if (typeAttribute == null)
        {
            throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);
        }

        string typeName = typeAttribute.Value;
        // The factory gets both the type name and the element's full XML text, and a null result
        // raises a license exception naming the type.
        Restriction restriction = factory.CreateRestriction(typeName, element.ToString());

        if (restriction == null)
        {
            throw new TorsavexLicenseException(string.Format(StringProtector.Unprotect("\u542B\u5426\u541C\u542B\u5415\u541C\u541E\u541A\u5419\u5418\u5412\u5419\u541D\u540E", 62642), typeName));
        }

        // Restrictions that do not read XML themselves are wrapped by LicenseSerializableAdapter;
        // if that also yields null, the restriction is returned without reading its element.
        ILicenseSerializable serializable = restriction as ILicenseSerializable;

        if (serializable == null)
        {
            serializable = LicenseSerializableAdapter.Create(restriction);
        }

        if (serializable != null)
        {
            // The reader covers this restriction element only, and the using block disposes it
            // before the restriction is returned.
            using (XmlReader reader = element.CreateReader())
            {
                serializable.Read(reader);
            }
        }

        return restriction;
    }

    /// <summary>
    /// Only direct children of the given element are searched, and an unqualified signature element
    /// wins over one in the XML-DSig namespace; a null element, such as a missing root, gives null.
    /// </summary>
    public static XElement GetSignatureElement(XElement element)
    {
        if (element == null)
        {
            return null;
        }

        XElement signatureElement = element.Element(StringProtector.Unprotect("\u5419\u541E\u541C\u5411\u541B\u5416\u5412", 60711));

        if (signatureElement == null)
        {
            signatureElement = element.Element(XName.Get(StringProtector.Unprotect("\u5419\u541E\u541C\u5411\u541B\u5416\u5412", 60711), XmlDigitalSignature.XmlDSigNamespace));
        }

        return signatureElement;
    }

    /// <summary>
    /// The signature is taken from the re-serialized document text rather than the original input
    /// string, so whitespace lost during parsing is absent there.
    /// </summary>
    private void ReadXmlSignature(XDocument doc)
    {
        // The parsed signature object serves both as the provider and as the source of the stored
        // signature value.
        XmlDigitalSignature xmlSignature = XmlDigitalSignature.CreateFromSignedXml(doc.ToString());

        signatureProvider = xmlSignature;
        signature = xmlSignature.SignatureValue;
    }

    /// <summary>
    /// Handles the provider-based format: a provider child names the provider type, the factory
    /// creates it, the provider reads its settings, and an optional value child holds the Base64
    /// signature.
    /// </summary>
    private void ReadSignature(XElement element)
    {
        XElement providerElement = element.Element(StringProtector.Unprotect("\u5419\u541A\u541D\u541F\u5412\u541F\u541C\u5416", 61827));

        if (providerElement == null)
        {
            // Without a provider child the method returns quietly, leaving signatureProvider and
            // signature as they were.
            return;
        }

        string providerName = XmlReaderHelper.ReadString(providerElement, StringProtector.Unprotect("\u5419\u5413\u541C\u541F\u541D\u5418", 57385));

        // Only a null name is rejected here; an empty name still goes to the factory, and a null
        // provider from it raises NotSupportedException.
        if (providerName == null)
        {
            throw new TorsavexLicenseException(StringProtector.Unprotect("\u542B\u5411\u5414\u5416\u5424\u5417\u540B\u5412\u5424\u5413\u540B\u5424\u5418\u540B\u5419\u541D", 63576));
        }

        ISignatureProvider provider = CreateSignatureProvider(providerName);

        if (provider == null)
        {
            throw new NotSupportedException(string.Format(StringProtector.Unprotect("\u540E\u540D\u540F\u5419\u541D\u5413\u5419\u541A\u541F\u541C\u541A\u541C\u541A\u5419\u5411\u5419\u5412\u542F\u542B\u5411\u5423\u542E\u541A\u541A", 62522), providerName));
        }

        // The provider reads from the whole signature element, not only the provider child, so its
        // settings may sit anywhere inside that element.
        using (XmlReader reader = element.CreateReader())
        {
            ReadSignatureProvider(provider, reader);
        }

        // The provider is stored before the value is decoded, so a FormatException from bad Base64
        // leaves the new provider set and the old signature bytes in place.
        signatureProvider = provider;

        XElement valueElement = element.Element(StringProtector.Unprotect("\u5419\u5413\u541E\u5419\u5411\u541B\u5412\u541E\u541A\u5417", 59719));

        if (valueElement != null)
        {
            signature = Convert.FromBase64String(valueElement.Value);
        }
    }

    private ISignatureProvider CreateSignatureProvider(string name)
    {
        return factory.CreateSignatureProvider(name);
    }

    /// <summary>
    /// A provider that does not implement ILicenseSerializable is used as the factory created it,
    /// with no settings read from the XML.
    /// </summary>
    private static void ReadSignatureProvider(ISignatureProvider provider, XmlReader reader)
    {
        ILicenseSerializable serializable = provider as ILicenseSerializable;

        if (serializable != null)
        {
            serializable.Read(reader);
        }
    }
}
