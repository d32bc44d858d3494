/*
 * XmlDocument whose default attributes are built as ordinary attributes through CreateAttribute.
 */
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Xml.Resolvers;

internal sealed class xcjfowah : XmlDocument
{
    /// <summary>
    /// Passes prefix, name and namespace straight through.
    /// </summary>
    protected override XmlAttribute CreateDefaultAttribute(string prefix, string localName, string namespaceUri)
    {
        return this.CreateAttribute(prefix, localName, namespaceUri);
    }
}
