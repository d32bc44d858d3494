/*
 * Re-serializes XML to a UTF-16 byte array and drops each ImportedDetection element that is a
 * direct child of the root, together with its content. Both GetBytes overloads hand an XmlReader
 * to WriteFiltered, which passes every node to CopyNode for copying. Comments never reach the
 * output, because CopyNode's default case drops them, and the string overload also discards
 * processing instructions at read time. The skip flag carries state from one CopyNode call to the
 * next during a pass.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

internal sealed class ImportedDetectionFilter
{
    /// <summary>
    /// Set by a non-empty ImportedDetection start tag at depth 1 and cleared when an
    /// ImportedDetection end element is read.
    /// </summary>
    private bool skippingImportedDetection;

    public byte[] GetBytes(XContainer container)
    {
        using (XmlReader reader = container.CreateReader())
        {
            return WriteFiltered(reader);
        }
    }

    public byte[] GetBytes(string xml)
    {
        XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
        xmlReaderSettings.IgnoreComments = true;
        xmlReaderSettings.IgnoreProcessingInstructions = true;
        using (XmlReader xmlReader = XmlReader.Create(new StringReader(xml), xmlReaderSettings))
        {
            return WriteFiltered(xmlReader);
        }
    }

    private byte[] WriteFiltered(XmlReader reader)
    {
        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
        // Encoding.Unicode is UTF-16 little-endian.
        xmlWriterSettings.Encoding = Encoding.Unicode;
        xmlWriterSettings.Indent = false;
        MemoryStream memoryStream = new MemoryStream();
        // With no declaration, the output begins directly with the root element.
        xmlWriterSettings.OmitXmlDeclaration = true;
        // Disposing the writer flushes its buffered output into the stream, which must happen
        // before ToArray copies the bytes.
        using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
        {
            while (reader.Read())
            {
                CopyNode(reader, xmlWriter);
            }
        }
        return memoryStream.ToArray();
    }

    private void CopyNode(XmlReader reader, XmlWriter writer)
    {
        if (skippingImportedDetection)
        {
            if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "ImportedDetection")
            {
                skippingImportedDetection = false;
            }
            return;
        }
        switch (reader.NodeType)
        {
            case XmlNodeType.Element:
                // Depth 1 means a direct child of the root, so deeper ImportedDetection elements
                // are copied. A self-closing one produces no end tag, so the flag is not set for
                // it.
                if (reader.Depth == 1 && reader.LocalName == "ImportedDetection")
                {
                    if (!reader.IsEmptyElement)
                    {
                        skippingImportedDetection = true;
                    }
                    return;
                }
                writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                // Passing defattr true also copies attributes that come from DTD defaults.
                writer.WriteAttributes(reader, defattr: true);
                // The reader reports no EndElement for a self-closing tag, so the writer closes it
                // here.
                if (reader.IsEmptyElement)
                {
                    writer.WriteEndElement();
                }
                return;
            case XmlNodeType.Text:
                writer.WriteString(reader.Value);
                return;
            case XmlNodeType.SignificantWhitespace:
                writer.WriteWhitespace(reader.Value);
                return;
            case XmlNodeType.CDATA:
                writer.WriteCData(reader.Value);
                return;
            case XmlNodeType.EntityReference:
                writer.WriteEntityRef(reader.Name);
                return;
            case XmlNodeType.ProcessingInstruction:
                writer.WriteProcessingInstruction(reader.Name, reader.Value);
                return;
            case XmlNodeType.DocumentType:
                writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);
                return;
            case XmlNodeType.EndElement:
                // A separate end tag is always written, so an element read as a start and end pair
                // keeps that full form.
                writer.WriteFullEndElement();
                return;
            // Insignificant whitespace, comments and the XML declaration fall through here and are
            // dropped.
            default:
                return;
        }
    }
}
