/*
 * Builds DTD-defaulted attributes through CreateAttribute, making them ordinary attributes instead
 * of default ones.
 */
using System.Xml;

namespace Torsavex.Licensing {
    internal sealed class WhiteSpacePreservingXmlDocument : XmlDocument {
        protected override XmlAttribute CreateDefaultAttribute(string prefix, string localName, string namespaceURI) {
            return CreateAttribute(prefix, localName, namespaceURI);
        }
    }
}
