/*
 * Turns a license XML string into a list of license objects and records the signature provider and
 * signature bytes found under the document root. Load parses the text and calls InitLicenses,
 * which builds one XmlLicense per License element through ParseLicense and its Get helpers, then
 * looks for a signature element. A signature element in the XML digital signature namespace goes
 * to VerifySignature; any other goes to VerifyChecksum. The factory creates every Field, Feature,
 * Restriction and checksum provider from a type name read from the XML. The verify methods here
 * only store the provider and the signature bytes behind the SignatureProvider and Signature
 * properties.
 */
using System;
using System.Collections.Generic;
using Torsavex.Licensing;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    /// @cond NeverShow
    internal sealed class XmlVerifiedLicense : IVerifiedLicense
    {
        /// <summary>
        /// Set only by VerifySignature or VerifyChecksum, so it stays null when the document has no
        /// usable signature element.
        /// </summary>
        private ISignatureProvider signatureProvider;
        private XmlLicenseFactory factory;
        /// <summary>
        /// Created once in the constructor and refilled on each Load, so a caller holding the
        /// Licenses list sees the new contents.
        /// </summary>
        private List<ILicense> licenses;
        private byte[] signature;
        /// <summary>
        /// Assigned only after InitLicenses finishes without throwing, so a failed Load leaves the
        /// previous document in place.
        /// </summary>
        private XDocument xDoc;

        public ISignatureProvider SignatureProvider { get { return this.signatureProvider; } }
        public byte[] Signature { get { return this.signature; } }
        public XDocument XDocument { get { return this.xDoc; } }

        public XmlVerifiedLicense(XmlLicenseFactory f)
        {
            if (f == null) { throw new ArgumentNullException("f"); }

            this.licenses = new List<ILicense>();
            this.factory = f;
        }

        public IList<ILicense> Licenses { get { return this.licenses; } }
        IEnumerable<ILicense> IVerifiedLicense.Licenses { get { return this.licenses; } }

        public void Load(string content)
        {
            if (content == null) { throw new ArgumentNullException("content"); }

            try
            {
                var doc = XDocument.Parse(content, LoadOptions.None);

                this.InitLicenses(doc, content);

                this.xDoc = doc;
            }
            catch (Exception e)
            {
                // License exceptions such as BadRestrictionFormat pass through unchanged so their
                // status survives; any other failure, including XmlException from parsing, the
                // field and feature type checks and base64 errors, is wrapped as
                // InvalidXmlLicense.
                if (e is TorsavexLicenseException){throw;}

                throw LicenseErrors.InvalidXmlLicense.GenerateException(e);
            }
        }

        private void InitLicenses(XDocument doc,string sourceContent)
        {
            // Clearing first keeps a second Load from adding to the licenses of the first.
            this.licenses.Clear();

            // get all licenses
            foreach (XElement e in doc.Descendants(LicenseTags.License))
            {
                // Descendants finds License elements at any depth, and each one is parsed with the
                // complete source text.
                XmlLicense l = this.ParseLicense(e,sourceContent);
                this.licenses.Add(l);
            }

            // get the root signature element
            XElement signature = GetSignatureElement(doc.Root);
            
            // is there a signature
            if (signature == null) { return; }

            // if it's an Xml digital signature
            if (signature.Name.NamespaceName == XmlDigitalSignature.XmlDSigNamespace)
            {
                // The whole document is passed, not just the signature element, because the
                // digital signature is rebuilt from the full signed XML.
                this.VerifySignature(doc);
            }
            else
            {
                // The outer signature element is passed, and VerifyChecksum then reads a child
                // with the same tag name inside it.
                this.VerifyChecksum(signature);
            }
        }

        private XmlLicense ParseLicense(XElement e, string sourceContent)
        {
            // Every license built from one document receives the same full source string, not only
            // the text of its own element.
            XmlLicense l = new XmlLicense(sourceContent);

            l.Id = e.GetString(LicenseTags.Id);
            l.Type = e.GetString(LicenseTags.Type);
            l.Sites = e.GetStringCollection(LicenseTags.Sites);
            l.IssueDate = this.GetDateTimeNullable(e, LicenseTags.IssueDate);
            l.ExpireDate = this.GetDateTimeNullable(e, LicenseTags.ExpireDate);
            l.SupportExpireDate = this.GetDateTimeNullable(e, LicenseTags.SupportExpireDate);
            this.GetLicensee(e, l);
            this.GetProduct(e, l);
            // Unlike Components, this scans Component elements at any depth under the license and
            // stores each as the string from AssemblyInfo.ToString.
            this.GetAssemblies(e, l.Assemblies);
            this.GetComponents(e, l.Components);
            this.GetRestrictions(e, l.Restrictions);
            this.GetFeatures(e, l.Features);
            this.GetFields(e, l.Fields);

            return l;
        }

        private void GetProduct(XElement e, XmlLicense l)
        {
            var element = e.Element(LicenseTags.Product);

            if (element != null)
            {
                Product prod = new Product();

                prod.Id = element.GetString(LicenseTags.Id);
                prod.Name = element.GetString(LicenseTags.Name);
                prod.Version = element.GetString(LicenseTags.Version);
                prod.Url = element.GetString(LicenseTags.Url);
                prod.Copyright = element.GetString(LicenseTags.Copyright);
                prod.Description = element.GetStringNonNull(LicenseTags.Description);

                l.Product = prod;
            }
        }

        private void GetLicensee(XElement e, XmlLicense l)
        {
            XElement element = e.Element(LicenseTags.Licensee);

            if (element != null)
            {
                Licensee c = new Licensee();

                c.Id = element.GetString(LicenseTags.Id);
                c.Name = element.GetString(LicenseTags.Name);
                c.Company = element.GetString(LicenseTags.Company);
                c.Url = element.GetString(LicenseTags.Url);
                c.ContactInfo = element.GetString(LicenseTags.ContactInfo);
                c.Data = element.GetStringSafe(LicenseTags.Data);

                l.Licensee = c;
            }
        }

        private DateTime? GetDateTimeNullable(XElement e, string n)
        {
            return e.GetDateTimeNullable(n);
        }

        private void GetAssemblies(XElement p, ICollection<string> pc)
        {
            // Descendants also matches Component elements nested inside other elements of the
            // license.
            foreach (var comp in p.Descendants(LicenseTags.Component))
            {
                AssemblyInfo a = new AssemblyInfo();

                a.Id = comp.GetString(LicenseTags.Id);
                a.Description = comp.GetString(LicenseTags.Description);
                a.Copyright = comp.GetString(LicenseTags.Copyright);
                a.Name = comp.GetString(LicenseTags.Name);

                pc.Add(a.ToString());
            }
        }

        private void GetComponents(XElement e, ICollection<string> components)
        {
            XElement element = e.Element(LicenseTags.Components);

            if (element != null)
            {
                foreach (XElement c in element.Elements())
                {
                    // XElement.Value returns the concatenated text, which is empty rather than
                    // null for an element without text, so empty children add empty strings.
                    if (c.Value != null)
                    {
                        components.Add(c.Value);
                    }
                }
            }
        }

        private void GetRestrictions(XElement e, ICollection<Restriction> restrictions)
        {
            XElement element = e.Element(LicenseTags.Restrictions);

            if (element != null)
            {
                // Restriction elements are found at any depth below Restrictions, not only as its
                // direct children.
                foreach (XElement c in element.Descendants(LicenseTags.Restriction))
                {
                    Restriction r = this.GetRestriction(c);

                    if (r != null)
                    {
                        // These are assigned after GetRestriction has run the deserializer's Read,
                        // so the values from this element are the ones left on the restriction.
                        r.Id = c.GetString(LicenseTags.Id);
                        r.ExpireDate = c.GetDateTimeNullable(LicenseTags.ExpireDate);

                        restrictions.Add(r);
                    }
                }
            }
        }

        private void GetFields(XElement e, ICollection<Field> fields)
        {
            var element = e.Element(LicenseTags.Fields);

            if (element != null)
            {
                // get all of the Field elements
                foreach (XElement f in element.Elements())
                {
                    // A missing or empty type name throws, which stops the whole Load; Load
                    // reports it as InvalidXmlLicense.
                    var typeName = f.GetString(LicenseTags.FieldType);

                    if (String.IsNullOrEmpty(typeName))
                    {
                        // bad field; no type, field missing or incompatible license
                        throw new InvalidOperationException("Fields require a valid TypeName element");
                    }

                    Field fld = this.factory.CreateField(typeName);

                    fld.Id = f.GetString(LicenseTags.Id);
                    // Value is the text of all descendant text nodes of the field element, joined
                    // together.
                    fld.Value = f.Value;

                    fields.Add(fld);
                }
            }
        }

        private void GetFeatures(XElement e, ICollection<Feature> features)
        {
            XElement element = e.Element(LicenseTags.Features);

            if (element != null)
            {
                // get all of the Feature elements
                foreach (XElement f in element.Elements())
                {
                    // Same rule as fields: every Feature element needs a type name, or the whole
                    // Load fails.
                    var typeName = f.GetString(LicenseTags.FeatureType);

                    if (String.IsNullOrEmpty(typeName))
                    {
                        // bad feature; no type, feature missing or incompatible license
                        throw new InvalidOperationException("Features require a valid TypeName element");
                    }

                    Feature fr = this.factory.CreateFeature(typeName);

                    fr.Id = f.GetString(LicenseTags.Id);
                    fr.ExpireDate = f.GetDateTimeNullable(LicenseTags.ExpireDate);
                    fr.Description = f.GetStringNonNull(LicenseTags.Description);
                    fr.Data = f.GetStringSafe(LicenseTags.Data);
                    fr.Key = f.GetStringSafe(LicenseTags.Key);

                    features.Add(fr);
                }
            }
        }

        private Restriction GetRestriction(XElement e)
        {
            // The type name is an attribute in the restriction namespace; without it the load
            // fails with BadRestrictionFormat.
            XAttribute a = e.Attribute(XName.Get(RestrictionTags.TypeName, RestrictionTags.Namespace));

            if (a == null)
            {
                throw new TorsavexLicenseException(LicenseStatus.BadRestrictionFormat);
            }

            var typeName = a.Value;

            // The factory receives both the type name and the element's XML text.
            Restriction r = this.factory.CreateRestriction(typeName,e.ToString());

            if (r == null)
            {
                // generate exception
                throw new TorsavexLicenseException(String.Format(LicenseTags.BadRestrictionTypeName, typeName));
            }

            // The restriction's own serializer is preferred; otherwise a default deserializer is
            // requested, and if neither exists the restriction keeps only what the factory and the
            // caller set.
            ILicenseSerializable lic = r as ILicenseSerializable;
            if (lic == null) { lic = XmlLicenseSerializer.CreateDefaultDeserializer(r); }

            if (lic != null)
            {
                // The reader covers only this Restriction element, so Read cannot consume sibling
                // restrictions.
                using (var reader = e.CreateReader())
                {
                    lic.Read(reader);
                }
            }

            return r;
        }

        /// <summary>
        /// Only direct children of the given element are checked, first the tag without a namespace
        /// and then the same tag in the XML digital signature namespace; a null element returns
        /// null.
        /// </summary>
        public static XElement GetSignatureElement(XElement e)
        {
            if (e == null) { return null; }
            
            var a = e.Element(LicenseTags.SignatureTag);

            if (a == null)
            {
                a = e.Element(XName.Get(LicenseTags.SignatureTag, XmlDigitalSignature.XmlDSigNamespace));
            }
            
            return a;
        }

        /// <summary>
        /// Reads the Xml Digital Signature from the Xml Document
        /// </summary>
        /// <param name="xDoc">The document containing the signed license.</param>
        private void VerifySignature(XDocument xDoc)
        {
            // The text comes from serializing the parsed document, not from the original content
            // string passed to Load.
            XmlDigitalSignature sig = XmlDigitalSignature.CreateFromSignedXml(xDoc.ToString());

            this.signatureProvider = sig;
            this.signature = sig.SignatureValue;
        }

        /// <summary>
        /// Reads the checksum signature provider and value from the signature element
        /// </summary>
        /// <param name="element">The signature element of the signed license.</param>
        private void VerifyChecksum(XElement element)
        {
            // If the nested element is missing, the method returns quietly and the provider and
            // signature keep their previous values.
            var sig = element.Element(LicenseTags.SignatureTag);
            if (sig == null) { return; }

            var typeNameAttr = sig.GetString(LicenseTags.TypeName);

            // GetString gives null when the type name is absent, and this check turns that into a
            // license exception.
            if (typeNameAttr == null)
            {
                throw new TorsavexLicenseException("TypeName attribute on Signature tag missing");
            }

            ISignatureProvider prov = this.CreateChecksumProvider(typeNameAttr);         
            
            if (prov == null)
            {
                // A null from the factory means the type name could not be resolved to a provider.
                throw new NotSupportedException(String.Format("SignatureProvider {0} not found or not created successfully", typeNameAttr));
            }

            // The reader spans the whole outer signature element, so the provider reads its
            // settings from all of it, not only from the nested tag.
            using (XmlReader xr = element.CreateReader())
            {
                ReadProvider(prov, xr);
            }

            this.signatureProvider = prov;

            // SignatureValue is read from the outer element, as a sibling of the nested signature
            // tag.
            XElement sigValue = element.Element(LicenseTags.SignatureValue);

            if (sigValue != null)
            {
                // Invalid base64 throws FormatException here, which Load wraps as
                // InvalidXmlLicense.
                this.signature = Convert.FromBase64String(sigValue.Value);
            }
        }


        private ISignatureProvider CreateChecksumProvider(string p)
        {
            return this.factory.CreateSignatureProvider(p);
        }

        /// <summary>
        /// A provider that does not implement ILicenseSerializable is used exactly as the factory
        /// created it.
        /// </summary>
        private static void ReadProvider(ISignatureProvider prov, XmlReader xr)
        {
            var serializable = prov as ILicenseSerializable;

            if (serializable != null)
            {
                serializable.Read(xr);
            }
        }
    }
    /// @endcond NeverShow
}
