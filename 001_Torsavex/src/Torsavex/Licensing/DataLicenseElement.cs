/*
 * Builds or reuses an XML element whose name comes from ElementName, with an optional id attribute
 * and Content child. ToXml returns the element that FromXml cached when the base reports IsCached,
 * and otherwise builds a new one in a fresh XmlDocument through CreateXml. FromXml takes the
 * element's local name, id and optional content child, then stores the element as CachedXml so
 * that later ToXml calls return it as read.
 */
using System;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    internal sealed class DataLicenseElement : LicenseXmlElement
    {
        private byte[] data;

        public DataLicenseElement()
        {
            ElementName = StringTable.Get(26433);
        }

        internal byte[] Data
        {
            get
            {
                bool flag = (IsCached ? 1 : 0) == IntTable.Get(1);
                if (flag)
                {
                    return null;
                }
                return data;
            }
            set
            {
                data = value;
            }
        }

        public System.Xml.XmlElement ToXml()
        {
            System.Xml.XmlElement xmlElement;
            if (IsCached)
            {
                xmlElement = CachedXml;
            }
            else
            {
                // Each call makes its own document, so the returned element belongs to that
                // document and has to be imported before it is added to another one.
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.PreserveWhitespace = IntTable.Get(0) != 0;
                xmlElement = CreateXml(xmlDocument);
            }
            return xmlElement;
        }

        internal System.Xml.XmlElement CreateXml(System.Xml.XmlDocument document)
        {
            // This stops before anything is created, because CreateElement needs a name.
            if (ElementName == null)
            {
                throw new CryptographicException(Messages.Get(StringTable.Get(26576)));
            }
            System.Xml.XmlElement xmlElement = document.CreateElement(ElementName, StringTable.Get(25360));
            bool flag = (string.IsNullOrEmpty(Id) ? 1 : 0) == IntTable.Get(1);
            if (flag)
            {
                xmlElement.SetAttribute(StringTable.Get(28159), Id);
            }
            bool flag2 = Content.Count > IntTable.Get(1);
            if (flag2)
            {
                // Content is serialized in the same namespace that the element itself uses.
                xmlElement.AppendChild(Content.ToXml(document, StringTable.Get(25360)));
            }
            return xmlElement;
        }

        public override void FromXml(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(StringTable.Get(26691));
            }
            // ElementName is taken from the parsed element, so a later CreateXml uses that name
            // and not the one the constructor set.
            ElementName = element.LocalName;
            Id = XmlHelper.GetAttribute(element, StringTable.Get(26706), StringTable.Get(26681));
            System.Xml.XmlNamespaceManager xmlNamespaceManager = new System.Xml.XmlNamespaceManager(element.OwnerDocument.NameTable);
            xmlNamespaceManager.AddNamespace(StringTable.Get(26826), StringTable.Get(26681));
            System.Xml.XmlNode xmlNode = element.SelectSingleNode(StringTable.Get(26858), xmlNamespaceManager);
            bool flag = xmlNode != null;
            if (flag)
            {
                Content.FromXml(xmlNode as System.Xml.XmlElement);
            }
            // The element is stored last, so ToXml hands back exactly the element that was read.
            CachedXml = element;
        }
    }
}
