/*
 * Turns XML into UTF-16 bytes and leaves out the contents of the element at depth 1 whose local
 * name equals kaikkoud("body", 59513). Both GetBytes overloads open a reader, hand it to
 * WriteWithoutBody and dispose of it afterwards. WriteWithoutBody passes each node to CopyNode.
 * CopyNode uses the instance field _skippingBody to drop nodes from the body start tag through its
 * end tag. Because that flag sits on the instance and lasts between calls, one instance should not
 * serve calls at the same time.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace HardwareId
{
    internal sealed class XmlBodyStripper
    {
        /// <summary>
        /// True from a non-empty body start tag until an end tag with that local name is reached.
        /// </summary>
        private bool _skippingBody;

        public XmlBodyStripper()
        {
        }

        public byte[] GetBytes(XContainer container)
        {
            // The reader walks the in-memory tree. It is disposed in finally even if writing
            // throws.
            XmlReader xmlReader = container.CreateReader();
            try {
                return WriteWithoutBody(xmlReader);
            }
            finally {
                if (xmlReader != null) {
                    xmlReader.Dispose();
                }
            }
        }

        public byte[] GetBytes(string xml)
        {
            var xmlReaderSettings = new XmlReaderSettings();
            // Processing instructions and comments never reach CopyNode on this path. From the
            // XContainer path, processing instructions are copied, and comments are dropped anyway
            // because CopyNode has no case for them.
            xmlReaderSettings.IgnoreProcessingInstructions = true;
            xmlReaderSettings.IgnoreComments = true;
            XmlReader xmlReader = XmlReader.Create(new StringReader(xml), xmlReaderSettings);
            try {
                return WriteWithoutBody(xmlReader);
            }
            finally {
                if (xmlReader != null) {
                    xmlReader.Dispose();
                }
            }
        }

        private byte[] WriteWithoutBody(XmlReader reader)
        {
            var memoryStream = default(MemoryStream);
            var xmlWriterSettings = new XmlWriterSettings();
            // Encoding.Unicode produces UTF-16 little-endian output.
            xmlWriterSettings.Encoding = Encoding.Unicode;
            // Without a declaration, the output begins directly with the first copied node.
            xmlWriterSettings.OmitXmlDeclaration = true;
            xmlWriterSettings.Indent = false;
            memoryStream = new MemoryStream();
            XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings);
            try {
                while (reader.Read()) {
                    CopyNode(reader, xmlWriter);
                }
            }
            finally {
                if (xmlWriter != null) {
                    // Disposing flushes any buffered output into the stream, so ToArray below
                    // returns the complete document.
                    xmlWriter.Dispose();
                }
            }

            // MemoryStream.ToArray still works after the writer has closed the stream.
            return memoryStream.ToArray();
        }

        private void CopyNode(XmlReader reader, XmlWriter writer)
        {
            // While skipping, every node is ignored, including nested elements. Skipping stops at
            // the first end tag with a matching local name, at any depth.
            if (_skippingBody) {
                if ((reader.NodeType == XmlNodeType.EndElement) && (reader.LocalName == vnydalay.kaikkoud("body", 59513))) {
                    _skippingBody = false;
                }

                // The matching end tag is dropped as well, because its start tag was never
                // written.
                return;
            }

            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    // Depth 1 means a direct child of the root, so body elements deeper down are
                    // copied. The namespace is not checked. An empty <body/> leaves the flag false
                    // and writes nothing.
                    if ((reader.Depth == 1) && (reader.LocalName == vnydalay.kaikkoud("body", 59513))) {
                        _skippingBody = !reader.IsEmptyElement;
                    } else {
                        writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                        // Passing true also copies attribute values that come from defaults.
                        writer.WriteAttributes(reader, true);
                        // An empty element produces no EndElement node, so it must be closed here
                        // or it would stay open.
                        if (reader.IsEmptyElement) {
                            writer.WriteEndElement();
                        }
                    }

                    break;
                // Plain Whitespace nodes and XML declarations have no case, so they are dropped.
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
                    // On a DocumentType node, GetAttribute returns the public and system
                    // identifiers, and Value holds the internal subset.
                    writer.WriteDocType(reader.Name, reader.GetAttribute(vnydalay.kaikkoud("PUBLIC", 62000)), reader.GetAttribute(vnydalay.kaikkoud("SYSTEM", 61250)), reader.Value);
                    break;
                case XmlNodeType.EndElement:
                    // WriteFullEndElement always writes a separate end tag, so the writer never
                    // collapses it into <a/>.
                    writer.WriteFullEndElement();
                    break;
            }
        }
    }
}
