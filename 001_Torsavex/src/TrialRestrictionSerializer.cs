/*
 * Converts a TrialRestriction to and from XML. Read scans every node left in the reader. On the
 * restriction element it first offers each attribute to the base ReadAttribute, then parses counts
 * and a duration. On a separate element it takes the terms text. Write emits only the values that
 * are set, as attributes and then a terms child, so the caller must already have opened the
 * element and must close it afterwards.
 */
using System.Xml;
using Torsavex.Licensing;

internal sealed class TrialRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
{
    private readonly TrialRestriction trial;

    public TrialRestrictionSerializer(TrialRestriction restriction) : base(restriction)
    {
        trial = restriction;
    }

    public void Read(object source)
    {
        var reader = source as XmlReader;
        if (reader == null) return;
        // The do-while handles the current node before the first Read, so the reader may already
        // sit on the element. Reading goes on to the end of input, not just to this element's end.
        do
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                if (reader.Name == StringTable.Get("", 57465))
                {
                    // MoveToAttribute leaves the reader on an attribute. The loop's next Read then
                    // moves past the whole element.
                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        if (ReadAttribute(reader))
                            continue;
                        string name = reader.Name;
                        if (name == StringTable.Get("", 61186))
                            trial.ExpireDays = XmlConvert.ToInt32(reader.Value);
                        else if (name == StringTable.Get("", 58591))
                            trial.RunInstances = XmlConvert.ToInt32(reader.Value);
                        else if (name == StringTable.Get("", 59248))
                            trial.RunCount = XmlConvert.ToInt32(reader.Value);
                        else if (name == StringTable.Get("", 57543))
                            trial.RunTime = XmlConvert.ToTimeSpan(reader.Value);
                    }
                }
                else if (reader.Name == StringTable.Get("", 59170))
                {
                    // The surrounding loop resumes from the node where ReadElementText stopped.
                    trial.Terms = ReadElementText(reader);
                }
            }
        }
        while (reader.Read());
    }

    public void Write(object target)
    {
        var writer = target as XmlWriter;
        if (writer == null) return;

        // A null value writes no attribute at all.
        if (trial.ExpireDays.HasValue)
            writer.WriteAttributeString(StringTable.Get("", 62146), XmlConvert.ToString(trial.ExpireDays.Value));
        if (trial.RunInstances.HasValue)
            writer.WriteAttributeString(StringTable.Get("", 59574), XmlConvert.ToString(trial.RunInstances.Value));
        if (trial.RunCount.HasValue)
            writer.WriteAttributeString(StringTable.Get("", 57496), XmlConvert.ToString(trial.RunCount.Value));
        if (trial.RunTime.HasValue)
            writer.WriteAttributeString(StringTable.Get("", 58773), XmlConvert.ToString(trial.RunTime.Value));
        // This comes last because XmlWriter cannot add attributes after a child element has
        // started.
        if (!StringUtils.IsEmpty(trial.Terms))
            writer.WriteElementString(StringTable.Get("", 60061), trial.Terms);
    }
}
