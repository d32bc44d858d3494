/*
 * Turns an XML text into a list of vnydaksx entries plus an optional signature, keeping the parsed
 * document for later use. tlekjixy parses the text and hands the document to ReadEntries, which
 * rebuilds the entry list, one vnydakyd per matching descendant element, each filled by the Read*
 * helpers and by factory-made objects. ReadEntries then looks for a signature element under the
 * root and sends it to one of two loaders depending on its namespace. The loaders are the only
 * writers of signature and signatureBytes. The constructor requires a non-null factory, and all
 * parsing must go through tlekjixy so that errors are rethrown or wrapped in one place.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using HardwareId;

internal sealed class vnydakyj : vnydaktf
{
    /// <summary>
    /// Null until a signature element with a usable method or the vnydaksd namespace has been
    /// loaded.
    /// </summary>
    private vnydaktq signature;
    private vnydakyi factory;
    /// <summary>
    /// Returned as the same list object by both obvqytqf and the explicit interface property, so
    /// callers see later reparses and can change its contents.
    /// </summary>
    private List<vnydaksx> entries;
    private byte[] signatureBytes;
    /// <summary>
    /// Set only after ReadEntries returns without throwing, so a failed parse leaves the previously
    /// stored document in place.
    /// </summary>
    private XDocument document;
    public vnydaktq obvqytqc
    {
        get
        {
            return signature;
        }
    }
    public byte[] obvqytqd
    {
        get
        {
            return signatureBytes;
        }
    }
    public XDocument obvqytqe
    {
        get
        {
            return document;
        }
    }
    public vnydakyj(vnydakyi factory)
    {
        // A null factory is rejected here because every typed value, typed item, feature and
        // custom signature is created through it.
        if (factory == null) { throw new ArgumentNullException(vnydalay.kaikkoud("", 63126)); }
        entries = new List<vnydaksx>();
        this.factory = factory;
    }
    public IList<vnydaksx> obvqytqf
    {
        get { return entries; }
    }
    IEnumerable<vnydaksx> vnydaktf.ovyuuorv
    {
        get { return entries; }
    }
    public void tlekjixy(string xml)
    {
        // A null text is rejected before the try block, so it surfaces as ArgumentNullException
        // instead of being wrapped.
        if (xml == null) { throw new ArgumentNullException(vnydalay.kaikkoud("", 58659)); }
        try
        {
            XDocument parsed = XDocument.Parse(xml, LoadOptions.None);
            ReadEntries(parsed, xml);
            document = parsed;
        }
        catch (Exception exception)
        {
            Exception exception1 = exception;
            // vnydakrn exceptions pass through unchanged. Anything else, including XmlException
            // from Parse, FormatException from Base64 decoding and the InvalidOperationException
            // and NotSupportedException thrown below, is replaced by whatever wfcghsdz returns.
            if (exception1 is vnydakrn)
            {
                throw;
            }
            throw vnydaksl.fxuxwwmv.wfcghsdz(exception1);
        }
    }
    private void ReadEntries(XDocument xmlDocument, string source)
    {
        // Clearing first means each call replaces the previous entries instead of appending to
        // them.
        entries.Clear();
        // Manual enumeration with Dispose in finally mirrors a foreach. Descendants matches the
        // name at any depth, in document order.
        IEnumerator<XElement> enumerator = xmlDocument.Descendants(vnydalay.kaikkoud("", 59911)).GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                XElement current = enumerator.Current;
                vnydakyd entry = ReadEntry(current, source);
                entries.Add(entry);
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
        // Entries are read even when no signature element exists, in which case the method returns
        // with signature fields untouched.
        XElement signatureElement = snbfbaxf(xmlDocument.Root);
        if (signatureElement == null)
        {
            return;
        }
        // An element in the vnydaksd.hrhugijc namespace is handled by vnydaksd over the whole
        // document. Any other namespace, including none, goes to the factory-based path.
        if (signatureElement.Name.NamespaceName == vnydaksd.hrhugijc)
        {
            LoadXmlSignature(xmlDocument);
        }
        else
        {
            LoadCustomSignature(signatureElement);
        }
    }
    private vnydakyd ReadEntry(XElement element, string source)
    {
        // Every entry is given the complete source text, not just the XML of its own element.
        vnydakyd entry = new vnydakyd(source);
        entry.lwqwbmei = vnydakxx.odpbrhte(element, vnydalay.kaikkoud("", 61135));
        entry.lwqwbmej = vnydakxx.odpbrhte(element, vnydalay.kaikkoud("", 61755));
        entry.lwqwbmek = vnydakxx.odpbrhtf(element, vnydalay.kaikkoud("", 63365));
        entry.lwqwbmel = ReadDate(element, vnydalay.kaikkoud("", 57394));
        entry.lwqwbmem = ReadDate(element, vnydalay.kaikkoud("", 59669));
        entry.lwqwbmen = ReadDate(element, vnydalay.kaikkoud("", 57828));
        ReadFirstDetails(element, entry);
        ReadSecondDetails(element, entry);
        // The collection properties of the new entry are filled in place by the helpers below,
        // which add to them and never replace them.
        ReadCompositeValues(element, entry.lwqwbmeq);
        ReadValueList(element, entry.lwqwbmer);
        ReadFeatures(element, entry.lwqwbmeu);
        ReadTypedItems(element, entry.lwqwbmes);
        ReadTypedValues(element, entry.lwqwbmet);
        return entry;
    }
    private void ReadFirstDetails(XElement element, vnydakyd entry)
    {
        // Only a direct child is looked at; when it is absent lwqwbmeo stays at whatever vnydakyd
        // sets by default.
        XElement child = element.Element(vnydalay.kaikkoud("", 62451));
        if (child != null)
        {
            vnydaktt details = new vnydaktt()
            {
                bucmykan = vnydakxx.odpbrhtc(child, vnydalay.kaikkoud("", 63527)),
                bucmykal = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 60084)),
                bucmykai = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 61616)),
                bucmykak = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 59301)),
                bucmykam = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 61299)),
                bucmykaj = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 59008))
            };
            entry.lwqwbmeo = details;
        }
    }
    private void ReadSecondDetails(XElement element, vnydakyd entry)
    {
        XElement child = element.Element(vnydalay.kaikkoud("", 62167));
        if (child != null)
        {
            vnydakul details = new vnydakul()
            {
                eqakwswf = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 60794)),
                eqakwswd = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 62027)),
                eqakwswg = vnydakxx.odpbrhtb(child, vnydalay.kaikkoud("", 62623)),
                eqakwswb = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 59998)),
                eqakwswe = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 57698)),
                eqakwswc = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 60370))
            };
            entry.lwqwbmep = details;
        }
    }
    private DateTime? ReadDate(XElement element, string name)
    {
        // Thin wrapper so the three date fields of ReadEntry share one call site.
        return vnydakxx.odpbrhtg(element, name);
    }
    private void ReadCompositeValues(XElement element, ICollection<string> target)
    {
        // Descendants searches the whole entry subtree, so matching elements nested inside other
        // children are collected too. Only the ToString form of each vnydakxh is kept.
        foreach (XElement child in element.Descendants(vnydalay.kaikkoud("", 63022)))
        {
            vnydakxh value = new vnydakxh()
            {
                dlqnlbbg = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 59044)),
                dlqnlbbf = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 58647)),
                dlqnlbbe = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 61389)),
                dlqnlbbh = vnydakxx.odpbrhte(child, vnydalay.kaikkoud("", 58556))
            };
            target.Add(value.ToString());
        }
    }
    private void ReadValueList(XElement element, ICollection<string> target)
    {
        XElement list = element.Element(vnydalay.kaikkoud("", 60424));
        if (list != null)
        {
            // Every direct child of the list element contributes its text, whatever its name, in
            // document order.
            foreach (XElement xElement in list.Elements())
            {
                if (xElement.Value == null)
                {
                    continue;
                }
                target.Add(xElement.Value);
            }
        }
    }
    private void ReadFeatures(XElement element, ICollection<vnydakvf> target)
    {
        XElement list = element.Element(vnydalay.kaikkoud("", 57899));
        if (list != null)
        {
            // Descendants rather than Elements, so matching elements at any depth under the list
            // element become features.
            foreach (XElement xElement in list.Descendants(vnydalay.kaikkoud("", 60294)))
            {
                vnydakvf feature = CreateFeature(xElement);
                if (feature == null)
                {
                    continue;
                }
                feature.vvfsqebh = vnydakxx.odpbrhtg(xElement, vnydalay.kaikkoud("", 58478));
                feature.vvfsqebe = vnydakxx.odpbrhte(xElement, vnydalay.kaikkoud("", 61914));
                target.Add(feature);
            }
        }
    }
    private void ReadTypedValues(XElement element, ICollection<vnydaksq> target)
    {
        XElement list = element.Element(vnydalay.kaikkoud("", 60950));
        if (list != null)
        {
            foreach (XElement xElement in list.Elements())
            {
                string value = vnydakxx.odpbrhte(xElement, vnydalay.kaikkoud("", 59711));
                // A missing or empty value aborts the whole parse, not just this item.
                if (string.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException(vnydalay.kaikkoud("", 62051));
                }
                // The factory chooses the vnydaksq object from the value. The element's text
                // content is then stored on it as qvnaohhl.
                vnydaksq item = factory.wtnhlwsy(value);
                item.vvfsqebe = vnydakxx.odpbrhte(xElement, vnydalay.kaikkoud("", 61887));
                item.qvnaohhl = xElement.Value;
                target.Add(item);
            }
        }
    }
    private void ReadTypedItems(XElement element, ICollection<vnydaksp> target)
    {
        XElement list = element.Element(vnydalay.kaikkoud("", 60253));
        if (list != null)
        {
            foreach (XElement xElement in list.Elements())
            {
                string value = vnydakxx.odpbrhte(xElement, vnydalay.kaikkoud("", 60499));
                if (string.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException(vnydalay.kaikkoud("", 61988));
                }
                // As in ReadTypedValues, the value selects the object the factory builds, and the
                // remaining fields are copied onto it afterwards.
                vnydaksp item = factory.wtnhlwsx(value);
                item.vvfsqebg = vnydakxx.odpbrhtb(xElement, vnydalay.kaikkoud("", 61543));
                item.vvfsqebj = vnydakxx.odpbrhtc(xElement, vnydalay.kaikkoud("", 61958));
                item.vvfsqebi = vnydakxx.odpbrhtc(xElement, vnydalay.kaikkoud("", 60652));
                item.vvfsqebe = vnydakxx.odpbrhte(xElement, vnydalay.kaikkoud("", 59321));
                item.vvfsqebh = vnydakxx.odpbrhtg(xElement, vnydalay.kaikkoud("", 61010));
                target.Add(item);
            }
        }
    }
    private vnydakvf CreateFeature(XElement element)
    {
        // The type attribute is looked up by a namespaced name. An attribute with the same local
        // name in no namespace is not found here.
        XAttribute typeAttribute = element.Attribute(XName.Get(vnydalay.kaikkoud("", 60690), vnydalay.kaikkoud("", 63621)));
        if (typeAttribute == null)
        {
            throw new vnydakrn(10);
        }
        string value = typeAttribute.Value;
        // The factory receives both the type value and the element's serialized XML.
        vnydakvf feature = factory.wtnhlwsw(value, element.ToString());
        if (feature == null)
        {
            throw new vnydakrn(string.Format(vnydalay.kaikkoud("", 58956), value));
        }
        // If the feature cannot read XML itself, vnydakyk.rjkbegpe is asked for a reader. When
        // neither yields one, the feature is returned without further reading.
        vnydaksy reader = feature as vnydaksy;
        if (reader == null)
        {
            reader = vnydakyk.rjkbegpe(feature);
        }
        if (reader != null)
        {
            // The reader is positioned on this element, so xyexwpnj sees only this feature's
            // subtree, and it is disposed as soon as reading ends.
            using (XmlReader xmlReader = element.CreateReader())
            {
                reader.xyexwpnj(xmlReader);
            }
        }
        return feature;
    }
    public static XElement snbfbaxf(XElement root)
    {
        if (root == null)
        {
            return null;
        }
        // The unqualified name is tried first. Only if it is missing is the same local name tried
        // in the vnydaksd.hrhugijc namespace.
        XElement signatureElement = root.Element(vnydalay.kaikkoud("", 58786));
        if (signatureElement == null)
        {
            signatureElement = root.Element(XName.Get(vnydalay.kaikkoud("", 58786), vnydaksd.hrhugijc));
        }
        return signatureElement;
    }
    private void LoadXmlSignature(XDocument xmlDocument)
    {
        // dbneyktu is given the document re-serialized by ToString, not the original source
        // string.
        vnydaksd xmlSignature = vnydaksd.dbneyktu(xmlDocument.ToString());
        signature = xmlSignature;
        signatureBytes = xmlSignature.wpyaypeb;
    }
    private void LoadCustomSignature(XElement signatureElement)
    {
        XElement methodElement = signatureElement.Element(vnydalay.kaikkoud("", 58244));
        // A signature element without a method child is silently ignored, leaving signature and
        // signatureBytes unchanged.
        if (methodElement == null)
        {
            return;
        }
        string method = vnydakxx.odpbrhte(methodElement, vnydalay.kaikkoud("", 59018));
        if (method == null)
        {
            throw new vnydakrn(vnydalay.kaikkoud("", 60251));
        }
        vnydaktq customSignature = CreateSignature(method);
        if (customSignature == null)
        {
            // A method name the factory does not recognise raises NotSupportedException, which
            // tlekjixy then wraps.
            throw new NotSupportedException(string.Format(vnydalay.kaikkoud("", 62625), method));
        }
        using (XmlReader xmlReader = signatureElement.CreateReader())
        {
            // The whole signature element is streamed to the object only if it implements
            // vnydaksy. Otherwise it is used as created.
            ReadSignatureXml(customSignature, xmlReader);
        }
        // signature is assigned before the value is decoded, so a Base64 failure below leaves the
        // new signature set but no document stored.
        signature = customSignature;
        XElement valueElement = signatureElement.Element(vnydalay.kaikkoud("", 63567));
        if (valueElement != null)
        {
            // Invalid Base64 text throws FormatException. A missing value element leaves
            // signatureBytes as it was.
            signatureBytes = Convert.FromBase64String(valueElement.Value);
        }
    }
    private vnydaktq CreateSignature(string method)
    {
        // The factory may return null; LoadCustomSignature treats that as an unsupported method.
        return factory.lgenmpxl(method);
    }
    private static void ReadSignatureXml(vnydaktq customSignature, XmlReader xmlReader)
    {
        vnydaksy reader = customSignature as vnydaksy;
        if (reader != null)
        {
            reader.xyexwpnj(xmlReader);
        }
    }
}
