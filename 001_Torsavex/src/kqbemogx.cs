/*
 * Turns XML, either an XContainer tree or a text string, into bytes by copying its node stream
 * through an XmlWriter set to UTF-8 with no declaration and no indentation. Every element and
 * attribute is written with the prefix from isheDtbp.odymuoum(78230) and a null namespace
 * argument, taking only local names from the reader. Node types with no case below, such as
 * whitespace nodes, are not written.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Torsavex.Licensing;

internal sealed class kqbemogx
{
    private bool writeInnerXmlRaw = false;
    
    public byte[] cupcpwhn(XContainer container)
    {
        using (var xmlReader = container.CreateReader())
            return Canonicalize(xmlReader);
    }

    public byte[] cupcpwho(string xml)
    {
        // Null and empty text throw ArgumentNullException.
        if (string.IsNullOrEmpty(xml))
            throw new ArgumentNullException(nameof(xml));
        
        // Prohibiting DTDs makes a DOCTYPE in the text throw XmlException, so text input never
        // reaches the DocumentType case.
        using (var xmlReader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings()
        {
            ConformanceLevel = ConformanceLevel.Document,
            DtdProcessing = DtdProcessing.Prohibit,
            IgnoreWhitespace = false,
            IgnoreComments = false
        }))
            return Canonicalize(xmlReader);
    }
    
    private byte[] Canonicalize(XmlReader reader)
    {
        using (var memoryStream = new MemoryStream())
        {
            using (var xmlWriter = XmlWriter.Create(memoryStream, new XmlWriterSettings()
            {
                Encoding = Encoding.UTF8,
                OmitXmlDeclaration = true,
                Indent = false
            }))
                WriteNodes(reader, xmlWriter);
            // ToArray runs after the writer's using block has disposed it, which flushes buffered
            // output into the stream; reading earlier could return truncated bytes.
            return memoryStream.ToArray();
        }
    }

    private void WriteNodes(XmlReader reader, XmlWriter writer)
    {
        while (reader.Read())
        {
            var rawInner = !reader.EOF && writeInnerXmlRaw;
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    writer.WriteStartElement(isheDtbp.odymuoum(78230), reader.LocalName, null);
                    while (reader.MoveToNextAttribute())
                        writer.WriteAttributeString(isheDtbp.odymuoum(78230), reader.LocalName, null, reader.Value);
                    // An empty element such as <a/> has no EndElement node after it, so it is
                    // closed here right after its attributes.
                    if (reader.IsEmptyElement)
                        writer.WriteEndElement();
                    // Moving back from the last attribute to the element lets the next Read step
                    // into the element's content.
                    reader.MoveToElement();
                    if (rawInner)
                    {
                        var content = reader.ReadInnerXml();
                        if (content.Length >= 1)
                            content = content.Substring(0, content.Length - 1);
                        
                        writer.WriteRaw(content);
                        break;
                    }
                    break;
                case XmlNodeType.Text:
                    writer.WriteString(reader.Value);
                    break;
                case XmlNodeType.CDATA:
                    writer.WriteCData(reader.Value);
                    break;
                case XmlNodeType.ProcessingInstruction:
                    writer.WriteProcessingInstruction(reader.Name, reader.Value);
                    break;
                case XmlNodeType.Comment:
                    writer.WriteComment(reader.Value);
                    break;
                case XmlNodeType.DocumentType:
                    writer.WriteDocType(reader.Name, reader.GetAttribute(isheDtbp.odymuoum(78238)), reader.GetAttribute(isheDtbp.odymuoum(78246)), reader.Value);
                    break;
                case XmlNodeType.EndElement:
                    // WriteFullEndElement writes a separate closing tag, so <a></a> keeps that
                    // form while <a/> stays short through the branch above.
                    writer.WriteFullEndElement();
                    if (rawInner && reader.Read())
                        WriteNodes(reader, writer);
                    else
                        break;
                    break;
            }
        }
    }
}
