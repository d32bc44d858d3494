/// <summary>
/// Maps a DataItem to and from license XML. While reading, the item's own element only supplies
/// shared attributes through the base ReadCommonAttribute, one child element gives Text, and
/// another carries Data as Base64 text. Writing emits only child elements, Text first and then the
/// Base64 form of Data, and skips each one when it is empty. Any other element is ignored on read.
/// </summary>
internal sealed class DataItemSerializer : LicenseXmlSerializerBase, ILicenseXmlSerializer
{
    private readonly DataItem target;

    public DataItemSerializer(DataItem item) : base(item)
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

                if (reader.Name == ProtectedStrings.Get("", 0xe2c3))
                {
                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);

                        // The return value is ignored because this element has no attributes of
                        // its own beyond the shared ones.
                        ReadCommonAttribute(reader);
                    }
                }
                else if (reader.Name == ProtectedStrings.Get("", 0xf102))
                {
                    target.Text = ReadElementText(reader);
                }
                else if (reader.Name == ProtectedStrings.Get("", 0xe5a2))
                {
                    // An empty or missing payload leaves any existing Data untouched rather than
                    // setting an empty array.
                    string encoded = ReadElementText(reader);
                    if (!StringUtil.IsNullOrEmpty(encoded))
                        target.Data = System.Convert.FromBase64String(encoded);
                }
            }
        }
    }

    public void WriteXml(object destination)
    {
        if (destination is System.Xml.XmlWriter writer)
        {
            if (!StringUtil.IsNullOrEmpty(target.Text))
                writer.WriteElementString(ProtectedStrings.Get("", 0xf7a0), target.Text);

            // Null and zero-length arrays both write nothing, so on read they come back as an
            // unchanged Data value.
            if (target.Data != null)
            {
                if (target.Data.Length != 0)
                {
                    // For example, the bytes 1, 2, 3 are written as the text AQID.
                    writer.WriteElementString(ProtectedStrings.Get("", 0xe954), System.Convert.ToBase64String(target.Data));
                }
            }
        }
    }
}
