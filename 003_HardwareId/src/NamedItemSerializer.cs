/// <summary>
/// Maps a NamedItem to and from license XML attributes. ReadXml scans only the item's own element
/// and skips every other element. The base ReadCommonAttribute gets first claim on each attribute,
/// and whatever is left can set Name or Type. Type is accepted under either of two attribute names.
/// WriteXml writes Name and then Type as attributes, leaving out any that is null or empty.
/// </summary>
internal sealed class NamedItemSerializer : LicenseXmlSerializerBase, ILicenseXmlSerializer
{
    private readonly NamedItem target;

    public NamedItemSerializer(NamedItem item) : base(item)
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

                if (reader.Name != ProtectedStrings.Get("", 0xf739))
                    continue;

                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);

                    // Shared attributes handled by the base class must not fall through to the
                    // Name and Type checks.
                    if (ReadCommonAttribute(reader))
                        continue;

                    string attributeName = reader.Name;

                    if (attributeName == ProtectedStrings.Get("", 0xe22b))
                        target.Name = reader.Value;
                    else if (attributeName == ProtectedStrings.Get("", 0xec9f) || attributeName == ProtectedStrings.Get("", 0xf7a2))
                        target.Type = reader.Value;
                }
            }
        }
    }

    public void WriteXml(object destination)
    {
        if (destination is System.Xml.XmlWriter writer)
        {
            if (!StringUtil.IsNullOrEmpty(target.Name))
                writer.WriteAttributeString(ProtectedStrings.Get("", 0xe696), target.Name);

            if (!StringUtil.IsNullOrEmpty(target.Type))
                writer.WriteAttributeString(ProtectedStrings.Get("", 0xe369), target.Type);
        }
    }
}
