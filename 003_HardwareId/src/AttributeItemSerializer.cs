/// <summary>
/// Maps an AttributeItem to and from license XML. ReadXml walks the reader element by element. On
/// the item's own element it passes each attribute first to the base ReadCommonAttribute, and only
/// an attribute that call does not consume is matched against the item's attribute name, which
/// fills AttributeValue. A separately named child element fills ElementValue. WriteXml emits the
/// attribute and then the child element, each only when its value is non-empty, and each name is
/// fetched with its own ProtectedStrings key.
/// </summary>
internal sealed class AttributeItemSerializer : LicenseXmlSerializerBase, ILicenseXmlSerializer
{
    private readonly AttributeItem target;

    public AttributeItemSerializer(AttributeItem item) : base(item)
    {
        target = item;
    }

    public void ReadXml(object source)
    {
        if (source is System.Xml.XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType != System.Xml.XmlNodeType.Element)
                    continue;

                // Any element other than the item's own element is either the value child or is
                // ignored, so attribute handling below runs only on the item element.
                if (reader.Name != ProtectedStrings.Get("", 0xee1f))
                {
                    if (reader.Name == ProtectedStrings.Get("", 0xf669))
                    {
                        target.ElementValue = ReadElementText(reader);
                    }
                    continue;
                }

                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);

                    // A true result means the base class consumed a shared attribute, so it must
                    // not be matched again as AttributeValue.
                    if (ReadCommonAttribute(reader))
                    {
                        continue;
                    }

                    if (reader.Name == ProtectedStrings.Get("", 0xf78c))
                    {
                        // If the attribute appears more than once, the last occurrence wins.
                        target.AttributeValue = reader.Value;
                    }
                }
            }
        }
    }

    public void WriteXml(object destination)
    {
        if (destination is System.Xml.XmlWriter writer)
        {
            // The attribute has to be written before the child element, because XmlWriter rejects
            // attributes once element content has started.
            if (!StringUtil.IsNullOrEmpty(target.AttributeValue))
            {
                writer.WriteAttributeString(ProtectedStrings.Get("", 0xeece), target.AttributeValue);
            }

            if (!StringUtil.IsNullOrEmpty(target.ElementValue))
            {
                writer.WriteElementString(ProtectedStrings.Get("", 0xf378), target.ElementValue);
            }
        }
    }
}
