/*
 * Reads and writes small XML signature elements in the XML-DSig namespace. A base reference type
 * holds an Id, an element name (Usage) and a nested KeyInfo, and each derived type sets that
 * element name in its constructor. LoadXml takes the element's local name, its Id attribute and
 * any direct ds:KeyInfo child, then keeps the element as a cached copy. The Id, KeyInfo and Usage
 * setters clear that cache, so KeyInfoX509Data.GetXml returns the loaded element unchanged until
 * one of them runs, and rebuilds it afterwards. KeyInfoNode separately reads and writes a Type
 * attribute and a positive integer held in an RSAKeyValue child.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace Torsavex.Licensing
{
    internal abstract partial class SecurityTokenReference
    {
        private string m_id;
        private string m_usage;
        private KeyInfo m_keyInfo;
        /// <summary>
        /// The element last loaded by LoadXml; while it is non-null the object still matches that
        /// XML, which CacheValid reports.
        /// </summary>
        internal XmlElement m_cachedXml;

        /// <summary>
        /// Starts with an empty Id and an empty KeyInfo; derived constructors then set Usage.
        /// </summary>
        protected SecurityTokenReference()
            : this(String.Empty, new KeyInfo()) { }

        protected SecurityTokenReference(string id, KeyInfo keyInfo) {
            m_keyInfo = keyInfo;
            // Goes through the Id setter, so a null id is rejected here too.
            Id = id;
            m_cachedXml = null;
        }

        public string Id {
            get { return m_id; }
            set {
                // Null is refused but an empty string is allowed, and GetXml leaves the Id
                // attribute out when it is empty.
                if (value == null)
                    throw new ArgumentNullException(SR.GetString(SR.Cryptography_Xml_InvalidId));
                m_id = value; m_cachedXml = null;
            }
        }

        public KeyInfo KeyInfo {
            get {
                // Lazily creates an empty KeyInfo, so callers and GetXml never get null, even
                // after null was assigned.
                if (m_keyInfo == null)
                    m_keyInfo = new KeyInfo();
                return m_keyInfo;
            }
            set {
                m_keyInfo = value;
                m_cachedXml = null;
            }
        }

        protected string Usage {
            get { return m_usage; }
            set { m_usage = value; m_cachedXml = null; }
        }

        protected internal bool CacheValid {
            get { return (m_cachedXml != null); }
        }

        internal XmlElement GetXml(XmlDocument document) {
            // Usage is the name of the element to create, so a derived constructor or LoadXml must
            // have set it.
            if (m_usage == null)
                throw new CryptographicException(SR.GetString(SR.Cryptography_Xml_RequiredParametersAreNull));

            XmlElement element = document.CreateElement(m_usage, SignedXml.XmlDsigNamespaceUrl);

            if (!String.IsNullOrEmpty(m_id))
                element.SetAttribute(XmlIDUrlString, m_id);

            // An empty KeyInfo writes no child, so a bare reference produces just the named
            // element with its optional Id.
            if (KeyInfo.Count > 0) {
                element.AppendChild(KeyInfo.GetXml(document, XmlSignatureNamespaceUrl));
            }

            return element;
        }

        public virtual void LoadXml(XmlElement value) {
            if (value == null)
                throw new ArgumentNullException("value");

            // The element name is taken as is, so loading a KeyName element into any derived type
            // makes it write KeyName afterwards.
            m_usage = value.LocalName;
            Id = Utils.GetAttribute(value, XmlIDUrlString, SignedXml.XmlDsigNamespaceUrl);
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(value.OwnerDocument.NameTable);
            namespaceManager.AddNamespace(SignedXml.XmlDsigNamespacePrefix, SignedXml.XmlDsigNamespaceUrl);
            // Only a direct ds:KeyInfo child is read; the prefix is bound on the loaded document's
            // own name table for this query.
            XmlNode node = value.SelectSingleNode("./ds:KeyInfo", namespaceManager);
            if (node != null)
                KeyInfo.LoadXml(node as XmlElement);

            // Assigned last because the Id setter has just cleared the cache; this keeps the
            // loaded element cached.
            m_cachedXml = value;
        }
    }

    /// <summary>
    /// Reference whose element is named KeyInfo and which can also carry a raw byte collection; its
    /// GetXml(XmlDocument) hides the base one.
    /// </summary>
    internal sealed class KeyInfoX509Data : SecurityTokenReference
    {
        //
        // private member variables
        //
        private byte[] m_rawSerializedCollection = null;

        //
        // constructors
        //

        public KeyInfoX509Data() {
            Usage = "KeyInfo";
        }

        //
        // internal properties
        //

        internal byte[] RawSerializedCollection {
            get {
                // The stored bytes are handed out only while the loaded XML is still cached, so
                // after a change to Id, KeyInfo or Usage this returns null even though the bytes
                // are kept. The setter leaves the cache alone.
                if (!CacheValid) return null;
                return m_rawSerializedCollection;
            }
            set {
                m_rawSerializedCollection = value;
            }
        }

        //
        // public methods
        //

        public XmlElement GetXml() {
            // Returns the very element passed to LoadXml, not a copy, as long as no setter has run
            // since.
            if (CacheValid) return m_cachedXml;

            XmlDocument document = new XmlDocument();
            // Builds into a new document, so the returned element belongs to that document and
            // must be imported before it can be inserted elsewhere.
            document.PreserveWhitespace = true;
            return GetXml(document);
        }

        /// <summary>
        /// Reads through the public properties, so an unset KeyInfo is created empty here and then
        /// skipped.
        /// </summary>
        internal new XmlElement GetXml(XmlDocument document) {
            if (Usage == null)
                throw new CryptographicException(SR.GetString(SR.Cryptography_Xml_RequiredParametersAreNull));

            XmlElement element = document.CreateElement(Usage, SignedXml.XmlDsigNamespaceUrl);

            if (!String.IsNullOrEmpty(Id))
                element.SetAttribute(XmlIDUrlString, Id);

            if (KeyInfo.Count > 0) {
                element.AppendChild(KeyInfo.GetXml(document, XmlSignatureNamespaceUrl));
            }

            return element;
        }

        public override void LoadXml(XmlElement element) {
            if (element == null)
                throw new ArgumentNullException("value");

            // Same steps as the base LoadXml, done through the properties; each setter clears the
            // cache, which the final assignment restores.
            Usage = element.LocalName;
            Id = Utils.GetAttribute(element, XmlIDUrlString, SignedXml.XmlDsigNamespaceUrl);
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(element.OwnerDocument.NameTable);
            namespaceManager.AddNamespace(SignedXml.XmlDsigNamespacePrefix, SignedXml.XmlDsigNamespaceUrl);
            XmlNode node = element.SelectSingleNode("./ds:KeyInfo", namespaceManager);
            if (node != null)
                KeyInfo.LoadXml(node as XmlElement);

            m_cachedXml = element;
        }
    }

    internal sealed class KeyInfoName : SecurityTokenReference
    {
        /// <summary>
        /// Only sets the element name; loading and writing come from the base type.
        /// </summary>
        public KeyInfoName() {
            Usage = "KeyName";
        }
    }

    internal sealed class KeyInfoRetrievalMethod : SecurityTokenReference
    {
        public KeyInfoRetrievalMethod() {
            Usage = "RetrievalMethod";
        }
    }

    /// <summary>
    /// Holds an optional Type attribute and a positive integer written as an RSAKeyValue child.
    /// </summary>
    internal sealed class KeyInfoNode
    {
        private XmlElement m_element;
        private int m_value;
        private string m_valueType;

        public KeyInfoNode() {
            m_element = null;
        }

        //
        // public properties
        //

        public int Value
        {
            set
            {
                // Zero and negatives are refused, so m_value stays 0 only while it was never set,
                // and GetXml takes 0 to mean no child element.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException(SR.GetString("value"));
                m_value = value;
                m_element = null;
            }
        }
        
        public string ValueType {
            // Filled in only by LoadXml.
            get { return m_valueType; }
            // there is no set... you are only allowed to read it
        }
        
        internal XmlElement GetXml(XmlDocument document)
        {
            XmlElement child;
            XmlElement element = document.CreateElement(SignedXml.XmlDsigKeyValueUrl, SignedXml.XmlDsigNamespaceUrl);
            if (!String.IsNullOrEmpty(m_valueType))
                element.SetAttribute("Type", m_valueType);

            if (m_value > 0) {
                child = document.CreateElement("RSAKeyValue", SignedXml.XmlDsigNamespaceUrl);
                // ToString(null, null) uses general format and the current culture; for example
                // 2048 is written as the text 2048.
                child.AppendChild(document.CreateTextNode(m_value.ToString(null, null)));
                element.AppendChild(child);
            }
            return element;
        }

        public void LoadXml(XmlElement value) {
            if (value == null)
                throw new ArgumentNullException("value");

            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(value.OwnerDocument.NameTable);
            namespaceManager.AddNamespace(SignedXml.XmlDsigNamespacePrefix, SignedXml.XmlDsigNamespaceUrl);
            m_valueType = Utils.GetAttribute(value, "Type", SignedXml.XmlDsigNamespaceUrl);

            var node = value.SelectSingleNode("./ds:RSAKeyValue", namespaceManager);
            // After Utils.DiscardWhiteSpaces the text is parsed as an Int32: non-numeric or
            // overflowing text throws from the conversion, and zero or a negative number is
            // refused by the Value setter.
            if (node != null)
                Value = Convert.ToInt32(Utils.DiscardWhiteSpaces(node.InnerText), null);

            // Assigned after the Value setter, which clears m_element, so the loaded element is
            // kept.
            m_element = value;
        }
    }
}
