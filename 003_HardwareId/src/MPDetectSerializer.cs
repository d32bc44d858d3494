/*
 * Copies an MPDetect settings item between XML and the wrapped cjfovxml object, following the same
 * pattern as the other item serializers. Reading scans every remaining element: it takes
 * attributes from MPDetect and text from Controller, and the base class handles the shared Time
 * and ComputerTime attributes. Writing emits the set values as attributes of the element the
 * caller has open, then a Controller child element.
 */
using System.Xml;

internal sealed class MPDetectSerializer : ItemXmlSerializer, cjfovxju
{
    private readonly cjfovxml settings;

    public MPDetectSerializer(cjfovxml source)
        : base(source)
    {
        settings = source;
    }

    public void rlicqwax(object source)
    {
        if (!(source is XmlReader xmlReader))
        {
            return;
        }
        while (xmlReader.Read())
        {
            if (xmlReader.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            if (xmlReader.Name == "MPDetect")
            {
                for (int i = 0; i < xmlReader.AttributeCount; i++)
                {
                    xmlReader.MoveToAttribute(i);
                    if (TryReadCommonAttribute(xmlReader))
                    {
                        continue;
                    }
                    // Attributes not named below are ignored.
                    string name = xmlReader.Name;
                    if (name == "Enabled")
                    {
                        // XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws on
                        // anything else.
                        settings.bukjdofw = XmlConvert.ToBoolean(xmlReader.Value);
                    }
                    else if (name == "SelfProtection")
                    {
                        settings.bukjdofw = XmlConvert.ToBoolean(xmlReader.Value);
                    }
                    else if (name == "RegisterCapacity")
                    {
                        // RegisterCapacity is kept as raw text without conversion.
                        settings.bukjdofu = xmlReader.Value;
                    }
                }
            }
            else if (xmlReader.Name == "Controller")
            {
                // The joined text is stored, and the reader is left after it for the next Read.
                settings.bukjdofv = ReadElementText(xmlReader);
            }
        }
    }

    public void rlicqway(object target)
    {
        if (!(target is XmlWriter xmlWriter))
        {
            return;
        }
        // The attribute is written only when cjfovxov.agtmnqxp returns false for the value.
        if (!cjfovxov.agtmnqxp(settings.bukjdofu))
        {
            xmlWriter.WriteAttributeString("RegisterCapacity", settings.bukjdofu);
        }
        if (settings.bukjdofw.HasValue)
        {
            // XmlConvert.ToString writes the lowercase form "true" or "false".
            xmlWriter.WriteAttributeString("Enabled", XmlConvert.ToString(settings.bukjdofw.Value));
        }
        if (!cjfovxov.agtmnqxp(settings.bukjdofv))
        {
            xmlWriter.WriteElementString("Controller", settings.bukjdofv);
        }
    }
}
