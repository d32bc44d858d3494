/*
 * Serializes XML to UTF-8 bytes with no byte-order mark and no XML declaration. It copies nodes
 * one at a time from a reader into an XmlWriter over a memory stream. Both public overloads, one
 * for an XContainer and one for an XML string, pass through CopyNodes, which flushes the writer
 * before the stream is read.
 */
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class XmlByteWriter
    {
	    bool written = false;

        public byte[] GetBytes(XContainer container)
        {
            using (var writer = new MemoryStream())
            using (var reader = container.CreateReader())
            {
                // ToArray sees the written output only because CopyNodes flushes the XmlWriter
                // before returning.
                CopyNodes(reader, XmlWriter.Create(writer,
                    new XmlWriterSettings { Encoding = new UTF8Encoding(false), OmitXmlDeclaration = true }));

                return writer.ToArray();
            }
        }

        /// <summary>
        /// The string is parsed with default reader settings, which prohibit DTDs, so text
        /// containing a DOCTYPE makes reading throw XmlException.
        /// </summary>
        public byte[] GetBytes(string xml)
        {
            using (var textReader = new StringReader(xml))
            using (var xmlReader = XmlReader.Create(textReader))
                return GetBytes(xmlReader);
        }

        private byte[] GetBytes(XmlReader reader)
        {
            using (var writer = new MemoryStream())
            {
                CopyNodes(reader, XmlWriter.Create(writer,
                    new XmlWriterSettings { Encoding = new UTF8Encoding(false), OmitXmlDeclaration = true }));

                return writer.ToArray();
            }
        }

        private void CopyNodes(XmlReader reader, XmlWriter writer)
        {
            // Node types without a case, such as an XML declaration, are dropped, which is
            // consistent with OmitXmlDeclaration.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Keeps the reader's own prefix and namespace; passing true to
                        // WriteAttributes also copies attributes that come from DTD defaults.
                        writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                        writer.WriteAttributes(reader, true);

                        // A self-closing element such as <a/> produces no EndElement node from the
                        // reader, so it is closed here; other elements are closed when their
                        // EndElement arrives.
                        if (reader.IsEmptyElement)
                            writer.WriteEndElement();

                        break;
                    case XmlNodeType.CDATA:
                        writer.WriteCData(reader.Value);
                        break;
                    case XmlNodeType.Comment:
                        writer.WriteComment(reader.Value);
                        break;
                    case XmlNodeType.DocumentType:
                        // Only the internal subset in reader.Value is copied; the public and
                        // system identifiers are passed as null.
                        writer.WriteDocType(reader.LocalName, null, null, reader.Value);
                        break;
                    case XmlNodeType.EndElement:
                        // A separate closing tag is always written, so <a></a> stays as it is
                        // rather than collapsing to <a/>.
                        writer.WriteFullEndElement();
                        break;
                    case XmlNodeType.EntityReference:
                        writer.WriteEntityRef(reader.Name);
                        break;
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        // Whitespace is copied as it is, so indentation in the source survives in
                        // the output bytes.
                        writer.WriteWhitespace(reader.Value);
                        break;
                    case XmlNodeType.Text:
                        writer.WriteString(reader.Value);
                        break;
                    case XmlNodeType.ProcessingInstruction:
                        writer.WriteProcessingInstruction(reader.LocalName, reader.Value);
                        break;
                }
            }

            // Flush pushes buffered output into the MemoryStream, which both callers read
            // immediately afterwards.
            writer.Flush();
        }
    }
}
