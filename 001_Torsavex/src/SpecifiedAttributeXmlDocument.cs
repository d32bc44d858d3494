/*
 * Creates DTD default attributes as ordinary ones, so each reports Specified as true.
 */
using System.Xml;

internal sealed class SpecifiedAttributeXmlDocument : XmlDocument
{
	protected override XmlAttribute CreateDefaultAttribute(string prefix, string localName, string namespaceURI)
	{
		return CreateAttribute(prefix, localName, namespaceURI);
	}
}
