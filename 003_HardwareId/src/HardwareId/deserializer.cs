/*
 * Turns an XML string into a list of payload objects plus an optional data object and signature.
 * Load parses the text and ReadPayloads refills the payload list from every matching descendant
 * element. It then looks for a data element under the root and reads it as standard or custom data
 * depending on its namespace. Attributes, features, extensions and custom data are all built
 * through the injected factory. The payload list is replaced on each Load, but data and signature
 * are overwritten only when the new document supplies them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Security;

namespace HardwareId
{
    sealed class deserializer : ideserialize
    {
        /// <summary>
        /// Set only by ReadStandardData or ReadCustomData, so it stays null until a Load finds a
        /// readable data element.
        /// </summary>
        private idata data;
        private idatafactory factory;
        private List<ipayload> payloads;
        private byte[] signature;
        /// <summary>
        /// Assigned only after ReadPayloads finishes, so a failed Load keeps the previous document.
        /// </summary>
        private XDocument document;
        public idata Data { get { return data; } }
        public byte[] Signature { get { return signature; } }
        public XDocument Document { get { return document; } }
        /// <summary>
        /// The factory is mandatory because every attribute, feature, extension and custom data
        /// object is created through it.
        /// </summary>
        public deserializer(idatafactory dataFactory) { if (dataFactory == null) { throw new ArgumentNullException(base64.Decode("VHJhdGVDdXI=")); } payloads = new List<ipayload>(); factory = dataFactory; }
        public IList<ipayload> Payloads { get { return payloads; } }
        /// <summary>
        /// Exposes the same list as a plain enumeration to ideserialize callers, while the public
        /// property gives IList access.
        /// </summary>
        IEnumerable<ipayload> ideserialize.Payloads { get { return payloads; } }
        public void Load(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(base64.Decode("U3VoZWx4RXZ6"));
            }
            // The library's own exception type is rethrown unchanged; anything else, such as
            // XmlException from a malformed string, is replaced by what
            // exceptionhandler.instance.Wrap returns.
            try
            {
                XDocument parsed = XDocument.Parse(xml, LoadOptions.None);
                ReadPayloads(parsed, xml);
                // If reading throws, payloads may already hold a partial list from this call even
                // though document is not updated.
                document = parsed;
            }
            catch (Exception e) { if (e is exception) { throw; } throw exceptionhandler.instance.Wrap(e); }
        }
        private void ReadPayloads(XDocument source, string xml)
        {
            // Cleared first so repeated Load calls do not accumulate payloads from earlier
            // documents.
            payloads.Clear();
            // Descendants searches the whole tree, so payload elements nested at any depth are
            // each read in document order.
            foreach (XElement element in source.Descendants(base64.Decode("UGRvU29qdW9oQW9iWGc=")))
            {
                ipayload item = ReadPayload(element, xml);
                payloads.Add(item);
            }
            XElement dataElement = FindDataElement(source.Root);
            if (dataElement == null)
            {
                return;
            }
            // Standard data is reparsed from the entire document; custom data is read from the
            // data element alone.
            if (dataElement.Name.NamespaceName == standarddata.XmlNamespace)
            {
                ReadStandardData(source);
            }
            else
            {
                ReadCustomData(dataElement);
            }
        }
        private payload ReadPayload(XElement element, string xml)
        {
            // Each payload receives the full original XML string, not just the text of its own
            // element.
            payload result = new payload(xml);
            result.Type = elementextensions.GetString(element, base64.Decode("VEl0cmdUSENFVUF3UXNrakhMV2RrRw=="));
            result.Name = elementextensions.GetString(element, base64.Decode("dUZlUWFnRktYakZpV1N4VFhZbHJlaGNqYnA="));
            result.Id = elementextensions.GetId(element, base64.Decode("TGNoSHN0dVF3RmRIVWdCV1RIbGFzRQ=="));
            result.IssueDate = ReadDate(element, base64.Decode("SG53UW1pbEFGdGhHZ3h4QVE="));
            result.ExpirationDate = ReadDate(element, base64.Decode("TmpXZEFFb1FlIGJAbm55UHk="));
            result.MaintenanceDate = ReadDate(element, base64.Decode("VmZhZEhPUEFVb05RaEZHVmhqZw=="));
            ReadLicensee(element, result);
            ReadProduct(element, result);
            ReadHardwareIds(element, result.HardwareIds);
            ReadEntries(element, result.Entries);
            ReadExtensions(element, result.Extensions);
            ReadFeatures(element, result.Features);
            ReadAttributes(element, result.Attributes);
            return result;
        }
        private void ReadLicensee(XElement element, payload target)
        {
            // Element finds only a direct child; when it is missing, target.Licensee is left as
            // payload's constructor set it.
            XElement a = element.Element(base64.Decode("SHN1bG50U2hQbnM="));
            if (a != null)
            {
                licensee j = new licensee();
                j.Name = elementextensions.GetString(a, base64.Decode("cHhyZkd0dFNTVFJXZ3NjeUl3eQ=="));
                j.Company = elementextensions.GetString(a, base64.Decode("THRPeERTTVJ6c3JmZ0JmYnJxcA=="));
                j.Email = elementextensions.GetString(a, base64.Decode("Q3FRUHlTc2JBa1ptZFJhZ3NodQ=="));
                j.Verified = elementextensions.GetFlag(a, base64.Decode("SnBQWWd0d2FvR21ieE5hc2ZpZW1ua0d1ZU1SQ3VBSEtLdm0="));
                j.Address = elementextensions.GetString(a, base64.Decode("TG5CemhjRWtVdlJTYWpuaXZlSQ=="));
                j.Country = elementextensions.GetString(a, base64.Decode("aGRNVnhaQkJLU0Z2QXFrUXV3Zg=="));
                target.Licensee = j;
            }
        }
        private void ReadProduct(XElement element, payload target)
        {
            XElement a = element.Element(base64.Decode("VHdwTl9KdGhu"));
            if (a != null)
            {
                productinfo j = new productinfo();
                j.Name = elementextensions.GetString(a, base64.Decode("a0xLSmdhR3lLd3Bud3RmalpRRw=="));
                j.Version = elementextensions.GetNumber(a, base64.Decode("WkZ1bm9NWXZSbmdhZUhSelBqYQ=="));
                j.Code = elementextensions.GetString(a, base64.Decode("dWhndm54SWhlUmR6dnV0ZUxvbg=="));
                j.Publisher = elementextensions.GetString(a, base64.Decode("Z0hrZlZkc1JhVWN4Y1dldVJNSQ=="));
                j.Description = elementextensions.GetString(a, base64.Decode("WnFueUdLdXB1RndWQUt2enpCbA=="));
                j.Url = elementextensions.GetString(a, base64.Decode("eVlWdFJocFZway1BUHZNa1lndA=="));
                target.Product = j;
            }
        }
        private DateTime? ReadDate(XElement element, string name) { return elementextensions.GetDate(element, name); }
        private void ReadHardwareIds(XElement element, ICollection<string> target)
        {
            // Matches at any depth under the payload, and each entry is flattened with ToString,
            // so the collection holds strings rather than hardwareentry objects.
            foreach (XElement a in element.Descendants(base64.Decode("UWxfZGpycnESdF5qb1wqcGxQVlY="))) { hardwareentry j = new hardwareentry(); j.Name = elementextensions.GetString(a, base64.Decode("SWpkbGVMZU13bw==")); j.Id = elementextensions.GetString(a, base64.Decode("T0JxVFBoS2Q=")); j.Value = elementextensions.GetString(a, base64.Decode("RVltWVpaaG9zcGlIb3M=")); j.Type = elementextensions.GetString(a, base64.Decode("UGlGINqocO+2a9m+5q+atMqCeceGaVI=")); target.Add(j.ToString()); }
        }
        private void ReadEntries(XElement element, ICollection<string> target)
        {
            XElement a = element.Element(base64.Decode("VmhpX2Jlb1FP"));
            if (a != null)
            {
                // XElement.Value returns an empty string, not null, for an element without text,
                // so empty children are added as empty strings.
                foreach (XElement j in a.Elements()) { if (j.Value != null) { target.Add(j.Value); } }
            }
        }
        private void ReadExtensions(XElement element, ICollection<payloadextension> target)
        {
            XElement a = element.Element(base64.Decode("eFJXXyRpdw=="));
            if (a != null)
            {
                // Expiration and Id are set after ReadExtension has run the extension's own
                // ReadXml, so these values replace anything that call assigned.
                foreach (var k in a.Descendants(base64.Decode("VEZ0X0RfXG52QW9fXGhLWw=="))) { payloadextension l = ReadExtension(k); if (l != null) { l.Expiration = elementextensions.GetDate(k, base64.Decode("SVhwSU9+eFZjcHdVSn5+Qml3ZQ==")); l.Id = elementextensions.GetString(k, base64.Decode("cFVSSE5pTUo=")); target.Add(l); } }
            }
        }
        private void ReadAttributes(XElement element, ICollection<payloadattribute> target)
        {
            XElement a = element.Element(base64.Decode("VG9jbXNlb2llS0s="));
            if (a != null)
            {
                foreach (var k in a.Elements())
                {
                    // Every direct child must carry a name; a missing or empty one aborts the
                    // whole Load instead of skipping the child.
                    string l = elementextensions.GetString(k, base64.Decode("dUZqdEhMV05yVnR0c2h0WndlWg=="));
                    if (string.IsNullOrEmpty(l))
                    {
                        throw new InvalidOperationException(base64.Decode("RmVkamFOWm9EZFdNallqYlZsclQ="));
                    }
                    // The factory picks the attribute object from its name, and the element's
                    // whole text becomes its Value.
                    payloadattribute m = factory.CreateAttribute(l);
                    m.Id = elementextensions.GetString(k, base64.Decode("bHp0RkpYcFpHcW9LU2pmbk1LYw=="));
                    m.Value = k.Value;
                    target.Add(m);
                }
            }
        }
        private void ReadFeatures(XElement element, ICollection<payloadfeature> target)
        {
            XElement a = element.Element(base64.Decode("bWRpQ2F0dF9WdE9BUVQ="));
            if (a != null)
            {
                foreach (var k in a.Elements())
                {
                    // The same rule as for attributes applies: a feature child without a name
                    // stops the Load.
                    string l = elementextensions.GetString(k, base64.Decode("dkpmTWd0dnM="));
                    if (string.IsNullOrEmpty(l))
                    {
                        throw new InvalidOperationException(base64.Decode("SGRQXFdkWlJLcy1QVWVQfVhQano="));
                    }
                    payloadfeature m = factory.CreateFeature(l);
                    m.Id = elementextensions.GetString(k, base64.Decode("dUhrU0xrc2xKfl9faXler3V1fg=="));
                    m.Expiration = elementextensions.GetDate(k, base64.Decode("U3FPRk9zaVRDcWpERG9lRU9aSw=="));
                    m.Enabled = elementextensions.GetFlag(k, base64.Decode("dWJDccOSQHd3eVN+d2FmYXR/dm8="));
                    m.Quantity = elementextensions.GetNumber(k, base64.Decode("TmNnbldxZnJ2dyZXdXRHamd3Yw=="));
                    m.Optional = elementextensions.GetFlag(k, base64.Decode("anJyZmFzbFx6KXpnemRza3pkdQ=="));
                    target.Add(m);
                }
            }
        }
        private payloadextension ReadExtension(XElement element)
        {
            // The lookup uses a namespaced XName, so an unqualified attribute with the same local
            // name does not match and leads to the throw below.
            XAttribute a = element.Attribute(XName.Get(base64.Decode("cmJC"), base64.Decode("Z0hEQ0trcUh1YXFiYlZPUU9xdg==")));
            if (a == null)
            {
                throw new exception(10);
            }
            string k = a.Value;
            // The factory receives both the type key and the element's full XML text; a null
            // result is reported with that key.
            payloadextension l = factory.CreateExtension(k, element.ToString());
            if (l == null)
            {
                throw new exception(string.Format(base64.Decode("YVNBaEVTc2xFc2lkUkR7ZkNDfnR+KX58cHhmRSA="), k));
            }
            // A serializer implementation is used directly; otherwise an adapter is tried, and if
            // that is also null the extension is returned without reading any XML.
            serializer m = l as serializer;
            if (m == null)
            {
                m = serializeradapter.Create(l);
            }
            if (m != null)
            {
                // The reader is disposed in finally even when ReadXml throws.
                XmlReader n = element.CreateReader(); try { m.ReadXml(n); } finally { if (n != null) { ((IDisposable)n).Dispose(); } }
            }
            return l;
        }
        /// <summary>
        /// The unqualified name is tried first and then the same local name in the standard
        /// namespace, so an unqualified element wins when both exist; the namespace of the result
        /// drives the dispatch in ReadPayloads.
        /// </summary>
        public static XElement FindDataElement(XElement root)
        {
            if (root == null)
            {
                return null;
            }
            XElement a = root.Element(base64.Decode("U0xfZml2YV9xZw=="));
            if (a == null)
            {
                a = root.Element(XName.Get(base64.Decode("U0xfZml2YV9xZw=="), standarddata.XmlNamespace));
            }
            return a;
        }
        private void ReadStandardData(XDocument source)
        {
            // The whole document is serialized back to a string for standarddata.Parse, and the
            // signature comes from the parsed object.
            standarddata a = standarddata.Parse(source.ToString());
            data = a;
            signature = a.Signature;
        }
        private void ReadCustomData(XElement element)
        {
            // Without this child the custom data is skipped silently, leaving data and signature
            // unchanged.
            XElement a = element.Element(base64.Decode("aXBkX2FHR2VRSGRqfW10do6CcA=="));
            if (a == null)
            {
                return;
            }
            string j = elementextensions.GetString(a, base64.Decode("fmtubE59bmk="));
            if (j == null)
            {
                throw new exception(base64.Decode("dEFJUCBgZXlwZSBHQ1tTVFJMTFFTSUk="));
            }
            // The factory maps the type string to a data object; a null result means the type is
            // unsupported.
            idata k = CreateData(j);
            if (k == null)
            {
                throw new NotSupportedException(string.Format(base64.Decode("QG5PWWVqdHN+c0pqdGV+dH5uT35qWWVpTlt7X3ZqcH5jaEFSbE1Kb2JVQUtqRFZSan5hWVpWTX5PWWVKc2paXw=="), j));
            }
            // The reader spans the whole data element, including the type and signature children.
            XmlReader l = element.CreateReader(); try { ReadData(k, l); } finally { if (l != null) { ((IDisposable)l).Dispose(); } }
            // Assigned only after ReadData returns, so a read failure keeps the previous data.
            data = k;
            XElement m = element.Element(base64.Decode("VU1xeF9faGY="));
            if (m != null)
            {
                // The element text must be valid base64, or Convert.FromBase64String throws
                // FormatException; when the element is absent, the earlier signature stays.
                signature = Convert.FromBase64String(m.Value);
            }
        }
        private idata CreateData(string typeName) { return factory.CreateData(typeName); }
        /// <summary>
        /// Data objects that do not implement serializer are left exactly as the factory built
        /// them.
        /// </summary>
        private static void ReadData(idata target, XmlReader reader)
        {
            serializer a = target as serializer;
            if (a != null)
            {
                a.ReadXml(reader);
            }
        }
    }
}
