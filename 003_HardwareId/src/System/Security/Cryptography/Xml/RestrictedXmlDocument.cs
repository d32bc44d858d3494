/*
 * Provides an XmlDocument whose default attributes, such as those a DTD supplies, are built as
 * ordinary attributes through CreateAttribute.
 */
using System.Xml;

namespace System.Security.Cryptography.Xml
{
    internal sealed class RestrictedXmlDocument : XmlDocument
    {
        protected override XmlAttribute CreateDefaultAttribute(string prefix, string localName, string namespaceURI)
        {
            return this.CreateAttribute(prefix, localName, namespaceURI);
        }
        public RestrictedXmlDocument()
        {
        }
    }
}
