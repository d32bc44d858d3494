/*
 * Parses an XML string into a list of assertion objects, one content object and optional signature
 * bytes. trpnpifx parses the text and passes the tree to ParseDocument. ParseDocument clears and
 * refills the assertion list from every matching descendant, then finds the content element with
 * trpnpifs. If that element is in the xcjfowbe.qunhbucn namespace, the whole document goes to
 * xcjfowbe.ykahcmxq. Otherwise the content type named in the XML is created and filled from an
 * XmlReader. Every condition, property, test and content object comes from the factory passed to
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

internal sealed class xcjfowhn : xcjfowch
{
    /// <summary>
    /// Set by either ParseSignedIssuance or ParseContent. Neither ParseDocument nor trpnpifx clears
    /// it, so a document without a content element leaves the value from an earlier call in place.
    /// </summary>
    private xcjfowcs licenseContent;
    private xcjfowhm typeFactory;
    private List<xcjfowbz> assertions;
    /// <summary>
    /// Raw signature bytes. On the plain path they are decoded from base64 text; on the namespaced
    /// path they are taken from the issuance's brskopfd.
    /// </summary>
    private byte[] signatureBytes;
    /// <summary>
    /// Assigned only after ParseDocument returns, so a parse that throws leaves the previously
    /// stored document.
    /// </summary>
    private XDocument sourceDocument;

    public xcjfowcs duiuvgyo
    {
        get { return licenseContent; }
    }

    public byte[] duiuvgyp
    {
        get { return signatureBytes; }
    }

    public XDocument duiuvgyq
    {
        get { return sourceDocument; }
    }

    /// <summary>
    /// A null factory throws ArgumentNullException, because every condition, property, test and
    /// content object is built through it. The assertion list is created once here and reused by
    /// every later parse.
    /// </summary>
    public xcjfowhn(xcjfowhm factory)
    {
        if (factory == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 61332));
        }

        assertions = new List<xcjfowbz>();
        typeFactory = factory;
    }

    /// <summary>
    /// Returns the live list, not a copy. Changes made through it are also seen through the
    /// explicit interface property, and the next parse clears them.
    /// </summary>
    public IList<xcjfowbz> duiuvgyr
    {
        get { return assertions; }
    }

    IEnumerable<xcjfowbz> xcjfowch.hbaaeejk
    {
        get { return assertions; }
    }

    /// <summary>
    /// A null argument throws ArgumentNullException before the try block, so that exception is not
    /// wrapped.
    /// </summary>
    public void trpnpifx(string xml)
    {
        if (xml == null)
        {
            throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 62283));
        }

        try
        {
            XDocument document = XDocument.Parse(xml, LoadOptions.None);
            ParseDocument(document, xml);
            sourceDocument = document;
        }
        catch (Exception ex)
        {
            // xcjfowao exceptions pass through unchanged with their stack. Anything else is passed
            // to xcjfowbn.ctlkkdvh.tomiiabm, and the exception it returns is thrown. That includes
            // XmlException from parsing and the InvalidOperationException, NotSupportedException
            // and FormatException raised below.
            if (ex is xcjfowao)
            {
                throw;
            }

            throw xcjfowbn.ctlkkdvh.tomiiabm(ex);
        }
    }

    private void ParseDocument(XDocument document, string xml)
    {
        // Cleared first because the list is reused. If a later step throws, the list keeps the
        // assertions added up to that point.
        assertions.Clear();
        // Descendants searches the whole tree, so assertions at any depth are collected in
        // document order.
        foreach (var element in document.Descendants(xcjfowkc.mpsvpjxl("", 59382)))
        {
            xcjfowhh assertNode = ParseAssertion(element, xml);
            assertions.Add(assertNode);
        }

        // trpnpifs returns null when there is no matching content child; in that case only
        // assertions are loaded.
        XElement documentContentElement = trpnpifs(document.Root);
        if (documentContentElement == null)
        {
            return;
        }

        // The namespace of the found element decides the path: xcjfowbe.qunhbucn goes to the
        // issuance parser, anything else to ParseContent.
        if (documentContentElement.Name.NamespaceName == xcjfowbe.qunhbucn)
        {
            ParseSignedIssuance(document);
        }
        else
        {
            ParseContent(documentContentElement);
        }
    }

    private xcjfowhh ParseAssertion(XElement element, string xml)
    {
        // Each assertion is given the full source text, not just its own element.
        xcjfowhh assertNode = new xcjfowhh(xml);

        assertNode.ymbvjnsx = xcjfowhb.ujfhqgsp(element, xcjfowkc.mpsvpjxl("", 59161));
        assertNode.ymbvjnsy = xcjfowhb.ujfhqgsp(element, xcjfowkc.mpsvpjxl("", 59611));
        assertNode.ymbvjnsz = xcjfowhb.ujfhqgsq(element, xcjfowkc.mpsvpjxl("", 59364));
        assertNode.ymbvjnta = ReadDate(element, xcjfowkc.mpsvpjxl("", 61520));
        assertNode.ymbvjntb = ReadDate(element, xcjfowkc.mpsvpjxl("", 58335));
        assertNode.ymbvjntc = ReadDate(element, xcjfowkc.mpsvpjxl("", 59676));
        // Each helper below reads optional XML under this element. When that XML is absent, the
        // related member stays unset or its collection stays empty.
        ParseQuotaOverrides(element, assertNode);
        ParseLimitOverrides(element, assertNode);
        ParseInstanceDescriptors(element, assertNode.ymbvjntf);
        ParseValueList(element, assertNode.ymbvjntg);
        ParseConditions(element, assertNode.ymbvjntj);
        ParseTests(element, assertNode.ymbvjnth);
        ParseProperties(element, assertNode.ymbvjnti);
        return assertNode;
    }

    private void ParseQuotaOverrides(XElement element, xcjfowhh assertNode)
    {
        // Only a direct child is considered. Without it, ymbvjntd stays as the new assertion had
        // it.
        XElement licensingAssertionElement = element.Element(xcjfowkc.mpsvpjxl("", 60139));
        if (licensingAssertionElement != null)
        {
            xcjfowcv assertionQuotaOverrides = new xcjfowcv();
            assertionQuotaOverrides.egxrlrpr = xcjfowhb.ujfhqgsp(licensingAssertionElement, xcjfowkc.mpsvpjxl("", 58716));
            assertionQuotaOverrides.egxrlrpu = xcjfowhb.ujfhqgsp(licensingAssertionElement, xcjfowkc.mpsvpjxl("", 59430));
            assertionQuotaOverrides.egxrlrps = xcjfowhb.ujfhqgsp(licensingAssertionElement, xcjfowkc.mpsvpjxl("", 61668));
            assertionQuotaOverrides.egxrlrpt = xcjfowhb.ujfhqgsp(licensingAssertionElement, xcjfowkc.mpsvpjxl("", 58683));
            assertionQuotaOverrides.egxrlrpv = xcjfowhb.ujfhqgsp(licensingAssertionElement, xcjfowkc.mpsvpjxl("", 63655));
            assertionQuotaOverrides.egxrlrpw = xcjfowhb.ujfhqgsn(licensingAssertionElement, xcjfowkc.mpsvpjxl("", 61834));
            assertNode.ymbvjntd = assertionQuotaOverrides;
        }
    }

    private void ParseLimitOverrides(XElement element, xcjfowhh assertNode)
    {
        XElement limitsElement = element.Element(xcjfowkc.mpsvpjxl("", 58739));
        if (limitsElement != null)
        {
            xcjfowdn licensingLimitOverrides = new xcjfowdn();
            licensingLimitOverrides.bwrorhgb = xcjfowhb.ujfhqgsp(limitsElement, xcjfowkc.mpsvpjxl("", 61457));
            licensingLimitOverrides.bwrorhgc = xcjfowhb.ujfhqgsp(limitsElement, xcjfowkc.mpsvpjxl("", 57617));
            licensingLimitOverrides.bwrorhgd = xcjfowhb.ujfhqgsp(limitsElement, xcjfowkc.mpsvpjxl("", 59580));
            licensingLimitOverrides.bwrorhgf = xcjfowhb.ujfhqgsp(limitsElement, xcjfowkc.mpsvpjxl("", 59995));
            licensingLimitOverrides.bwrorhge = xcjfowhb.ujfhqgsp(limitsElement, xcjfowkc.mpsvpjxl("", 57438));
            licensingLimitOverrides.bwrorhgg = xcjfowhb.ujfhqgsm(limitsElement, xcjfowkc.mpsvpjxl("", 61140));
            assertNode.ymbvjnte = licensingLimitOverrides;
        }
    }

    private DateTime? ReadDate(XElement element, string attributeName)
    {
        return xcjfowhb.ujfhqgsr(element, attributeName);
    }

    /// <summary>
    /// Descendants finds descriptor elements at any depth below the assertion, so descriptors
    /// inside nested elements are included. Only each descriptor's ToString result is kept.
    /// </summary>
    private void ParseInstanceDescriptors(XElement element, ICollection<string> target)
    {
        xcjfowgl instanceDescriptor = default;
        foreach (var descriptorElement in element.Descendants(xcjfowkc.mpsvpjxl("", 59886)))
        {
            instanceDescriptor = new xcjfowgl();
            instanceDescriptor.pkrlxqgu = xcjfowhb.ujfhqgsp(descriptorElement, xcjfowkc.mpsvpjxl("", 59634));
            instanceDescriptor.pkrlxqgv = xcjfowhb.ujfhqgsp(descriptorElement, xcjfowkc.mpsvpjxl("", 62821));
            instanceDescriptor.pkrlxqgw = xcjfowhb.ujfhqgsp(descriptorElement, xcjfowkc.mpsvpjxl("", 63346));
            instanceDescriptor.pkrlxqgx = xcjfowhb.ujfhqgsp(descriptorElement, xcjfowkc.mpsvpjxl("", 61417));
            target.Add(instanceDescriptor.ToString());
        }
    }

    private void ParseValueList(XElement element, ICollection<string> target)
    {
        XElement listElement = element.Element(xcjfowkc.mpsvpjxl("", 58580));
        if (listElement != null)
        {
            // Only direct children are read, and each contributes its text. A child with no text
            // adds an empty string, since XElement.Value returns the concatenated text.
            foreach (var itemElement in listElement.Elements())
            {
                if (itemElement.Value != null)
                {
                    target.Add(itemElement.Value);
                }
            }
        }
    }

    private void ParseConditions(XElement element, ICollection<xcjfowej> target)
    {
        XElement conditionsElement = element.Element(xcjfowkc.mpsvpjxl("", 58113));
        if (conditionsElement != null)
        {
            // Condition elements are found at any depth within the conditions element.
            // CreateCondition throws instead of returning null when it cannot build one.
            foreach (var conditionElement in conditionsElement.Descendants(xcjfowkc.mpsvpjxl("", 58268)))
            {
                xcjfowej instanceDescriptor = CreateCondition(conditionElement);
                if (instanceDescriptor != null)
                {
                    // These assignments run after CreateCondition has loaded the object from XML,
                    // so they take precedence over anything that load set in the same members.
                    instanceDescriptor.ihrwrjwr = xcjfowhb.ujfhqgsp(conditionElement, xcjfowkc.mpsvpjxl("", 62625));
                    instanceDescriptor.hfybfusl = xcjfowhb.ujfhqgsr(conditionElement, xcjfowkc.mpsvpjxl("", 60640));
                    target.Add(instanceDescriptor);
                }
            }
        }
    }

    private void ParseProperties(XElement element, ICollection<xcjfowbs> target)
    {
        XElement propertiesElement = element.Element(xcjfowkc.mpsvpjxl("", 62476));
        if (propertiesElement != null)
        {
            foreach (var propertyElement in propertiesElement.Elements())
            {
                // Every direct child must name its type in this attribute. A missing or empty
                // value aborts the whole parse with InvalidOperationException, which trpnpifx then
                // wraps.
                string propertyTest = xcjfowhb.ujfhqgsp(propertyElement, xcjfowkc.mpsvpjxl("", 59995));
                if (string.IsNullOrEmpty(propertyTest))
                {
                    throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 60425));
                }

                xcjfowbs instanceDescriptor = typeFactory.uhmtinar(propertyTest);
                instanceDescriptor.ihrwrjwr = xcjfowhb.ujfhqgsp(propertyElement, xcjfowkc.mpsvpjxl("", 59210));
                // The element's text content becomes the property's value.
                instanceDescriptor.ihrwrjwt = propertyElement.Value;
                target.Add(instanceDescriptor);
            }
        }
    }

    private void ParseTests(XElement element, ICollection<xcjfowbr> target)
    {
        XElement testsElement = element.Element(xcjfowkc.mpsvpjxl("", 59177));
        if (testsElement != null)
        {
            foreach (var testElement in testsElement.Elements())
            {
                // Same rule as for properties: each direct child names its type, and one without
                // it aborts the whole parse.
                string xptestTest = xcjfowhb.ujfhqgsp(testElement, xcjfowkc.mpsvpjxl("", 62590));
                if (string.IsNullOrEmpty(xptestTest))
                {
                    throw new InvalidOperationException(xcjfowkc.mpsvpjxl("", 63215));
                }

                xcjfowbr instanceDescriptor = typeFactory.uhmtinaq(xptestTest);
                instanceDescriptor.ihrwrjwr = xcjfowhb.ujfhqgsp(testElement, xcjfowkc.mpsvpjxl("", 62605));
                instanceDescriptor.hfybfusl = xcjfowhb.ujfhqgsr(testElement, xcjfowkc.mpsvpjxl("", 58780));
                instanceDescriptor.byrfmcig = xcjfowhb.ujfhqgsm(testElement, xcjfowkc.mpsvpjxl("", 63517));
                instanceDescriptor.byrfmcii = xcjfowhb.ujfhqgsn(testElement, xcjfowkc.mpsvpjxl("", 57413));
                instanceDescriptor.byrfmcij = xcjfowhb.ujfhqgsn(testElement, xcjfowkc.mpsvpjxl("", 60464));
                target.Add(instanceDescriptor);
            }
        }
    }

    private xcjfowej CreateCondition(XElement element)
    {
        // The type is read from a namespace-qualified attribute. If it is missing, xcjfowao with
        // code 10 is thrown, which trpnpifx rethrows unwrapped.
        XAttribute propertyAttribute = element.Attribute(XName.Get(xcjfowkc.mpsvpjxl("", 59811), xcjfowkc.mpsvpjxl("", 60000)));
        if (propertyAttribute == null)
        {
            throw new xcjfowao(10);
        }

        string value = propertyAttribute.Value;
        // The factory receives both the type value and the element's full XML text.
        xcjfowej instanceDescriptor = typeFactory.ychnlwqx(value, element.ToString());
        if (instanceDescriptor == null)
        {
            throw new xcjfowao(string.Format(xcjfowkc.mpsvpjxl("", 62584), value));
        }

        // If the object cannot read XML itself, xcjfowho.cfgmxnlf is tried. If that also yields
        // null, the condition is returned without loading anything from XML.
        xcjfowca instanceDescriptorAsSettable = instanceDescriptor as xcjfowca;
        if (instanceDescriptorAsSettable == null)
        {
            instanceDescriptorAsSettable = xcjfowho.cfgmxnlf(instanceDescriptor);
        }

        if (instanceDescriptorAsSettable != null)
        {
            using (XmlReader reader = element.CreateReader())
            {
                instanceDescriptorAsSettable.yebbmqfn(reader);
            }
        }

        return instanceDescriptor;
    }

    /// <summary>
    /// Looks first for an unqualified child of the root, then for the same local name in the
    /// xcjfowbe.qunhbucn namespace, so the unqualified form wins when both exist. A null root
    /// returns null.
    /// </summary>
    public static XElement trpnpifs(XElement root)
    {
        if (root == null)
        {
            return null;
        }

        XElement contentElement = root.Element(xcjfowkc.mpsvpjxl("", 62921));
        if (contentElement == null)
        {
            contentElement = root.Element(XName.Get(xcjfowkc.mpsvpjxl("", 62921), xcjfowbe.qunhbucn));
        }

        return contentElement;
    }

    private void ParseSignedIssuance(XDocument document)
    {
        // Serialises the whole document, not just the content element, and passes it to
        // xcjfowbe.ykahcmxq. The resulting issuance becomes the content and supplies the signature
        // bytes.
        xcjfowbe issuance = xcjfowbe.ykahcmxq(document.ToString());
        licenseContent = issuance;
        signatureBytes = issuance.brskopfd;
    }

    private void ParseContent(XElement contentElement)
    {
        // Without a type child the method returns quietly, leaving the content and signature
        // fields untouched.
        XElement typeElement = contentElement.Element(xcjfowkc.mpsvpjxl("", 57418));
        if (typeElement == null)
        {
            return;
        }

        string typeName = xcjfowhb.ujfhqgsp(typeElement, xcjfowkc.mpsvpjxl("", 63498));
        if (typeName == null)
        {
            throw new xcjfowao(xcjfowkc.mpsvpjxl("", 58388));
        }

        xcjfowcs content = CreateContent(typeName);
        if (content == null)
        {
            // NotSupportedException is not xcjfowao, so trpnpifx wraps it.
            throw new NotSupportedException(string.Format(xcjfowkc.mpsvpjxl("", 62912), typeName));
        }

        // The reader covers the whole content element's subtree, including the signature child
        // that is read afterwards.
        using (XmlReader reader = contentElement.CreateReader())
        {
            LoadFromXml(content, reader);
        }

        // Assigned only after loading succeeds, so a failing load keeps the earlier content.
        licenseContent = content;
        XElement signatureElement = contentElement.Element(xcjfowkc.mpsvpjxl("", 59958));
        if (signatureElement != null)
        {
            // Invalid base64 throws FormatException, which trpnpifx wraps. With no signature
            // element, signatureBytes keeps any earlier value.
            signatureBytes = Convert.FromBase64String(signatureElement.Value);
        }
    }

    private xcjfowcs CreateContent(string typeName)
    {
        return typeFactory.uhmtinap(typeName);
    }

    private static void LoadFromXml(xcjfowcs content, XmlReader reader)
    {
        // Content types that do not implement xcjfowca are kept exactly as the factory created
        // them, with nothing read from the XML.
        xcjfowca xmlConvertable = content as xcjfowca;
        if (xmlConvertable != null)
        {
            xmlConvertable.yebbmqfn(reader);
        }
    }
}
