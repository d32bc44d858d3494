/*
 * Holds the shared state for encrypted XML items and for a single encryption property.
 * EncryptedType keeps identity and format strings, an encryption method, cipher data, properties
 * and key info, and leaves LoadXml and GetXml to subclasses. Its setters for Id, Type, MimeType,
 * Encoding, EncryptionMethod and CipherData clear the cached element, so a later GetXml knows to
 * rebuild. EncryptionProperty checks that a loaded element has the expected name and namespace and
 * records its Id and Target attributes. It later writes the element back by deep-importing that
 * same element into the target document.
 */
using System;
using System.Security.Cryptography;
using System.Xml;

namespace Torsavex.Licensing
{
    internal abstract class EncryptedType
    {
        private string m_id;
        private string m_type;
        private string m_mimeType;
        private string m_encoding;
        private KeyInfoNode m_encryptionMethod;
        private CipherData m_cipherData;
        private EncryptionPropertyCollection m_properties;
        private EncryptionKeyInfo m_keyInfo;
        /// <summary>
        /// The element last loaded by a subclass; CacheValid reports whether it is still current.
        /// </summary>
        internal XmlElement m_cachedXml;

        public abstract void LoadXml(XmlElement value);
        public abstract XmlElement GetXml();

        internal bool CacheValid {
            get { return (m_cachedXml != null); }
        }

        public virtual string Id {
            get { return m_id; }
            set { m_id = value; m_cachedXml = null; }
        }

        public virtual string Type {
            get { return m_type; }
            set { m_type = value; m_cachedXml = null; }
        }

        public virtual string MimeType {
            get { return m_mimeType; }
            set { m_mimeType = value; m_cachedXml = null; }
        }

        public virtual string Encoding {
            get { return m_encoding; }
            set { m_encoding = value; m_cachedXml = null; }
        }

        /// <summary>
        /// Lazily created empty; unlike the other setters, assigning KeyInfo leaves m_cachedXml in
        /// place, so CacheValid stays true.
        /// </summary>
        public EncryptionKeyInfo KeyInfo {
            get {
                if (m_keyInfo == null)
                    m_keyInfo = new EncryptionKeyInfo();
                return m_keyInfo;
            }
            set { m_keyInfo = value; }
        }

        public virtual KeyInfoNode EncryptionMethod {
            get { return m_encryptionMethod; }
            set { m_encryptionMethod = value; m_cachedXml = null; }
        }

        /// <summary>
        /// There is no setter: callers add to the collection returned here, and such additions do
        /// not clear the cache.
        /// </summary>
        public virtual EncryptionPropertyCollection EncryptionProperties {
            get {
                if (m_properties == null)
                    m_properties = new EncryptionPropertyCollection();
                return m_properties;
            }
        }

        public virtual CipherData CipherData {
            get {
                if (m_cipherData == null)
                    m_cipherData = new CipherData();
                return m_cipherData;
            }
            set {
                // Null is refused here, while the getter creates an empty CipherData on first read
                // if none was assigned.
                if (value == null)
                    throw new ArgumentNullException("value");
                m_cipherData = value;
                m_cachedXml = null;
            }
        }

        protected EncryptedType() {
        }
    }

    internal sealed partial class EncryptionProperty
    {
        private string m_target;
        private string m_id;
        private XmlElement m_elementProperty;
        private XmlElement m_cachedXml;

        public EncryptionProperty() {
        }

        internal XmlElement GetXml(XmlDocument document) {
            // Deep-imports the element kept by LoadXml, so the output is a copy owned by document,
            // with the original's attributes and children.
            return document.ImportNode(m_elementProperty, true) as XmlElement;
        }

        public void LoadXml(XmlElement value) {
            if (value == null)
                throw new ArgumentNullException("value");
            // Both the local name and the namespace must match, so an element with the right name
            // in another namespace is rejected.
            if (value.LocalName != ElementName || value.NamespaceURI != NamespaceUrl)
                throw new CryptographicException(SR.GetString(SR.Cryptography_Xml_InvalidElement));

            // The cache and the stored property element are the same object, so later edits to
            // that element show up in GetXml output.
            m_cachedXml = value;
            m_id = Utils.GetAttribute(value, IdAttributeName, NamespaceUrl);
            m_target = Utils.GetAttribute(value, TargetAttributeName, NamespaceUrl);
            m_elementProperty = value;
        }
    }
}
