/*
 * Converts a UsageRestriction to and from XML, following the same pattern as the other restriction
 * serializers. Read scans all remaining nodes. It fills a boolean and a text value from the
 * restriction element's attributes, after the base has handled the shared ones, and the process
 * list from a child element's text. Write emits the values that are set as attributes, then the
 * process list as a child element.
 */
using Torsavex.Licensing;
using System.Xml;

internal sealed class UsageRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
{
    private readonly UsageRestriction usage;

    public UsageRestrictionSerializer(UsageRestriction restriction) : base(restriction)
    {
        usage = restriction;
    }

    public void Read(object source)
    {
        var reader = source as XmlReader;
        if (reader == null) return;
        do
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                if (reader.Name == StringTable.Get("", 62767))
                {
                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        if (ReadAttribute(reader))
                            continue;
                        string name = reader.Name;
                        if (name == StringTable.Get("", 60618))
                            usage.CanRunInVirtualEnvironment = XmlConvert.ToBoolean(reader.Value);
                        else if (name == StringTable.Get("", 58279))
                            usage.CanRunInVirtualEnvironment = XmlConvert.ToBoolean(reader.Value);
                        else if (name == StringTable.Get("", 57718))
                            usage.Usage = reader.Value;
                    }
                }
                else if (reader.Name == StringTable.Get("", 61661))
                {
                    usage.ProcessList = ReadElementText(reader);
                }
            }
        }
        while (reader.Read());
    }

    public void Write(object target)
    {
        var writer = target as XmlWriter;
        if (writer == null) return;

        if (!StringUtils.IsEmpty(usage.Usage))
            writer.WriteAttributeString(StringTable.Get("", 61700), usage.Usage);
        if (usage.CanRunInVirtualEnvironment.HasValue)
            writer.WriteAttributeString(StringTable.Get("", 62258), XmlConvert.ToString(usage.CanRunInVirtualEnvironment.Value));
        if (!StringUtils.IsEmpty(usage.ProcessList))
            writer.WriteElementString(StringTable.Get("", 62827), usage.ProcessList);
    }
}
