/*
 * Creates default attributes as ordinary attributes through CreateAttribute, passing the same
 * prefix, name and namespace.
 */
using System.Xml;
namespace Torsavex.Licensing
{
	/// <exclude />
	internal sealed class gfbidunq : XmlDocument
	{
		 protected override XmlAttribute CreateDefaultAttribute(string prefix, string localName, string namespaceUri)
		 {
			 return CreateAttribute( prefix, localName, namespaceUri );
		 }
 }
}
