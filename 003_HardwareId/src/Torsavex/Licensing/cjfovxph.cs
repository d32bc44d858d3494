/*
 * Turns license XML text into an in-memory license object. Load parses the text, and LoadXml
 * builds one cjfovxpb per matching element through LoadFeature. It then finds the signature
 * element on the root and picks one of two signature readers by that element's namespace. Objects
 * whose type is named in the XML are created by the cjfovxpg factory given to the constructor.
 * Results live in _features, _licenseData, _signature and _xml, and Load wraps any failure that is
 * not already a cjfovxii.
 */
using Torsavex.Licensing.Properties;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    internal sealed class cjfovxph : cjfovxkb
    {
        /// <summary>
        /// Set only by the two signature readers, so it keeps its earlier value when a document has
        /// no signature element or the V11 reader returns early.
        /// </summary>
        private cjfovxkm _licenseData;
        private cjfovxpg _factory;
        /// <summary>
        /// Created once in the constructor and never replaced, so both GrantedFeatures properties
        /// hand out this same live list, which every load clears and refills.
        /// </summary>
        private List<cjfovxjt> _features;
        /// <summary>
        /// Raw signature bytes, decoded from base64 text by the V11 reader or taken from the parsed
        /// cjfovxiy by the V12 reader.
        /// </summary>
        private byte[] _signature;
        /// <summary>
        /// Parsed document of the last Load that finished without throwing.
        /// </summary>
        private XDocument _xml;

        public cjfovxkm LicenseData
        {
            get
            {
                return _licenseData;
            }
        }

        public byte[] Signature
        {
            get
            {
                return _signature;
            }
        }

        public XDocument Xml
        {
            get
            {
                return _xml;
            }
        }

        /// <param name="factory">许可证工厂</param>
        public cjfovxph(cjfovxpg factory)
        {
            // The factory is required because data items, typed items, components and license
            // lookup are all created through it while loading.
            if (factory == null)
            {
                throw new ArgumentNullException(cjfovxsb.gtvsgygr(@"=b!iq3~~$gt)rt,lJ,)vs}wi*3joenVegek4fctVliqs{hp5km#4 ol-ghp8n#4|jttegkmw#go}`", 58244));
            }

            _features = new List<cjfovxjt>();
            _factory = factory;
        }

        /// <summary>
        /// 所获得的许可证授权许可的功能。
        /// </summary>
        public IList<cjfovxjt> GrantedFeatures
        {
            get
            {
                // Returns the mutable backing list itself, so a caller's changes alter this
                // object's feature set.
                return _features;
            }
        }

        /// <summary>
        /// 所获得的许可证授权许可的功能。
        /// </summary>
        IEnumerable<cjfovxjt> cjfovxkb.GrantedFeatures
        {
            get
            {
                // Explicit interface version that exposes the same list, but only as an
                // enumerable.
                return _features;
            }
        }

        /// <summary>
        /// 根据Xml文本装载许可证文本，解析成相应的许可证对象。
        /// </summary>
        /// <param name="xml">Xml文本。</param>
        public void Load(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(cjfovxsb.gtvsgygr(@"7cjiExs}ku0jncu3evolrwcgag+rqfatc`jBokpbfsr{p4fv}s|qw5jncu5|gf{tn,vip,rtd$lmbig~p5km#5ii$|pbmrvt+lmbig~p", 63087));
            }

            // A cjfovxii is rethrown unchanged with its stack. Any other exception, such as an
            // XmlException from Parse or a FormatException from base64 decoding, goes to omiiabfz,
            // and whatever that returns is thrown.
            try
            {
                XDocument xml2 = XDocument.Parse(xml, LoadOptions.None);
                LoadXml(xml2, xml);
                // Assigned only after LoadXml succeeds, so a failed load leaves Xml pointing at
                // the previous document.
                _xml = xml2;
            }
            catch (Exception ex)
            {
                if (!(ex is cjfovxii))
                {
                    throw cjfovxjh.tlkkdvdp.omiiabfz(ex);
                }

                throw;
            }
        }

        private void LoadXml(XDocument xml, string xmlText)
        {
            // Cleared so repeated loads do not pile up features; if a later feature throws, the
            // list keeps the ones added before it.
            _features.Clear();
            // Descendants searches the whole tree, so matching elements at any depth become
            // features, in document order.
            IEnumerator<XElement> enumerator = xml.Descendants(cjfovxsb.gtvsgygr(@"ggr}|@{ybrpn[tna,msn{t", 63228)).GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    XElement current = enumerator.Current;
                    cjfovxpb item = LoadFeature(current, xmlText);
                    _features.Add(item);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            // Read after the features; with no signature element, the license data and signature
            // stay as they were.
            XElement value = GetDsigElement(xml.Root);
            if (value == null)
            {
                return;
            }
            // An element in any other namespace, including none, goes to the V11 reader, which
            // reads the element itself. One in the cjfovxiy.unhbucmz namespace makes the V12
            // reader parse the whole document.
            if (value.Name.NamespaceName != cjfovxiy.unhbucmz)
            {
                LoadSignature_V11(value);
            }
            else
            {
                LoadSignature_V12(xml);
            }
        }

        private cjfovxpb LoadFeature(XElement fe, string xmlText)
        {
            // Every feature gets the complete license text, not just its own element.
            cjfovxpb feature = new cjfovxpb(xmlText);
            feature.whdxgcbw = cjfovxov.agtmnqya(fe, cjfovxsb.gtvsgygr("", 59137));
            feature.whdxgcbx = cjfovxov.agtmnqya(fe, cjfovxsb.gtvsgygr("", 61559));
            feature.whdxgcby = cjfovxov.agtmnqyb(fe, cjfovxsb.gtvsgygr("", 59995));
            // The three date reads yield nullable values, so absent dates stay null rather than
            // failing.
            feature.whdxgcbz = ParseDate(fe, cjfovxsb.gtvsgygr("", 62404));
            feature.whdxgcca = ParseDate(fe, cjfovxsb.gtvsgygr("", 57924));
            feature.whdxgccb = ParseDate(fe, cjfovxsb.gtvsgygr("", 57347));
            LoadPrimaryInfo(fe, feature);
            LoadSecondaryInfo(fe, feature);
            // Uses Descendants, so entry elements nested anywhere under the feature are collected,
            // each stored as its ToString form.
            LoadEntries(fe, feature.whdxgcce);
            LoadValues(fe, feature.whdxgccf);
            LoadComponents(fe, feature.whdxgcci);
            LoadTypedItems(fe, feature.whdxgccg);
            LoadDataItems(fe, feature.whdxgcch);
            return feature;
        }

        private void LoadPrimaryInfo(XElement fe, cjfovxpb feature)
        {
            // If this block is missing, whdxgccc keeps whatever cjfovxpb's constructor gave it.
            XElement element = fe.Element(cjfovxsb.gtvsgygr("", 57506));
            if (element != null)
            {
                cjfovxkp info = new cjfovxkp();
                info.gxrlrpqn = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 57428));
                info.gxrlrpqq = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 59468));
                info.gxrlrpqo = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 58519));
                info.gxrlrpqp = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 58769));
                info.gxrlrpqr = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 58231));
                info.gxrlrpqs = cjfovxov.agtmnqxy(element, cjfovxsb.gtvsgygr("", 62810));
                feature.whdxgccc = info;
            }
        }

        private void LoadSecondaryInfo(XElement fe, cjfovxpb feature)
        {
            XElement element = fe.Element(cjfovxsb.gtvsgygr("", 63120));
            if (element != null)
            {
                cjfovxlh info = new cjfovxlh();
                info.wrorhgar = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 58420));
                info.wrorhgas = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 62461));
                info.wrorhgat = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 62131));
                info.wrorhgav = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 61662));
                info.wrorhgau = cjfovxov.agtmnqya(element, cjfovxsb.gtvsgygr("", 62667));
                info.wrorhgaw = cjfovxov.agtmnqxx(element, cjfovxsb.gtvsgygr("", 60709));
                feature.whdxgccd = info;
            }
        }

        /// <summary>
        /// Thin wrapper; component and typed-item loading call agtmnqyc directly instead.
        /// </summary>
        private DateTime? ParseDate(XElement element, string name)
        {
            return cjfovxov.agtmnqyc(element, name);
        }

        private void LoadEntries(XElement fe, ICollection<string> entries)
        {
            foreach (XElement item in fe.Descendants(cjfovxsb.gtvsgygr("", 62625)))
            {
                cjfovxof entry = new cjfovxof();
                entry.qunxqsqq = cjfovxov.agtmnqya(item, cjfovxsb.gtvsgygr("", 63517));
                entry.qunxqsqr = cjfovxov.agtmnqya(item, cjfovxsb.gtvsgygr("", 60378));
                entry.qunxqsqs = cjfovxov.agtmnqya(item, cjfovxsb.gtvsgygr("", 57413));
                entry.qunxqsqt = cjfovxov.agtmnqya(item, cjfovxsb.gtvsgygr("", 62590));
                entries.Add(entry.ToString());
            }
        }

        private void LoadValues(XElement fe, ICollection<string> values)
        {
            XElement element = fe.Element(cjfovxsb.gtvsgygr("", 58583));
            if (element != null)
            {
                // Every child's text is taken regardless of its element name; an empty child adds
                // an empty string.
                foreach (XElement item in element.Elements())
                {
                    if (item.Value != null)
                    {
                        values.Add(item.Value);
                    }
                }
            }
        }

        private void LoadComponents(XElement fe, ICollection<cjfovxmd> components)
        {
            XElement element = fe.Element(cjfovxsb.gtvsgygr("", 57418));
            if (element != null)
            {
                // Only descendants of the container element are searched, at any depth below it.
                foreach (XElement item in element.Descendants(cjfovxsb.gtvsgygr("", 63498)))
                {
                    cjfovxmd component = CreateComponent(item);
                    if (component != null)
                    {
                        // Set after CreateComponent has run the reader, so these attribute values
                        // overwrite anything the deserialization set.
                        component.uaxyiimk = cjfovxov.agtmnqya(item, cjfovxsb.gtvsgygr("", 58876));
                        component.uaxyiimn = cjfovxov.agtmnqyc(item, cjfovxsb.gtvsgygr("", 58253));
                        components.Add(component);
                    }
                }
            }
        }

        private void LoadDataItems(XElement fe, ICollection<cjfovxjm> items)
        {
            XElement element = fe.Element(cjfovxsb.gtvsgygr("", 61865));
            if (element != null)
            {
                foreach (XElement item in element.Elements())
                {
                    // A missing or empty type aborts the whole load with
                    // InvalidOperationException, which Load then passes to omiiabfz.
                    string type = cjfovxov.agtmnqya(item, cjfovxsb.gtvsgygr("", 57626));
                    if (string.IsNullOrEmpty(type))
                    {
                        throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 59468));
                    }

                    cjfovxjm dataItem = _factory.ufpytckc(type);
                    dataItem.uaxyiimk = cjfovxov.agtmnqya(item, cjfovxsb.gtvsgygr("", 59572));
                    // The element's full concatenated text becomes the item's value.
                    dataItem.nrsriiml = item.Value;
                    items.Add(dataItem);
                }
            }
        }

        private void LoadTypedItems(XElement fe, ICollection<cjfovxjl> items)
        {
            XElement element = fe.Element(cjfovxsb.gtvsgygr("", 57495));
            if (element != null)
            {
                foreach (XElement item in element.Elements())
                {
                    string type = cjfovxov.agtmnqya(item, cjfovxsb.gtvsgygr("", 60459));
                    if (string.IsNullOrEmpty(type))
                    {
                        throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 57906));
                    }

                    // The factory turns the type string into a concrete instance; the attributes
                    // below then fill it, with a date and three other converted values.
                    cjfovxjl typedItem = _factory.ufpytckb(type);
                    typedItem.uaxyiimk = cjfovxov.agtmnqya(item, cjfovxsb.gtvsgygr("", 62503));
                    typedItem.uaxyiimn = cjfovxov.agtmnqyc(item, cjfovxsb.gtvsgygr("", 59219));
                    typedItem.uaxyiimm = cjfovxov.agtmnqxx(item, cjfovxsb.gtvsgygr("", 58449));
                    typedItem.uaxyiimo = cjfovxov.agtmnqxy(item, cjfovxsb.gtvsgygr("", 59165));
                    typedItem.uaxyiimp = cjfovxov.agtmnqxy(item, cjfovxsb.gtvsgygr("", 61449));
                    items.Add(typedItem);
                }
            }
        }

        private cjfovxmd CreateComponent(XElement element)
        {
            // The type attribute is looked up by a namespace-qualified name; if it is missing, the
            // cjfovxii(10) thrown here passes through Load unwrapped.
            XAttribute typeAttribute = element.Attribute(XName.Get(cjfovxsb.gtvsgygr("", 61295), cjfovxsb.gtvsgygr("", 61195)));
            if (typeAttribute == null)
            {
                throw new cjfovxii(10);
            }

            string type = typeAttribute.Value;
            // The factory receives the element's full XML string along with the type name.
            cjfovxmd component = _factory.xojpfltk(type, element.ToString());
            if (component == null)
            {
                throw new cjfovxii(string.Format(cjfovxsb.gtvsgygr("", 58114), type));
            }

            // If the component does not implement cjfovxju, cjfovxpi.rpnpifge is asked for one. If
            // that also gives null, the component keeps only the state the factory gave it.
            cjfovxju serializable = component as cjfovxju;
            if (serializable == null)
            {
                serializable = cjfovxpi.rpnpifge(component);
            }

            if (serializable != null)
            {
                // A reader created from this element alone, so deserialization sees just this
                // component's XML.
                using (XmlReader reader = element.CreateReader())
                {
                    serializable.rlicqwax(reader);
                }
            }

            return component;
        }

        private void LoadSignature_V12(XDocument licenseXml)
        {
            // Reparses the whole document from its string form, and the result serves as both the
            // license data and the source of the signature.
            cjfovxiy signatureData = cjfovxiy.kahcmxod(licenseXml.ToString());
            _licenseData = signatureData;
            _signature = signatureData.rskopfcp;
        }

        private void LoadSignature_V11(XElement sigInfo)
        {
            // With no such child, the method returns silently and leaves license data and
            // signature unchanged.
            XElement value = sigInfo.Element(cjfovxsb.gtvsgygr(@"08`%fjfuso<ba", 57838));
            if (value == null)
            {
                return;
            }

            // This attribute names the license type: a missing attribute throws cjfovxii, and a
            // type the factory does not know throws NotSupportedException.
            string value2 = cjfovxov.agtmnqya(value, cjfovxsb.gtvsgygr(@">lz", 61978));
            if (value2 == null)
            {
                throw new cjfovxii(cjfovxsb.gtvsgygr(@";{mkn~*|!vox-ag#{*uavx3uqw&sh$%\fy`m&lkf6EP0>.", 60618));
            }

            cjfovxkm cjfovxkm = LookupLicense(value2);
            if (cjfovxkm == null)
            {
                throw new NotSupportedException(string.Format(cjfovxsb.gtvsgygr("", 63063), value2));
            }

            // The reader covers the whole signature element, and it is applied only if the license
            // implements cjfovxju.
            using (XmlReader reader = sigInfo.CreateReader())
            {
                LoadLicenseData(cjfovxkm, reader);
            }

            _licenseData = cjfovxkm;
            // The signature child is optional, but when present its text must be valid base64 or
            // decoding throws.
            XElement value3 = sigInfo.Element(cjfovxsb.gtvsgygr(@"ghpdg{ycl`nLj~z.00!!+p352-<45!;", 62946));
            if (value3 != null)
            {
                _signature = Convert.FromBase64String(value3.Value);
            }
        }

        /// <summary>
        /// 取得数字签名节点。
        /// </summary>
        /// <param name="xml">Xml元素</param>
        /// <returns>数字签名节点</returns>
        public static XElement GetDsigElement(XElement xml)
        {
            // Null in, null out, so callers can pass a possibly missing root.
            if (xml == null)
            {
                return null;
            }

            // The unqualified name is tried first and the namespaced name second; an element found
            // by the first lookup sends LoadXml to the V11 reader.
            XElement xElement = xml.Element(cjfovxsb.gtvsgygr(@"3~l+rzwp&", 63737));
            if (xElement == null)
            {
                xElement = xml.Element(XName.Get(cjfovxsb.gtvsgygr(@"3~l+rzwp&", 63737), cjfovxiy.unhbucmz));
            }

            return xElement;
        }

        private cjfovxkm LookupLicense(string type)
        {
            // A null return is treated by the caller as an unsupported license type.
            return _factory.pequioxt(type);
        }

        private static void LoadLicenseData(cjfovxkm license, XmlReader reader)
        {
            // License types without cjfovxju are accepted but get nothing from the reader.
            cjfovxju cjfovxju = license as cjfovxju;
            if (cjfovxju != null)
            {
                cjfovxju.rlicqwax(reader);
            }
        }
    }
}
