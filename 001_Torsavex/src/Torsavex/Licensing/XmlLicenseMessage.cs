/*
 * Parses an XML license response into a list of license objects plus an optional signature
 * provider and signature bytes. LoadXml(string) parses the text and builds one license from each
 * license element found anywhere in the document. Each license is filled from its child sections,
 * and the factory builds fields, features, restrictions and signature providers from type names.
 * It then looks for a signature element directly under the root. A signature in the XML-DSig
 * namespace hands the whole document to XmlDigitalSignature; any other signature element is read
 * through a factory-created provider. The license list is shared across loads and cleared each
 * time, while the signature fields are only assigned when a signature is actually read.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Linq;

#nullable enable

namespace Torsavex.Licensing
{
    /// <summary>
    /// XML serialized license message.
    /// </summary>
    internal sealed class XmlLicenseMessage : ILicenseMessage
    {
        /// <summary>
        /// Set by either LoadResponseSignature overload; stays null when the root has no signature
        /// element, or when a non-DSig signature has no SignatureMethod child.
        /// </summary>
        private ISignatureProvider? mSignatureProvider;
        /// <summary>
        /// Never null after construction; every field, feature, restriction and signature provider
        /// is created through it by type name.
        /// </summary>
        private XmlLicenseFactory mFactory;
        /// <summary>
        /// A single list serves both Licenses properties, so callers holding the IList view can add
        /// or remove licenses directly.
        /// </summary>
        private List<ILicense> mLicenses;
        /// <summary>
        /// Comes from XmlDigitalSignature in the DSig case, or from the base64 text of the
        /// SignatureValue element otherwise.
        /// </summary>
        private byte[]? mSignatureValue;
        /// <summary>
        /// Assigned only after the inner load returns without throwing.
        /// </summary>
        private XDocument? mOriginalXml;

        /// <summary>
        /// See <see cref="ILicenseMessage.SignatureProvider"/>.
        /// </summary>
        public ISignatureProvider? SignatureProvider
        {
            get { return this.mSignatureProvider; }
        }

        /// <summary>
        /// See<see cref="ILicenseMessage.SignatureValue"/>.
        /// </summary>
        public byte[]? SignatureValue
        {
            get
            {
                return this.mSignatureValue;
            }
        }

        /// <summary>
        /// See<see cref="ILicenseMessage.OriginalXml"/>.
        /// </summary>
        public XDocument? OriginalXml
        {
            get
            {
                return this.mOriginalXml;
            }
        }

        /// <summary>
        /// Constructs a new instance of XmlLicenseMessage with the specified licensing 
        /// message factory instance.
        /// </summary>
        /// <param name="factory">Licensing message factory instance.</param>
        public XmlLicenseMessage(XmlLicenseFactory factory) : base()
        {
            // Without this check a null factory would surface later as a NullReferenceException
            // during the first field, feature or restriction lookup.
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));
            this.mLicenses = new List<ILicense>();
            this.mFactory = factory;
        }

        /// <summary>
        /// See <see cref="ILicenseMessage.Licenses"/>.
        /// </summary>
        public System.Collections.Generic.IList<ILicense> Licenses
        {
            get { return this.mLicenses; }
        }
        /// <summary>
        /// The explicit interface view returns the same list, exposed only as an enumeration.
        /// </summary>
        IEnumerable<ILicense> ILicenseMessage.Licenses
        {
            get { return this.mLicenses; }
        }

        /// <summary>
        /// Loads a portable license by parsing the specified XML string.
        /// </summary>
        /// <param name="xml">The XML string representing the license.</param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="TorsavexLicenseException"></exception>
        public void LoadXml(string xml)
        {
            // Checked before the try block so the ArgumentNullException reaches the caller
            // unwrapped.
            if (xml == null)
                throw new ArgumentNullException(nameof(xml));
            try
            {
                // The raw string, not the parsed document, is what each license later receives.
                var doc = System.Xml.Linq.XDocument.Parse(xml, LoadOptions.None);
                LoadXml(doc, xml);
                this.mOriginalXml = doc;
            }
            catch (Exception e)
            {
                // License exceptions pass through unchanged. Everything else is wrapped by
                // CreateXmlException, including XML parse errors, the InvalidOperationException
                // for missing field or feature types, NotSupportedException and base64
                // FormatException.
                if (e is TorsavexLicenseException)
                    throw;
                throw LicenseExceptionFactory.Default.CreateXmlException(e);
            }
        }

        private void LoadXml(System.Xml.Linq.XDocument value, string licenseText)
        {
            var licenses = this.mLicenses;
            // Cleared so a repeated load replaces rather than appends. If a later step throws, the
            // list keeps whatever licenses were added before the failure.
            licenses.Clear();

            // Strictly enumerate all descendant <license> elements, not only the ones that are DIRECT descendants of <Response> (the first or root element)
            // For example, if the top-level XML is a StatusReason like this, there will be no license at all.
            /// <code>
            /// <![CDATA[
            /// <StatusReason>
            ///    <Status>Success</Status>
            ///    <Reason></Reason>
            ///  </StatusReason>
            /// ]]>
            /// </code>
            foreach (var element in value.Descendants(XmlLicenseFactory.kNameLicense))
            {
                // Every license element at any depth is loaded, and each gets the full response
                // text.
                var lic = LoadLicense(element, licenseText);
                licenses.Add(lic);
            }

            // Only direct children of the root are searched, so a signature nested deeper is not
            // found and the message is left unsigned.
            var enDigiSig = GetDigitalSignatureEle(value.Root);
            if(enDigiSig == null)
                return;
            // A DSig-namespaced signature covers the whole document, so the document rather than
            // the element is passed on.
            if (enDigiSig.Name.NamespaceName == XmlDigitalSignature.XmlDSigNamespace)
            {
                //reading the whole response xml
                this.LoadResponseSignature(value);
            }
            else
            {
                //reading the xml from activation service
                this.LoadResponseSignature(enDigiSig);
            }

        }

        #region load license
        private XmlLicense LoadLicense(System.Xml.Linq.XElement el, string xmlString)
        {
            // The license is constructed with the entire response text, not just this element's
            // XML.
            var license = new XmlLicense(xmlString);
            license.Id = XmlHelper.GetValue(el, XmlLicenseFactory.kNameId);
            license.Type = XmlHelper.GetValue(el, XmlLicenseFactory.kNameType);
            license.Sites = XmlHelper.GetValues(el, XmlLicenseFactory.kNameSites);
            license.IssueDate = LoadDate(el, XmlLicenseFactory.kNameIssueDate);
            license.ExpireDate = LoadDate(el, XmlLicenseFactory.kNameExpireDate);
            license.SupportExpireDate = LoadDate(el, XmlLicenseFactory.kNameSupportExpireDate);
            // Each loader fills a separate part of the license and none reads another's output, so
            // their order does not matter.
            LoadLicensee(el, license);
            LoadProduct(el, license);
            LoadAssemblies(el, license.Assemblies);
            LoadComponents(el, license.Components);
            LoadRestrictions(el, license.Restrictions);
            LoadFeatures(el, license.Features);
            LoadFields(el, license.Fields);
            return license;
        }
        

        private void LoadLicensee(XElement el, XmlLicense license)
        {
            // Only a direct child is used; without one, Licensee is left at its default.
            XElement? licesee = el.Element(XmlLicenseFactory.kNameLicensee);
            if (licesee != null)
            {
                Licensee l = new Licensee();
                l.Id = XmlHelper.GetValue(licesee, XmlLicenseFactory.kNameId);
                l.Name = XmlHelper.GetValue(licesee, XmlLicenseFactory.kNameName);
                l.Company = XmlHelper.GetValue(licesee, XmlLicenseFactory.kNameCompany);
                l.Url = XmlHelper.GetValue(licesee, XmlLicenseFactory.kNameURL);
                l.ContactInfo = XmlHelper.GetValue(licesee, XmlLicenseFactory.kNameContactInfo);
                l.Data = XmlHelper.GetBinaryValue(licesee, XmlLicenseFactory.kNameData);
                license.Licensee = l;
            }
        }
        private void LoadProduct(XElement el, XmlLicense license)
        {
            XElement? product = el.Element(XmlLicenseFactory.kNameProduct);
            if (product != null)
            {
                Product p = new Product();
                p.Id = XmlHelper.GetValue(product, XmlLicenseFactory.kNameId);
                p.Name = XmlHelper.GetValue(product, XmlLicenseFactory.kNameName);
                p.Version = XmlHelper.GetValue(product, XmlLicenseFactory.kNameVersion);
                p.Url = XmlHelper.GetValue(product, XmlLicenseFactory.kNameURL);
                p.Copyright = XmlHelper.GetValue(product, XmlLicenseFactory.kNameCopyright);
                // Description is read with GetAllText, unlike the other product values.
                p.Description = XmlHelper.GetAllText(product, XmlLicenseFactory.kNameDescription);

                license.Product = p;
            }
        }

        private DateTime? LoadDate(XElement el, string valueName)
        {
            return XmlHelper.GetDateValue(el, valueName);
        }

        private void LoadAssemblies(XElement el, ICollection<string> dest)
        {
            // Descendants picks up fingerprint elements at any depth under the license. Each one
            // is stored as its ToString text rather than as an object.
            foreach (var component in el.Descendants(XmlLicenseFactory.kNameFingerprinAssemblyinfo))
            {
                var finger = new FingerprinAssemblyinfo();
                finger.Name = XmlHelper.GetValue(component, XmlLicenseFactory.kNameAssemblyName);
                finger.Version = XmlHelper.GetValue(component, XmlLicenseFactory.kNameAssemblyVersion);
                finger.PublicKeyToken = XmlHelper.GetValue(component, XmlLicenseFactory.kNameAssemblyPubKeyToken);
                finger.Hash = XmlHelper.GetValue(component, XmlLicenseFactory.kNameAssemblyHash);
                dest.Add(finger.ToString());
            }
        }

        private void LoadComponents(XElement el, ICollection<string> dest)
        {
            XElement? ele = el.Element(XmlLicenseFactory.kNameComponents);

            if(ele != null)
            {
                // Every direct child counts regardless of its name, and its concatenated text
                // content is added, including empty text.
                foreach (var component in ele.Elements())
                {
                    if (component.Value != null)
                        dest.Add(component.Value);
                }
            }
        }

        private void LoadRestrictions(XElement el, ICollection<Restriction> dest)
        {
            XElement? ele = el.Element(XmlLicenseFactory.kNameRestrictions);

            if(ele != null)
            {
                // Restriction elements at any depth under Restrictions are loaded, in document
                // order.
                foreach (var element in ele.Descendants(XmlLicenseFactory.kNameRestriction))
                {
                    Restriction? rest = LoadRestriction(element);
                    if (rest != null)
                    {
                        // Id and ExpireDate are set after the restriction has read its own XML, so
                        // these values overwrite anything Read assigned.
                        rest.Id = XmlHelper.GetValue(element, XmlLicenseFactory.kNameId);
                        rest.ExpireDate = XmlHelper.GetDateValue(element, XmlLicenseFactory.kNameExpireDate);
                        dest.Add(rest);
                    }
                }
            }
        }

        private void LoadFields(XElement el, ICollection<Field> dest)
        {
            XElement? ele = el.Element(XmlLicenseFactory.kNameFields);

            if(ele != null)
            {
                foreach (var element in ele.Elements())
                {
                    // A missing or empty type throws InvalidOperationException, which LoadXml
                    // rewraps as an XML exception.
                    var fieldType = XmlHelper.GetValue(element, XmlLicenseFactory.kNameFieldType);
                    if (String.IsNullOrEmpty(fieldType))
                        throw new InvalidOperationException("Missing field type attribute.");
                    Field field = this.mFactory.CreateField(fieldType);
                    // The field's value is the element's whole text content, including text from
                    // any child elements.
                    field.Value = element.Value;
                    field.Id = XmlHelper.GetValue(element, XmlLicenseFactory.kNameId);
                    dest.Add(field);
                }
            }
        }

        private void LoadFeatures(XElement el, ICollection<Feature> dest)
        {
            XElement? ele = el.Element(XmlLicenseFactory.kNameFeatures);

            if(ele != null)
            {
                foreach (var element in ele.Elements())
                {
                    var type = XmlHelper.GetValue(element, XmlLicenseFactory.kNameType);
                    if (String.IsNullOrEmpty(type))
                        throw new InvalidOperationException("Missing feature type attribute.");
                    // The factory maps the type name to a concrete Feature; the remaining
                    // properties are then filled from child values.
                    Feature feature = this.mFactory.CreateFeature(type);
                    feature.Description = XmlHelper.GetAllText(element, XmlLicenseFactory.kNameDescription);
                    feature.Data = XmlHelper.GetBinaryValue(element, XmlLicenseFactory.kNameData);
                    feature.Id = XmlHelper.GetValue(element, XmlLicenseFactory.kNameId);
                    feature.Key = XmlHelper.GetBinaryValue(element, XmlLicenseFactory.kNameFeatureKey);
                    // The feature's expiry uses its own name constant, not the one used for
                    // licenses and restrictions.
                    feature.ExpireDate = XmlHelper.GetDateValue(element, XmlLicenseFactory.kNameFeatureExpireDate);
                    dest.Add(feature);
                }
            }
        }

        private Restriction? LoadRestriction(XElement el)
        {
            // The type comes from the schema-instance namespace attribute (xsi:type), not from a
            // plain type attribute. A missing one throws BadRestrictionFormat.
            XAttribute? attr = el.Attribute(System.Xml.Linq.XName.Get(XmlLicenseFactory.kNameType, XmlLicenseFactory.kXmlSchemaInstanceNamespace));
            if (attr == null)
                throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);

            string? restrictionType = attr.Value;

            // The factory receives both the type name and the element's serialized XML.
            Restriction? restriction = this.mFactory.CreateRestriction(restrictionType, el.ToString());
            if (restriction == null)
                throw new TorsavexLicenseException(string.Format("Can't create restriction type {0}. Restriction type may be unsupported or license is corrupted.", restrictionType));
            // A restriction that is not itself serializable may get an adapter from
            // Serializable.GetSerializable. If neither exists, it is returned without reading the
            // element.
            ILicenseSerializable? serilizable = restriction as ILicenseSerializable;

            if (serilizable == null)
                serilizable = Serializable.GetSerializable(restriction);

            if (serilizable != null)
            {
                using XmlReader r = el.CreateReader();
                serilizable.Read(r);
            }
            return restriction;
        }
        #endregion

        #region load signature

        /// <summary>
        /// A null input returns null. The unqualified name is tried before the DSig-namespaced
        /// name, so an unqualified signature wins when both are present.
        /// </summary>
        public static XElement? GetDigitalSignatureEle(XElement? el)
        {
            if (el == null)
                return null;

            var paranSignature = el.Element(XmlLicenseFactory.kNameDigitalSignature);
            if (paranSignature == null)
                paranSignature = el.Element(System.Xml.Linq.XName.Get(XmlLicenseFactory.kNameDigitalSignature, XmlDigitalSignature.XmlDSigNamespace));

            return paranSignature;
        }

        private void LoadResponseSignature(XDocument value)
        {
            // The document is re-serialized to a string for verification-style parsing. The
            // resulting object serves as both the provider and the source of the signature bytes.
            XmlDigitalSignature sig = XmlDigitalSignature.CreateFromSignedXml(value.ToString());
            this.mSignatureProvider = sig;

            this.mSignatureValue = sig.SignatureValue;
        }
        private void LoadResponseSignature(XElement el)
        {
            // Without a SignatureMethod child, the method returns silently and leaves the provider
            // and value unchanged.
            XElement? ele = el.Element(XmlLicenseFactory.kNameSignatureMethod);

            if (ele == null)
                return;

            String? name = XmlHelper.GetValue(ele, XmlLicenseFactory.kNameSigAlg);

            // This TorsavexLicenseException passes through LoadXml unwrapped.
            if (name == null)
                throw new TorsavexLicenseException("Signature method is missing.");

            ISignatureProvider? provider = CreateSignatureProvider(name);

            // Unlike the missing-method case above, this exception is wrapped by LoadXml's XML
            // exception.
            if (provider == null)
                throw new NotSupportedException(String.Format("Unsupported signature method '{0}'.", name));

            // The reader covers the whole signature element, not just SignatureMethod, so the
            // provider sees every signature child.
            using (var r = el.CreateReader())
            {
               LoadSignatureValue(provider, r);
            }

            // Assigned only after the provider has read its data without throwing.
            this.mSignatureProvider = provider;

            XElement? ele2 = el.Element(XmlLicenseFactory.kNameSignatureValue);

            // SignatureValue is optional; if it is absent, mSignatureValue keeps its previous
            // value.
            if(ele2 != null)
                this.mSignatureValue = Convert.FromBase64String(ele2.Value);

        }
        private ISignatureProvider? CreateSignatureProvider(string name)
        {
            return this.mFactory.CreateSignatureProvider(name);
        }

        private static void LoadSignatureValue(ISignatureProvider provider, XmlReader reader)
        {
            // Providers that do not implement ILicenseSerializable are kept without reading
            // anything from the signature element.
            ILicenseSerializable? serializable = provider as ILicenseSerializable;
            if (serializable != null)
                serializable.Read(reader);
        }

        #endregion
    }
}
