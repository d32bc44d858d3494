/*
 * Re-serializes an XML tree or string to UTF-16 bytes while leaving out the Signature element that
 * is a direct child of the root, together with everything inside it. Both public entry points feed
 * an XmlReader into one loop, which hands each node to the per-node method. That method copies the
 * node to an XmlWriter unless the pSenitizing flag, kept on the instance from node to node, says
 * the node lies inside that Signature.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    internal sealed class SenitizingXmlReader
    {
        /// <summary>
        /// True from the start tag of the skipped Signature element until its end tag; while set,
        /// every node is dropped.
        /// </summary>
        private bool pSenitizing;

        public SenitizingXmlReader()
        {
        }

        public byte[] Senitize(XContainer container)
        {
            using (var xmlReader = container.CreateReader())
            {
                return SenitizeInternal(xmlReader);
            }
        }

        public byte[] Senitize(string xml)
        {
            // The reader itself drops comments and processing instructions, so output built from a
            // string holds neither.
            var settings = new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreProcessingInstructions = true
            };

            using (var sr = new StringReader(xml))
            using (var xmlReader = XmlReader.Create(sr, settings))
            {
                return SenitizeInternal(xmlReader);
            }
        }

        private byte[] SenitizeInternal(XmlReader reader)
        {
            var settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = false,
                Encoding = Encoding.Unicode

            };

            // ms.ToArray runs only after the inner using has disposed the writer, which flushes
            // its buffered output into the stream.
            using (var ms = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(ms, settings))
                {
                    while (reader.Read())
                    {
                        SenitizeInternal(reader, writer);
                    }
                }

                return ms.ToArray();
            }

        }

        private void SenitizeInternal(XmlReader reader, XmlWriter writer)
        {
            // The first end tag named Signature, at any depth, turns writing back on; that end tag
            // is itself dropped.
            if (pSenitizing)
            {
                if (reader.NodeType == XmlNodeType.EndElement
                    && reader.LocalName == "Signature")
                {
                    // End of Signature. Recoever the writing
                    pSenitizing = false;
                }

                return;
            }

            // Node types with no case here, such as comments, plain whitespace and the XML
            // declaration, are not written.
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    // Depth 1 means a child of the root, so a Signature nested deeper is copied
                    // like any other element.
                    if (reader.Depth == 1
                        && reader.LocalName == "Signature")
                    {
                        // We're senitizing because hitting the Signature element
                        pSenitizing = true;
                        return;
                    }

                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    writer.WriteAttributes(reader, true);

                    // An empty element produces no separate EndElement node, so it is closed here.
                    if (reader.IsEmptyElement)
                    {
                        writer.WriteEndElement();
                    }

                    break;

                case XmlNodeType.Text:
                    writer.WriteString(reader.Value);
                    break;

                case XmlNodeType.SignificantWhitespace:
                    writer.WriteWhitespace(reader.Value);
                    break;

                case XmlNodeType.CDATA:
                    writer.WriteCData(reader.Value);
                    break;

                case XmlNodeType.EntityReference:
                    writer.WriteEntityRef(reader.Name);
                    break;

                case XmlNodeType.ProcessingInstruction:
                    writer.WriteProcessingInstruction(reader.Name, reader.Value);
                    break;

                case XmlNodeType.DocumentType:
                    writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);
                    break;

                case XmlNodeType.EndElement:
                    writer.WriteFullEndElement();
                    break;
            }
        }
    }
}
