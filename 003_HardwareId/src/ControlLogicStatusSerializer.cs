/*
 * Copies a control-logic status item between XML and the fields of the wrapped cjfovxmk object.
 * Reading scans forward over every remaining element: it takes attributes from a
 * ControlLogicStatus element and text from an MPDetectTimeout element, and the base class handles
 * the shared Time and ComputerTime attributes. Writing emits only the values that are set,
 * attributes first and then the MPDetectTimeout child, so the caller must already have opened the
 * enclosing element.
 */
using System.Xml;

internal sealed class ControlLogicStatusSerializer : ItemXmlSerializer, cjfovxju
{
    /// <summary>
    /// This is the same object the base class holds, typed as cjfovxmk so its specific fields can
    /// be assigned directly.
    /// </summary>
    private readonly cjfovxmk status;

    public ControlLogicStatusSerializer(cjfovxmk source)
        : base(source)
    {
        status = source;
    }

    public void rlicqwax(object source)
    {
        if (!(source is XmlReader xmlReader))
        {
            return;
        }
        // The loop runs to the end of the reader, so a repeated element overwrites the values read
        // from an earlier one.
        while (xmlReader.Read())
        {
            if (xmlReader.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            if (xmlReader.Name == "ControlLogicStatus")
            {
                for (int i = 0; i < xmlReader.AttributeCount; i++)
                {
                    xmlReader.MoveToAttribute(i);
                    // Time and ComputerTime are consumed by the base class, and attributes the
                    // switch does not name are ignored.
                    if (TryReadCommonAttribute(xmlReader))
                    {
                        continue;
                    }
                    switch (xmlReader.Name)
                    {
                        case "InterruptCount":
                            // XmlConvert.ToInt32 throws on text that is not an integer or falls
                            // outside Int32, such as "3000000000".
                            status.bttrvkmy = XmlConvert.ToInt32(xmlReader.Value);
                            break;
                        case "BSODCount":
                            status.bttrvkmz = XmlConvert.ToInt32(xmlReader.Value);
                            break;
                        case "InitialControlLogicStatus":
                            status.bttrvkna = XmlConvert.ToInt32(xmlReader.Value);
                            break;
                        case "Offset":
                            // Offset uses the XSD duration format, so "PT1H30M" becomes 90
                            // minutes.
                            status.bttrvknb = XmlConvert.ToTimeSpan(xmlReader.Value);
                            break;
                    }
                }
            }
            else if (xmlReader.Name == "MPDetectTimeout")
            {
                status.bttrvknc = ReadElementText(xmlReader);
            }
        }
    }

    public void rlicqway(object target)
    {
        if (!(target is XmlWriter xmlWriter))
        {
            return;
        }
        if (status.bttrvkmy.HasValue)
        {
            xmlWriter.WriteAttributeString("InterruptCount", XmlConvert.ToString(status.bttrvkmy.Value));
        }
        if (status.bttrvkmz.HasValue)
        {
            xmlWriter.WriteAttributeString("BSODCount", XmlConvert.ToString(status.bttrvkmz.Value));
        }
        if (status.bttrvkna.HasValue)
        {
            xmlWriter.WriteAttributeString("InitialControlLogicStatus", XmlConvert.ToString(status.bttrvkna.Value));
        }
        if (status.bttrvknb.HasValue)
        {
            xmlWriter.WriteAttributeString("Offset", XmlConvert.ToString(status.bttrvknb.Value));
        }
        // The element is written only when cjfovxov.agtmnqxp returns false for the text.
        if (!cjfovxov.agtmnqxp(status.bttrvknc))
        {
            xmlWriter.WriteElementString("MPDetectTimeout", status.bttrvknc);
        }
    }
}
