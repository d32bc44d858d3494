/*
 * Walks an XML node tree depth-first, either appending text to a StringBuilder or feeding bytes to
 * a HashAlgorithm. A node that is a TransformBase handles itself through its own TransformXml
 * overload, and its children are not visited here. Any other node adds nothing itself, and the
 * walk recurses into its children. The two pairs of mutually recursive methods mirror each other
 * and pass the package context through unchanged.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class XmlNodeTransformer
    {
        private XmlNodeTransformer()
        {
            // Do nothing but prevent instantiation
        }

        public static void TransformNode(XmlNode node, StringBuilder sb, int indent, PackageContext package)
        {
            if (node is TransformBase)
            {
                ((TransformBase)node).TransformXml(sb, indent, package);
            }
            else
            {
                TransformChildNodes(node, sb, indent, package);
            }
        }

        public static void TransformChildNodes(XmlNode node, StringBuilder sb, int indent, PackageContext package)
        {
            // A null passed to TransformNode also ends up here and throws, because null is never a
            // TransformBase.
            if (node == null) throw new ArgumentNullException("node");
            var ChildNodes = node.ChildNodes;
            foreach (XmlNode childNode in ChildNodes)
            {
                // The indent is passed down unchanged, so nesting alone does not deepen it.
                TransformNode(childNode, sb, indent, package);
            }
        }

        public static void HashNode(XmlNode xmlNode, HashAlgorithm ha, int ibStart, PackageContext package)
        {
            if (xmlNode is TransformBase)
            {
                ((TransformBase)xmlNode).TransformXml(ha, ibStart, package);
            }
            else
            {
                HashChildNodes(xmlNode, ha, ibStart, package);
            }
        }

        public static void HashChildNodes(XmlNode xmlNode, HashAlgorithm ha, int ibStart, PackageContext package)
        {
            if (xmlNode == null) throw new ArgumentNullException("xmlNode");
            var xmlChildNodes = xmlNode.ChildNodes;
            foreach (XmlNode xmlChildNode in xmlChildNodes)
            {
                // Every node at every depth receives the same ibStart.
                HashNode(xmlChildNode, ha, ibStart, package);
            }
        }
    }
}
