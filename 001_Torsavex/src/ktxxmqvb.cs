/*
 * Turns a license XML string into a list of ILicense objects and records how the document is
 * signed. xynjwyyx parses the text and calls ReadLicenses, which clears the shared licenses list
 * and builds one XmlLicense per matching element through ReadLicense and its Read* helpers.
 * ReadLicenses then looks for a signature element under the root and chooses between the XML-DSig
 * path and the factory-provider path. The results stay in the instance fields and are exposed
 * through the properties. The factory passed to the constructor creates every field, feature,
 * restriction and provider object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Torsavex.Licensing;

internal sealed class ktxxmqvb : ktxxmqud {

    /// <summary>
    /// Set only by ReadXmlSignature or ReadSignature. It stays null when the document has no
    /// signature element, or has one without a provider element.
    /// </summary>
    private ISignatureProvider signatureProvider;

    private ktxxmqva factory;

    private List<ILicense> licenses;

    /// <summary>
    /// Raw signature bytes, taken from the XML-DSig object or base64-decoded from the value element
    /// of a provider-style signature.
    /// </summary>
    private byte[] signatureValue;

    /// <summary>
    /// Assigned only after ReadLicenses finishes without throwing, so it stays null until the first
    /// successful load.
    /// </summary>
    private System.Xml.Linq.XDocument licenseDocument;

    public ISignatureProvider youwxhwp {
        get {
            return signatureProvider;
        }
    }

    public byte[] youwxhwq {
        get {
            return signatureValue;
        }
    }

    public System.Xml.Linq.XDocument youwxhwr {
        get {
            return licenseDocument;
        }
    }

    /// <summary>
    /// The factory is required because fields, features, restrictions and signature providers are
    /// all created through it.
    /// </summary>
    public ktxxmqvb(ktxxmqva licenseFactory) {
        if (licenseFactory == null) {
            throw new System.ArgumentNullException(ktxxmrfd.yrebargx("Ä÷ļÎđîðíñùîòò×òÐÞåùùòúîÑ", 59676));
        }
        licenses = new List<ILicense>();
        factory = licenseFactory;
    }

    /// <summary>
    /// Hands out the live list, so the caller's changes affect the same collection that the next
    /// load clears.
    /// </summary>
    public IList<ILicense> youwxhws {
        get {
            return licenses;
        }
    }

    IEnumerable<ILicense> ktxxmqud.youwxhwt {
        get {
            return licenses;
        }
    }

    /// <summary>
    /// Any failure that is not already a TorsavexLicenseException is passed to
    /// ktxxmqvy.ksdamrup.btneqgox and its result is thrown instead. This includes XML parse errors,
    /// the InvalidOperationException from ReadFields and ReadFeatures, and base64 FormatException.
    /// License exceptions are rethrown with their original stack.
    /// </summary>
    public void xynjwyyx(string xml) {
        if ((xml == null ? 0 : 1) == 0) {
            throw new System.ArgumentNullException(ktxxmrfd.yrebargx("§ÚÚ®Þæßãìÿþñîò¸¾ÐåßîØÊÎØÔÐÏÂ·¾", 59185));
        }

        try {
            // An empty string makes Parse throw an XmlException, which then goes through the
            // wrapping in the catch block.
            var document = System.Xml.Linq.XDocument.Parse(xml, System.Xml.Linq.LoadOptions.None);
            ReadLicenses(document, xml);
            licenseDocument = document;
        } catch (System.Exception ex) {
            if ((ex is TorsavexLicenseException ? 1 : 0) == 0) {
                throw ktxxmqvy.ksdamrup.btneqgox(ex);
            }
            throw;
        }
    }

    /// <summary>
    /// Clearing first means a failure partway through leaves the list holding only the licenses
    /// read before the failing element.
    /// </summary>
    private void ReadLicenses(System.Xml.Linq.XDocument document, string xml) {
        var list = licenses;
        list.Clear();
        // Descendants matches at any depth, so license elements nested inside other elements are
        // collected too, in document order.
        using (var enumerator = document.Descendants(ktxxmrfd.yrebargx("ÇßØÊ×åËµÛÓÐï×ØáÛäÛüÂÝìÚ°¿§©", 57876)).GetEnumerator()) {
            while (enumerator.MoveNext()) {
                var current = enumerator.Current;
                var license = ReadLicense(current, xml);
                licenses.Add(license);
            }
        }
        // An element found without a namespace goes to ReadSignature. One found in the XML-DSig
        // namespace goes to ReadXmlSignature. With no match the method returns and the signature
        // fields are left unchanged.
        var element = tmuqxnxv(document.Root);
        if ((element == null ? 0 : 1) == 0) {
            return;
        }

        if (string.Equals(element.Name.NamespaceName, XmlDigitalSignature.XmlDSigNamespace)) {
            ReadXmlSignature(document); return;
        }

        ReadSignature(element);
    }

    /// <summary>
    /// Each license is given the whole XML text, not just its own element, along with the values
    /// read from that element.
    /// </summary>
    private XmlLicense ReadLicense(System.Xml.Linq.XElement element, string xml) {
        var result = new XmlLicense(xml);
        result.Id = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("²ÆæÜ¯", 59037));
        result.Type = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("ÑÛðþÚñÑÚúîõÜé", 62575));
        result.Sites = ktxxmqur.yeepwuei(element, ktxxmrfd.yrebargx("¶Ïîæôò°Ôðè¸°µ", 62454));
        result.IssueDate = ReadDate(element, ktxxmrfd.yrebargx("°ÏýÚÕÛ°Úðîéðꬳ°", 61258));
        result.ExpireDate = ReadDate(element, ktxxmrfd.yrebargx("¶Ïîæôò¯ÏÕéíèíèð", 62050));
        result.SupportExpireDate = ReadDate(element, ktxxmrfd.yrebargx("¿ÏðÕ¨ÆðÚðîéð", 59320));
        ReadLicensee(element, result);
        ReadProduct(element, result);
        // Assemblies are searched with Descendants under the license element. Components,
        // restrictions, features and fields are each read only from their own direct child
        // element.
        ReadAssemblies(element, result.Assemblies);
        ReadComponents(element, result.Components);
        ReadRestrictions(element, result.Restrictions);
        ReadFeatures(element, result.Features);
        ReadFields(element, result.Fields);
        return result;
    }

    /// <summary>
    /// A missing licensee element leaves license.Licensee unset rather than creating an empty
    /// Licensee.
    /// </summary>
    private void ReadLicensee(System.Xml.Linq.XElement parent, XmlLicense license) {
        var element = parent.Element(ktxxmrfd.yrebargx("ÏÅ©°ÛÅæÜÇÖ­äÎÆÐô»Õûðüèô", 57512));
        if (element == null) {
            return;
        }
        var licensee = new Licensee();
        licensee.Id = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("·±¨à°Ôðè¸µ¿À»", 59135));
        licensee.Name = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("·Ïîæïéç", 61784));
        licensee.Company = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("³ÎÛàé«Àî¢ß", 58066));
        licensee.Url = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("·Ïîæ°Ôëôò°á¿À»", 63250));
        licensee.ContactInfo = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("©±¨à°Ôðè¸µÕç", 58698));
        licensee.Data = ktxxmqur.yeepwuef(element, ktxxmrfd.yrebargx("·°¨Ñ­öÜéò", 63670));
        license.Licensee = licensee;
    }

    /// <summary>
    /// Like ReadLicensee, this does nothing when the product element is absent.
    /// </summary>
    private void ReadProduct(System.Xml.Linq.XElement parent, XmlLicense license) {
        var element = parent.Element(ktxxmrfd.yrebargx("ÏÅ©¨ÕÐÌúæÇôÍÖø", 63265));
        if (element == null) {
            return;
        }
        var product = new Product();
        product.Id = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("¶Ïîæôò¯Ïîà", 59673));
        product.Name = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("¶Îåàî­õ", 60338));
        product.Version = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("¯ÍîïùÞü³Úàæåà", 62050));
        product.Url = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("¶Ïîæ£Î×ú×÷î", 62941));
        product.Copyright = ktxxmqur.yeepwueh(element, ktxxmrfd.yrebargx("¤Ú˲îÆÆÏ÷ãéÜ", 57681));
        product.Description = ktxxmqur.yeepwuee(element, ktxxmrfd.yrebargx("¶Ï­ÕðÌàù×äôð¨Õç", 61019));
        license.Product = product;
    }

    private DateTime? ReadDate(System.Xml.Linq.XElement element, string name) {
        return ktxxmqur.yeepwuej(element, name);
    }

    /// <summary>
    /// Every matching descendant becomes a ktxxmqvj built from four values. Only its ToString text
    /// is stored in the collection.
    /// </summary>
    private void ReadAssemblies(System.Xml.Linq.XElement parent, ICollection<string> assemblies) {
        foreach (var each in parent.Descendants(ktxxmrfd.yrebargx("®·°¨¨Î­àîâ¸°ÏÚÔì", 62142))) {
            var assembly = new ktxxmqvj {
                lxxhacxd = ktxxmqur.yeepwueh(each, ktxxmrfd.yrebargx("­Ï¦«µ×ÜÈèÕøðúÑè佽ý¾·¨", 60527)),
                lxxhacxe = ktxxmqur.yeepwueh(each, ktxxmrfd.yrebargx("ªž§¬»¾Ùã¤Îß¡¬¦®ÀÑÆÑ®¤ª", 60797)),
                lxxhacxf = ktxxmqur.yeepwueh(each, ktxxmrfd.yrebargx("«ÑðùÛìêôàÉÞôýōŋĎÐĝėĂ", 58019)),
                lxxhacxg = ktxxmqur.yeepwueh(each, ktxxmrfd.yrebargx("«ÚÕöôðÛìß¥Ñ¥£¤¸Â®ÊÈñ¸áö×", 62243)),
            };
            assemblies.Add(assembly.ToString());
        }
    }

    /// <summary>
    /// XElement.Value never returns null; it gives an empty string for an element with no text. So
    /// empty children add an empty entry to the collection.
    /// </summary>
    private void ReadComponents(System.Xml.Linq.XElement parent, ICollection<string> components) {
        var element = parent.Element(ktxxmrfd.yrebargx("¶Ïîæôò¯ÏÕéíèíèð", 58635));
        if (element != null) {
            using (var enumerator = element.Elements().GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    var current = enumerator.Current;
                    var value = current.Value;
                    if (value != null) {
                        components.Add(current.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only restriction elements under the restrictions child are searched, but at any depth below
    /// it.
    /// </summary>
    private void ReadRestrictions(System.Xml.Linq.XElement parent, ICollection<Restriction> restrictions) {
        System.Xml.Linq.XElement element = parent.Element(ktxxmrfd.yrebargx("¶Ï­ÊÐâãòà°õÅöÙéÿö", 59466));
        if (element != null) {
            using (var enumerator = element.Descendants(ktxxmrfd.yrebargx("«ÕÊê»àœÁ¸ü¡§¦ÆÂé", 63394)).GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    var current = enumerator.Current;
                    var restriction = CreateRestriction(current);
                    if ((restriction == null ? 0 : 1) != 0) {
                        // Id and ExpireDate are assigned after CreateRestriction has let the
                        // restriction read itself, so these values replace anything that Read set.
                        restriction.Id = ktxxmqur.yeepwueh(current, ktxxmrfd.yrebargx("«Ïîæ°âàîîè¢Ê×", 58049));
                        restriction.ExpireDate = ktxxmqur.yeepwuej(current, ktxxmrfd.yrebargx("«Ïîæ°âàîõñéÓÒ", 58542));
                        restrictions.Add(restriction);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each direct child must name its type. An empty or missing type throws, and the rest of the
    /// load stops.
    /// </summary>
    private void ReadFields(System.Xml.Linq.XElement parent, ICollection<Field> fields) {
        System.Xml.Linq.XElement element = parent.Element(ktxxmrfd.yrebargx("§ÏÐâôöÔÏæöÑ÷", 61322));
        if (element != null) {
            using (var enumerator = element.Elements().GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    var current = enumerator.Current;
                    string type = ktxxmqur.yeepwueh(current, ktxxmrfd.yrebargx("©Óðöû¥âà", 59217));
                    if (string.IsNullOrEmpty(type)) {
                        throw new System.InvalidOperationException(ktxxmrfd.yrebargx("§ÏÐâôöÔÏæö÷öÎ£²½Ñµ¤Ëû­§ÛÿãÚíµ×εöçÏé²ÓÉÌëçðÙøÕÙÆÎêÀöݴóÅÒõ²üïÎðÌ«ÆÁé£ìè÷ãËϹ»Áަ°ÜÑÃÂ¶ÈÒÓÇ¬¯²È", 59619));
                    }
                    // The element's whole text content becomes the field value. For a child with
                    // nested elements, that is their concatenated text.
                    Field field = factory.CreateField(type);
                    field.Id = ktxxmqur.yeepwueh(current, ktxxmrfd.yrebargx("©Óðöû¥âà§Éå", 58055));
                    field.Value = current.Value;
                    fields.Add(field);
                }
            }
        }
    }

    /// <summary>
    /// Works like ReadFields: a type is required and the factory creates the concrete Feature. Id,
    /// expiry, description, data and key are then read from the same child.
    /// </summary>
    private void ReadFeatures(System.Xml.Linq.XElement parent, ICollection<Feature> features) {
        System.Xml.Linq.XElement element = parent.Element(ktxxmrfd.yrebargx("³ÕÐÉêíç", 61569));
        if (element != null) {
            using (var enumerator = element.Elements().GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    var current = enumerator.Current;
                    string type = ktxxmqur.yeepwueh(current, ktxxmrfd.yrebargx("¯ÕÎïÞàî°Õç", 60603));
                    if (string.IsNullOrEmpty(type)) {
                        throw new System.InvalidOperationException(ktxxmrfd.yrebargx("³ÕÐÉøèûš£½¸õ«Ã§¨ç×ÕêïÛAäçåøîÉÄ¢Î²¥¾ÌÄéÐæ²ë¨ÜÒˮ̶ĴïÅÏÉíÉêÀàÏÎó¢øêéìöÙøªÎᲧÞû¡êËÐ", 57637));
                    }
                    Feature feature = factory.CreateFeature(type);
                    feature.Id = ktxxmqur.yeepwueh(current, ktxxmrfd.yrebargx("¯ÕÎïÞàî°Õç¯Ïîà", 58785));
                    feature.ExpireDate = ktxxmqur.yeepwuej(current, ktxxmrfd.yrebargx("¯ÕÎïÞàî°Õç¬Ô¸«ɶ۟Ý", 57448));
                    feature.Description = ktxxmqur.yeepwuee(current, ktxxmrfd.yrebargx("¯ÕÎïÞàî°Õç«Ô˭ɢÜÿ", 62226));
                    feature.Data = ktxxmqur.yeepwuef(current, ktxxmrfd.yrebargx("¯ÕÎïÞàî°Õç¬Ï¹", 60069));
                    feature.Key = ktxxmqur.yeepwuef(current, ktxxmrfd.yrebargx("¯ÕÎïÞàî°Õç«ÎÕì×Ü", 61584));
                    features.Add(feature);
                }
            }
        }
    }

    /// <summary>
    /// The type comes from a namespaced attribute. A missing attribute throws BadRestrictionFormat
    /// and a null result from the factory throws a formatted license exception, so every path that
    /// returns gives a non-null restriction.
    /// </summary>
    private Restriction CreateRestriction(System.Xml.Linq.XElement element) {
        var typeAttribute = element.Attribute(System.Xml.Linq.XName.Get(ktxxmrfd.yrebargx("«×ÑðØðæöï", 63044), ktxxmrfd.yrebargx("¸°¨Ôïôò°á·óù÷ËÎḛ̂³°ì", 60302)));
        if ((typeAttribute == null ? 0 : 1) == 0) {
            throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);
        }

        string type = typeAttribute.Value;
        // The factory receives the type and the element's full XML text.
        var restriction = factory.CreateRestriction(type, element.ToString());
        if (restriction == null) {
            throw new TorsavexLicenseException(string.Format(ktxxmrfd.yrebargx("³°¨Ôïôò°á¯æðÞðúx£ÎðÙÙôÔð̵¶ìÔëéæøÓÂæëÒ÷ùÌõÇÎÀûËïÀåàÎÔÊýÐÉÅãÍÉßóߤʹõÙ²Ïۭʲ«·Øú£ÓýòÑÆã¯ÕæÌɬ¶Ý", 59423), type));
        }

        // If the restriction cannot read XML itself, ktxxmqvc.qmkdpkkl is asked for a serializable
        // wrapper. When that is also null, the restriction keeps only what the factory gave it.
        var serializable = restriction as ILicenseSerializable;
        if ((serializable == null ? 0 : 1) == 0) {
            serializable = ktxxmqvc.qmkdpkkl(restriction);
        }
        if (serializable != null) {
            using (System.Xml.XmlReader reader = element.CreateReader()) {
                serializable.Read(reader);
            }
        }
        return restriction;
    }

    /// <summary>
    /// The unnamespaced name is tried first and the XML-DSig namespace only as a fallback. A null
    /// root, as for a document without a root, returns null.
    /// </summary>
    public static System.Xml.Linq.XElement tmuqxnxv(System.Xml.Linq.XElement root) {
        if (root == null) {
            return null;
        }
        var element = root.Element(ktxxmrfd.yrebargx("¡ÎÐÛàãòÜñã¡ÎÍñÛÕÉÎñò", 61327));
        if (element == null) {
            element = root.Element(System.Xml.Linq.XName.Get(ktxxmrfd.yrebargx("¡ÎÐÛàãòÜñã¡ÎÍñÛÕÉÎñò", 61327), XmlDigitalSignature.XmlDSigNamespace));
        }
        return element;
    }

    private void ReadXmlSignature(System.Xml.Linq.XDocument document) {
        // Uses the text of the whole document, not just the signature element, and takes the
        // signature bytes from the resulting object.
        var xmlSignature = XmlDigitalSignature.CreateFromSignedXml(document.ToString());
        signatureProvider = xmlSignature;
        signatureValue = xmlSignature.SignatureValue;
    }

    /// <summary>
    /// Without a provider element this sets nothing, not even signatureValue, although a value
    /// element may exist.
    /// </summary>
    private void ReadSignature(System.Xml.Linq.XElement signatureElement) {
        var providerElement = signatureElement.Element(ktxxmrfd.yrebargx("¡Ï÷éÕøÌŋýÄ­ÙéÐêë¶ÐâàéÏ÷ã¨èáìéïÎ", 61870));
        if (providerElement != null) {
            string providerName = ktxxmqur.yeepwueh(providerElement, ktxxmrfd.yrebargx("ãªþù®éÛîéúì·ÙßĂ˶", 58794));
            if ((providerName == null ? 0 : 1) == 0) {
                throw new TorsavexLicenseException(ktxxmrfd.yrebargx("§ÏÐâÕÀæåÍ¶­Ï÷éÕøÌ±¹ÛñÛÍ˱ÚôÌøÛÀÖ", 58317));
            }

            var provider = CreateSignatureProvider(providerName);
            if ((provider == null ? 0 : 1) == 0) {
                throw new System.NotSupportedException(string.Format(ktxxmrfd.yrebargx("¬Ùéó¯á²Ãðîú¸ÿïôöÚöÝ¸æܼÙß¼ÜüâìóåÿûÊ˺äÆÇ¶ëØÀÒÁÄɻǹoèÙÕäøòàñ±òô¦¶²ÿõ¦¨×Íß¥®è²»¼୺ú¾èôɨ¶÷ëïŲïűô·ïÖ»¢áïëæǽйÎÛÌÝഩ¸±ÏÔ½îÖÖÎæ¤𯕾¸¶", 59808), providerName));
            }

            // The provider reads from a reader over the whole signature element, not only the
            // provider element, so its Read sees the value element as well.
            using (System.Xml.XmlReader reader = signatureElement.CreateReader()) {
                ReadSignatureProvider(provider, reader);
            }
            // Assigned before the value is decoded. A FormatException from invalid base64
            // therefore leaves the new provider stored while signatureValue keeps its earlier
            // contents.
            signatureProvider = provider;

            var valueElement = signatureElement.Element(ktxxmrfd.yrebargx("­ÍôŪ¬ÐèÆËúâî¬Õéè²÷޲èà÷", 60762));
            if (valueElement != null) {
                signatureValue = System.Convert.FromBase64String(valueElement.Value);
            }
        }
    }

    private ISignatureProvider CreateSignatureProvider(string name) {
        return factory.CreateSignatureProvider(name);
    }

    /// <summary>
    /// Providers that do not implement ILicenseSerializable are used as the factory created them,
    /// with no configuration read from the XML.
    /// </summary>
    private static void ReadSignatureProvider(ISignatureProvider provider, System.Xml.XmlReader reader) {
        var serializable = provider as ILicenseSerializable;
        if (serializable != null) {
            serializable.Read(reader);
        }
    }
}
