/// <summary>
/// Captures the inner content of one container element as a raw XML string and writes it back
/// unchanged. ReadXml tracks with a flag whether the reader is inside that container. While it is
/// inside, each nested element is copied with its subtree into a shared StringBuilder, and the
/// value of every other non-whitespace node is appended as plain text. The container's own
/// attributes go to the base ReadCommonAttribute. WriteXml emits the stored string with WriteRaw,
/// so it is not escaped.
/// </summary>
internal sealed class RawXmlItemSerializer : LicenseXmlSerializerBase, ILicenseXmlSerializer
{
    private readonly RawXmlItem target;

    public RawXmlItemSerializer(RawXmlItem item) : base(item)
    {
        target = item;
    }

    public void ReadXml(object source)
    {
        if (!(source is System.Xml.XmlReader reader))
        {
            return;
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        // Content is collected only while this flag is true, between the container's start tag and
        // its end tag.
        bool insideElement = default(bool);

        System.Xml.XmlNodeType nodeType = System.Xml.XmlNodeType.None;

        while (reader.Read())
        {
            nodeType = reader.NodeType;

            if (nodeType == System.Xml.XmlNodeType.Element)
            {
                if (reader.Name == ProtectedStrings.Get("", 0xeb86))
                {
                    insideElement = true;

                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        ReadCommonAttribute(reader);
                    }
                    // Returns the reader from the last attribute to the element, so the next Read
                    // continues from the element node.
                    reader.MoveToElement();
                }
                else if (insideElement)
                {
                    // Each new StringWriter wraps the same builder, so copied elements accumulate
                    // in document order and are not overwritten.
                    using (System.IO.StringWriter stringWriter = new System.IO.StringWriter(builder))
                    {
                        using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(stringWriter))
                        {
                            // The true argument copies default attributes as well as the element
                            // and everything nested in it.
                            xmlWriter.WriteNode(reader, true);
                        }
                    }
                }
            }
            else if (nodeType == System.Xml.XmlNodeType.EndElement)
            {
                if (reader.Name == ProtectedStrings.Get("", 0xeb86))
                {
                    insideElement = false;
                }
            }
            else if (insideElement)
            {
                // Only insignificant whitespace is dropped, so text, CDATA and significant
                // whitespace are kept as their bare values without surrounding markup.
                if (nodeType != System.Xml.XmlNodeType.Whitespace)
                    builder.Append(reader.Value);
            }
        }

        // RawXml is always assigned, so a container with no content, or a missing container,
        // yields an empty string.
        target.RawXml = builder.ToString();
    }

    public void WriteXml(object destination)
    {
        if (destination is System.Xml.XmlWriter writer)
        {
            // A string made only of whitespace counts as empty here, so it writes nothing.
            if (!string.IsNullOrWhiteSpace(target.RawXml))
            {
                writer.WriteRaw(target.RawXml);
            }
        }
    }
}
