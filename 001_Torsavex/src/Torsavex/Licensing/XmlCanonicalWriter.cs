/*
 * Re-serializes XML from a string or an XContainer into UTF-8 bytes by copying reader nodes to a
 * writer. Only elements, attributes, text, CDATA and comments are copied. The fixed writer
 * settings and the dropped node kinds make equal content give equal bytes.
 */
#pragma warning disable
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Linq;
using System.Xml;

namespace Torsavex.Licensing
{
    internal sealed class XmlCanonicalWriter
    {
        /// <summary>
        /// When true, text is written unescaped with WriteRaw; otherwise WriteString escapes it.
        /// </summary>
        private bool writeRawText;

        public byte[] ToBytes(System.Xml.Linq.XContainer container)
        {
            using var xmlReader = container.CreateReader();

            return Serialize(xmlReader);
        }

        /// <summary>
        /// The string is parsed with default XmlReader settings.
        /// </summary>
        public byte[] ToBytes(string xml)
        {
            using var stringReader = new StringReader(xml);
            using var xmlReader = XmlReader.Create(stringReader);

            return Serialize(xmlReader);
        }

        private byte[] Serialize(XmlReader reader)
        {
            using var memoryStream = new MemoryStream();
            // UTF-8 without a byte order mark and with no indentation keeps the output free of
            // extra bytes.
            using var xmlWriter = XmlWriter.Create(memoryStream, new XmlWriterSettings
            {
                Encoding = new UTF8Encoding(false),
                Indent = false
            });

            CopyNodes(reader, xmlWriter);

            // Flushing before ToArray makes sure any output the writer still buffers is included.
            xmlWriter.Flush();

            return memoryStream.ToArray();
        }

        private void CopyNodes(XmlReader reader, XmlWriter writer)
        {
            // Node kinds not listed, such as whitespace, processing instructions and the XML
            // declaration, are dropped.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:

                        writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);

                        if (reader.HasAttributes)
                        {
                            while (reader.MoveToNextAttribute())
                            {
                                writer.WriteAttributeString(reader.Prefix, reader.LocalName, reader.NamespaceURI, reader.Value);
                            }

                            // Returning to the element lets IsEmptyElement below read the element
                            // instead of the last attribute.
                            reader.MoveToElement();
                        }

                        // A self-closing element yields no EndElement node, so it is closed here;
                        // <a></a> arrives as Element then EndElement, and WriteEndElement writes
                        // both forms as <a />.
                        if (reader.IsEmptyElement)
                        {
                            writer.WriteEndElement();
                        }

                        break;

                    case XmlNodeType.EndElement:
                        writer.WriteEndElement();
                        break;

                    // This guarded case must stay before plain Text, which would otherwise match
                    // first.
                    case XmlNodeType.Text when writeRawText:
                        writer.WriteRaw(reader.Value);
                        break;

                    case XmlNodeType.Text:
                        writer.WriteString(reader.Value);
                        break;

                    case XmlNodeType.CDATA:
                        writer.WriteCData(reader.Value);
                        break;

                    case XmlNodeType.Comment:
                        writer.WriteComment(reader.Value);
                        break;
                }
            }
        }
    }
}
