/*
 * Re-serializes XML into UTF-16 bytes in a fixed form: no declaration, no indentation, and any
 * direct child of the root with a given local name dropped together with its content. Both
 * GetBytes overloads turn their input into a reader and pass it to WriteBytes. WriteBytes copies
 * the input node by node through CopyNode. The skipping field carries state between CopyNode
 * calls, so it is shared by every call made on one instance.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

internal sealed class XmlSignatureContent
{
    private bool skipping;

    public byte[] GetBytes(XContainer container)
    {
        using (var reader = container.CreateReader())
            return WriteBytes(reader);
    }

    public byte[] GetBytes(string xml)
    {
        // For string input the reader discards comments and processing instructions before they
        // reach CopyNode.
        var settings = new XmlReaderSettings();
        settings.IgnoreProcessingInstructions = true;
        settings.IgnoreComments = true;
        using (var reader = XmlReader.Create(new StringReader(xml), settings))
            return WriteBytes(reader);
    }

    private byte[] WriteBytes(XmlReader reader)
    {
        using (var stream = new MemoryStream())
        {
            var settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = false;
            // Encoding.Unicode is UTF-16 little-endian, so each character of markup takes at least
            // two bytes.
            settings.Encoding = Encoding.Unicode;
            using (var writer = XmlWriter.Create(stream, settings))
                while (reader.Read())
                    CopyNode(reader, writer);
            // The writer is disposed before this line, which flushes its buffered output into the
            // stream.
            return stream.ToArray();
        }
    }

    private void CopyNode(XmlReader reader, XmlWriter writer)
    {
        // While skipping, every node is discarded until an end tag with the marked local name
        // appears.
        if (skipping)
        {
            if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == StringTable.Get("", 58128))
                skipping = false;
            return;
        }
        // Node types without a case are dropped, among them comments, insignificant whitespace and
        // the XML declaration. Inputs that differ only in these give identical bytes.
        switch (reader.NodeType)
        {
            case XmlNodeType.Element:
                // Depth 1 means a direct child of the root element.
                if (reader.Depth == 1 && reader.LocalName == StringTable.Get("", 58128))
                    skipping = true;
                else
                {
                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    writer.WriteAttributes(reader, true);
                    // The reader reports no end node for <a/>, so the element is closed here, and
                    // the output is "<a />".
                    if (reader.IsEmptyElement)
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
                writer.WriteDocType(reader.Name,
                    reader.GetAttribute(StringTable.Get("", 58340)),
                    reader.GetAttribute(StringTable.Get("", 58691)),
                    reader.Value);
                break;
            case XmlNodeType.EndElement:
                // This always writes a separate end tag, so <a></a> stays "<a></a>" and is not
                // written the same way as the self-closing form above.
                writer.WriteFullEndElement();
                break;
        }
    }
}
