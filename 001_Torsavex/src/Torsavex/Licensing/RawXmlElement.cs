/*
 * Wraps an XML element. ToXml copies it into a target document with ImportNode, and the deep flag
 * comes from IntTable.Get(0) != 0.
 */
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class RawXmlElement
    {
        private string elementName;

        private string elementNamespace;

        private System.Xml.XmlElement sourceXml;

        private System.Xml.XmlElement cachedXml = null;

        public RawXmlElement()
        {
        }

        internal System.Xml.XmlElement ToXml(System.Xml.XmlDocument document)
        {
            return document.ImportNode(sourceXml, IntTable.Get(0) != 0) as System.Xml.XmlElement;
        }
    }
}
