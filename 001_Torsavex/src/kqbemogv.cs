/*
 * Builds license objects from license XML text. The entry method parses the text and requires the
 * expected root name. It then loads a signature provider from the assembly the document names,
 * using that assembly's embedded configuration, and decodes the stored signature. Finally it reads
 * every direct license child into an XmlLicense. The provider must be set before licenses are
 * read, because each license gets a Lazy that returns the provider field. The parsed document is
 * kept last, and licenses from repeated calls accumulate in one list that is never cleared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Torsavex.Licensing;

internal sealed class kqbemogv : kqbemodw
{
    /// <summary>
    /// Set by LoadSignatureProvider; each license's Lazy reads this field when its value is first
    /// requested, not when the license is built.
    /// </summary>
    private ISignatureProvider signatureProvider;
    private kqbemogu source;
    private List<ILicense> licenses;
    private byte[] signature;
    /// <summary>
    /// Stays null until a load completes, since it is assigned as the final step.
    /// </summary>
    private XDocument document;

    public ISignatureProvider pqxwxkqj => signatureProvider;

    public byte[] pqxwxkqk => signature;

    public XDocument pqxwxkql => document;

    public kqbemogv(kqbemogu source)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));

        licenses = new List<ILicense>();
        this.source = source;
    }

    /// <summary>
    /// Live list that callers can change; the interface member below hands out a copy instead.
    /// </summary>
    public IList<ILicense> pqxwxkqm => licenses;

    /// <summary>
    /// ToArray gives a snapshot, so later loads or edits do not appear in an array a caller already
    /// holds.
    /// </summary>
    IEnumerable<ILicense> kqbemodw.pqxwxkqn => licenses.ToArray();

    /// <summary>
    /// Null and empty text both throw ArgumentNullException; malformed XML throws XmlException from
    /// the parser.
    /// </summary>
    public void khamxlux(string xml)
    {
        if (string.IsNullOrEmpty(xml)) throw new ArgumentNullException(nameof(xml));
        
        var xDocument = XDocument.Parse(xml, LoadOptions.None);
        LoadDocument(xDocument, xml);
    }

    private void LoadDocument(XDocument licenseDocument, string xml)
    {
        if (licenseDocument == null)
            throw new ArgumentNullException(nameof(licenseDocument));
        
        // A document with no root gives null here, which fails the ordinal comparison and throws,
        // so the root is known to be non-null afterwards.
        if (!string.Equals(licenseDocument.Root?.Name.LocalName, Literals.pqxwxkin, StringComparison.Ordinal))
            throw new XmlException(isheDtbp.odymuoum(10268));
        
        // A failure while loading the provider stops the load before anything is added to the
        // license list.
        LoadSignatureProvider(licenseDocument);
        ReadSignature(licenseDocument.Root ?? throw new XmlException());
        // Elements matches only direct children of the root with exactly this name; license
        // elements nested deeper are not read.
        foreach(var licenseElement in licenseDocument.Root.Elements(Literals.pqxwxkiq))
            licenses.Add(ReadLicense(licenseElement, xml));
        
        // The kept document is parsed again from the same text, so it is a separate tree from the
        // one the licenses were read from.
        document = XDocument.Load(new StringReader(xml), LoadOptions.None);
    }

    private XmlLicense ReadLicense(XElement element, string xml)
    {
        if (element == null) throw new ArgumentNullException(nameof(element));

        var guid = LicenseExtension.ibfbeipg(element.Attribute(Literals.pqxwigfn)?.Value);
        var license = new XmlLicense(guid, new Lazy<ISignatureProvider>(() => signatureProvider));

        ReadIdentity(element, license);

        ReadProperties(element, license);

        // IsInstanceOfType is true when the source's runtime type is LicenseAddOnActivation or
        // derives from it; only then does a license get a key token built from its element and the
        // whole XML text.
        if (typeof(LicenseAddOnActivation).IsInstanceOfType(source))
            license.oncekeyToken = new LicenseKeyToken(element, xml);

        return license;
    }

    private void ReadIdentity(XElement element, XmlLicense license)
    {
        // A missing or empty type attribute falls back to the default type literal before the
        // lookup.
        var type = element.Attribute(Literals.pqxwqdhk)?.Value;
        if (string.IsNullOrEmpty(type))
            type = Literals.pqxwqdig;
        
        license.qwpszyiq = Literals.pqwzxwuq[type];
        
        // The id attribute is required, but ReadProperties runs afterwards and assigns dpsxzstb
        // again from the properties element, leaving null when that child is absent.
        var id = element.Attribute(Literals.pqxwigfp)?.Value;
        if (string.IsNullOrEmpty(id))
            throw new XmlException(Literals.pqxwxkkx + Literals.pqxwigfp);
        
        license.dpsxzstb = id;
        
        // The authentication element must exist; its two children are optional and leave null when
        // missing.
        var authentication = element.Element(Literals.pqxwqgef);
        if (authentication == null)
            throw new XmlException(Literals.pqxwxkkx + Literals.pqxwqgef);
        
        license.pyvagzzk = authentication.Element(Literals.pqxwqgeg)?.Value;
        license.pyvagzzl = authentication.Element(Literals.pqxwqgeh)?.Value;
    }

    private void ReadProperties(XElement element, XmlLicense license)
    {
        // Only the properties element itself is required; each scalar below is null when its child
        // is absent, and Element takes the first child of that name.
        var properties = element.Element(Literals.pqxwqgeb);
        if (properties == null)
            throw new XmlException(Literals.pqxwxkkx + Literals.pqxwqgeb);
        
        license.dpsxzsta = properties.Element(Literals.pqxwqged)?.Value;
        license.dpsxzstb = properties.Element(Literals.pqxwqgec)?.Value;
        license.dpsxzstc = properties.Element(Literals.pqxwqgee)?.Value;
        license.dpsxzstd = properties.Element(Literals.pqxwqgfg)?.Value;
        license.dpsxzstg = properties.Element(Literals.pqxwuqwc)?.Value;
        license.dpsxzsth = properties.Element(Literals.pqxwqgef)?.Value;
        license.dpsxzsti = properties.Element(Literals.pqxwqgeg)?.Value;
        license.dpsxzstk = properties.Element(Literals.pqxwqgfh)?.Value;
        license.dpsxzstl = properties.Element(Literals.pqxwqgei)?.Value;
        license.dpsxzstv = properties.Element(Literals.pqxwqgfo)?.Value;
        license.dpsxzstw = properties.Element(Literals.pqxwqgfp)?.Value;
        license.dpsxzstm = ReadDate(properties, Literals.pqxwqgfj);
        license.dpsxzstn = ReadDate(properties, Literals.pqxwqgfk);
        
        // The collection readers fill lists the license already owns, in document order.
        ReadValueList(properties, license.qwpszzry);
        ReadItemList(properties, license.qwpszzrz);
        ReadRestrictions(properties, license.dpsxzsts);
        ReadFields(properties, license.dpsxzstq);
        ReadFeatures(properties, license.dpsxzstr);
    }

    /// <summary>
    /// A missing or empty child gives null; otherwise the text is parsed with the invariant
    /// culture, and text it cannot read throws FormatException.
    /// </summary>
    private DateTime? ReadDate(XElement parent, string name)
    {
        var child = parent.Element(name);
        if (!string.IsNullOrEmpty(child?.Value))
            return DateTime.Parse(child.Value, CultureInfo.InvariantCulture);

        return new DateTime?();
    }

    private void ReadValueList(XElement parent, ICollection<string> values)
    {
        // Each matching child's text is added as is, so an empty element adds an empty string and
        // duplicates are kept.
        foreach (var child in parent.Elements(Literals.pqxwqgfi))
            values.Add(child.Value);
    }

    private void ReadItemList(XElement parent, ICollection<string> values)
    {
        foreach (var child in parent.Elements(Literals.pqxwqgdg))
            values.Add(child.Value);
    }

    private void ReadRestrictions(XElement parent, ICollection<Restriction> restrictions)
    {
        foreach (var child in parent.Elements(Literals.pqxwqgez))
        {
            // ReadRestriction may return null, and such entries are left out instead of being
            // added.
            var restriction = ReadRestriction(child);
            if (restriction != null)
                restrictions.Add(restriction);
        }
    }
    
    private void ReadFields(XElement parent, ICollection<Field> fields)
    {
        foreach (var child in parent.Elements(Literals.pqxwqgea))
        {
            // Both the name and location attributes are required; either one missing or empty
            // throws XmlException.
            var name = child.Attribute(Literals.pqxwqgeo)?.Value;
            if (string.IsNullOrEmpty(name))
                throw new XmlException(Literals.pqxwuqvn + Literals.pqxwqgeo);
        
            var locationText = child.Attribute(Literals.pqxwqgfb)?.Value;
            if (string.IsNullOrEmpty(locationText))
                throw new XmlException(Literals.pqxwuqvn + Literals.pqxwqgfb);
        
            // Enum.Parse is case-sensitive and also accepts a numeric string; text that is neither
            // a member name nor a number throws ArgumentException.
            var location = (LocationFilter) Enum.Parse(typeof(LocationFilter), locationText);
            var elements = child.Elements();
            // Each child element of the field becomes a pair of its local name and its text value.
            fields.Add(new Field(name, location, elements.Select(value => new KeyValuePair<string, object>(value.Name.LocalName, value.Value))));
        }
    }

    private void ReadFeatures(XElement parent, ICollection<Feature> features)
    {
        foreach (var child in parent.Elements(Literals.pqxwqgdj))
        {
            var name = child.Attribute(Literals.pqxwqgeo)?.Value;
            // A feature without a name attribute stops the whole load with XmlException.
            if (string.IsNullOrEmpty(name))
                throw new XmlException(Literals.pqxwqfxv + Literals.pqxwqgeo);
            
            features.Add(new Feature(name));
        }
    }

    private Restriction ReadRestriction(XElement element)
    {
        var name = element.Attribute(Literals.pqxwqgeo)?.Value;
        if (string.IsNullOrEmpty(name))
            throw new XmlException(Literals.pqxwqhji + Literals.pqxwqgeo);

        return pqdeaoki.rivilvpd(name, element);
    }
    
    /// <summary>
    /// Rebuilds the element under the namespace named by Literals.pqxwxkin and keeps its child
    /// nodes, except child elements whose name equals the new namespaced name. Only nodes are
    /// passed to the constructor, so the element's attributes are not carried over and descendants
    /// keep their own names.
    /// </summary>
    public static XElement affipqes(XElement element)
    {
        var ns = XNamespace.Get(Literals.pqxwxkin);
        
        XName name = ns + element.Name.LocalName;
        return new XElement(name, from n in element.Nodes() let e = n as XElement where e == null || e.Name != name select n);
    }

    private void LoadSignatureProvider(XDocument licenseDocument)
    {
        // Descendants searches the whole document; SingleOrDefault throws
        // InvalidOperationException when more than one provider element exists, and a missing one
        // throws XmlException below.
        var providerElement = licenseDocument.Descendants(Literals.pqxwxkil).SingleOrDefault();
        if (providerElement == null)
            throw new XmlException(Literals.pqxwxiub + Literals.pqxwxkil);
        
        var assemblyName = providerElement.Attribute(Literals.pqxwxkim)?.Value;
        if (string.IsNullOrEmpty(assemblyName))
            throw new XmlException(Literals.pqxwxiub + Literals.pqxwxkim + isheDtbp.odymuoum(29293) + Literals.pqxwxkil + isheDtbp.odymuoum(29306));

        var provider = CreateSignatureProvider(assemblyName);
        signatureProvider = provider;
    }

    private void ReadSignature(XElement root)
    {
        var signatureElement = root.Element(Literals.pqxwxkik);
        // A missing signature element gives null here and fails the same check as a missing name;
        // the name is checked but not stored.
        var signatureName = signatureElement?.Element(Literals.pqxwxkig)?.Value;
        if (string.IsNullOrEmpty(signatureName))
            throw new XmlException(Literals.pqxwxkkx + Literals.pqxwxkig);
        
        var signatureValue = signatureElement.Element(Literals.pqxwxkii)?.Value;
        if (string.IsNullOrEmpty(signatureValue))
            throw new XmlException(Literals.pqxwxkkx + Literals.pqxwxkii);

        // Text that is not valid Base64 throws FormatException.
        signature = Convert.FromBase64String(signatureValue);
    }

    private ISignatureProvider CreateSignatureProvider(string assemblyFullName)
    {
        // The AssemblyName constructor runs outside the try, so a malformed name escapes without
        // being wrapped.
        var assemblyName = new AssemblyName(assemblyFullName);
        string configXml;
        try
        {
            using (var stream = Assembly.Load(assemblyName).GetManifestResourceStream(Literals.pqxwxkip))
            {
                if (stream == null)
                    throw new XmlException(string.Format(Literals.pqxwqhyb, Literals.pqxwxkik) + string.Format(Literals.pqxwxkiy, Literals.pqxwxkiq));
                
                using (var textReader = new StreamReader(stream))
                    configXml = textReader.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            // Every failure inside the try, including the XmlException for a missing resource, is
            // wrapped in a new XmlException that holds the original as its inner exception.
            throw new XmlException(Literals.pqxwxiem + Literals.pqxwxkip + kqbemory.uivysowt(29509) + Literals.pqxwqhyb, ex);
        }
        
        var configDocument = XDocument.Parse(configXml, LoadOptions.None);
        var xmlLicensingConfig = new XmlLicensingConfig();
        // The root attribute is optional; when present, it sets mufwsswz on the config, parsed
        // with a fixed culture.
        var xAttribute = configDocument.Root?.Attribute(Literals.pqxwxkio);
        if (xAttribute != null)
            xmlLicensingConfig.mufwsswz = Girf.pmmlywng(xAttribute.Value, new CultureInfo(isheDtbp.odymuoum(23458))).Value;

        var config = xmlLicensingConfig;
        // The first descendant with the configuration element name must exist, and only that
        // element is handed to the provider.
        var configElement = configDocument.Descendants(Literals.pqxwxkip).FirstOrDefault();
        if (configElement == null)
            throw new XmlException(string.Format(Literals.pqxwqhyb, Literals.pqxwxkik) + string.Format(Literals.pqxwxkiy, Literals.pqxwxkip));
        
        var provider = new XmlLicenseSignatureProvider(config);
        using (var xmlReader = configElement.CreateReader())
            ReadSerializable(provider, xmlReader);
        return provider;
    }

    private static void ReadSerializable(ISignatureProvider provider, XmlReader reader)
    {
        // A reader created from an element starts before it, so this loop advances to the first
        // element node before the provider reads; a provider that is not ILicenseSerializable
        // reads nothing.
        while (reader.Read() && reader.NodeType != XmlNodeType.Element)
        {
        }

        (provider as ILicenseSerializable)?.Read(reader);
    }
}
