/*
 * Holds an id and a count that move to and from an XML element, and keeps the last parsed element
 * in cachedXml. FromXml reads the id attribute and, if the child node is there, the count through
 * the Count setter, then caches the element. ToXml builds a new element from the fields and adds
 * the count child only when count exceeds IntTable.Get(1). Setting Count clears the cache.
 */
using System;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class CountedReference
    {
        private string id;

        private System.Xml.XmlElement cachedXml = null;

        /// <summary>
        /// This starts at IntTable.Get(1), the same threshold ToXml tests with a strict
        /// greater-than, so a new instance writes no count child.
        /// </summary>
        private int count = IntTable.Get(1);

        public CountedReference()
        {
            cachedXml = null;
        }

        public int Count
        {
            set
            {
                bool flag = (value > IntTable.Get(1) ? 1 : 0) == IntTable.Get(1);
                if (flag)
                {
                    throw new ArgumentOutOfRangeException(Messages.Get(StringTable.Get(24719)));
                }
                count = value;
                cachedXml = null;
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
        }

        internal System.Xml.XmlElement ToXml(System.Xml.XmlDocument document)
        {
            System.Xml.XmlElement xmlElement = document.CreateElement(StringTable.Get(24891), StringTable.Get(24844));
            bool flag = (string.IsNullOrEmpty(id) ? 1 : 0) == IntTable.Get(1);
            if (flag)
            {
                xmlElement.SetAttribute(StringTable.Get(25412), id);
            }
            bool flag2 = count > IntTable.Get(1);
            if (flag2)
            {
                System.Xml.XmlElement xmlElement2 = document.CreateElement(StringTable.Get(25422), StringTable.Get(24844));
                xmlElement2.AppendChild(document.CreateTextNode(count.ToString(null, null)));
                xmlElement.AppendChild(xmlElement2);
            }
            return xmlElement;
        }

        public void FromXml(System.Xml.XmlElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(StringTable.Get(25354));
            }
            // The namespace manager is built on the owner document's name table so that the
            // prefixed XPath passed to SelectSingleNode can resolve.
            System.Xml.XmlNamespaceManager xmlNamespaceManager = new System.Xml.XmlNamespaceManager(element.OwnerDocument.NameTable);
            xmlNamespaceManager.AddNamespace(StringTable.Get(28639), StringTable.Get(27912));
            id = XmlHelper.GetAttribute(element, StringTable.Get(27957), StringTable.Get(27912));
            System.Xml.XmlNode xmlNode = element.SelectSingleNode(StringTable.Get(28579), xmlNamespaceManager);
            bool flag = xmlNode != null;
            if (flag)
            {
                // The value goes through the Count setter, so parsed text gets the same range
                // check as code that sets it. Convert.ToInt32 throws FormatException or
                // OverflowException when the text is not a valid Int32.
                Count = Convert.ToInt32(XmlHelper.DecodeText(xmlNode.InnerText), null);
            }
            // The element is cached after Count is set, because the setter clears cachedXml and
            // would otherwise wipe it.
            cachedXml = element;
        }
    }
}
