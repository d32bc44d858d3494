/*
 * Base class for per-item XML serializers. Create picks a concrete serializer from the runtime
 * type of an item. Instances offer helpers that derived serializers call inside their read loops:
 * one for the shared Time and ComputerTime attributes and one for an element's text content.
 */
using System;
using System.Text;
using System.Xml;

internal class ItemXmlSerializer
{
    private readonly cjfovxmd item;

    /// <summary>
    /// The type checks run in order and the first match wins. A null or unlisted source returns
    /// null.
    /// </summary>
    public static cjfovxju Create(cjfovxmd source)
    {
        if (source is cjfovxmg)
        {
            return new cjfovxox((cjfovxmg)source);
        }
        if (source is cjfovxmi)
        {
            return new cjfovxoz((cjfovxmi)source);
        }
        if (source is cjfovxmj)
        {
            return new cjfovxpa((cjfovxmj)source);
        }
        if (source is cjfovxmk)
        {
            return new ControlLogicStatusSerializer((cjfovxmk)source);
        }
        if (source is cjfovxml)
        {
            return new MPDetectSerializer((cjfovxml)source);
        }
        if (source is cjfovxmh)
        {
            return new cjfovxoy((cjfovxmh)source);
        }
        return null;
    }

    public ItemXmlSerializer(cjfovxmd source)
    {
        item = source;
    }

    public bool TryReadCommonAttribute(XmlReader reader)
    {
        // The reader must be positioned on an attribute. True means the attribute was stored on
        // the item.
        string name = reader.Name;
        if (name == "Time")
        {
            item.uaxyiimk = reader.Value;
            return true;
        }
        if (name == "ComputerTime")
        {
            // Taking .DateTime discards the offset, so a value with +02:00 keeps its clock time
            // but loses the offset.
            item.uaxyiimn = XmlConvert.ToDateTimeOffset(reader.Value).DateTime;
            return true;
        }
        return false;
    }

    public string ReadElementText(XmlReader reader)
    {
        // MoveToElement returns from an attribute to its owning element, so this helper also works
        // after attribute iteration.
        reader.MoveToElement();
        if (reader.NodeType == XmlNodeType.Element)
        {
            if (reader.IsEmptyElement)
            {
                return string.Empty;
            }
            if (!reader.Read())
            {
                throw new InvalidOperationException("Malformed XML (Incomplete document or contents surrounded by white spaces)");
            }
            // An element written as an open and close pair, such as <x></x>, yields an empty
            // string.
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                return string.Empty;
            }
        }
        StringBuilder stringBuilder = new StringBuilder();
        // Consecutive text-like nodes are joined, so a<![CDATA[b]]>c gives "abc". The loop stops
        // at the first other node and leaves the reader on it.
        while (reader.NodeType == XmlNodeType.Text
            || reader.NodeType == XmlNodeType.SignificantWhitespace
            || reader.NodeType == XmlNodeType.Whitespace
            || reader.NodeType == XmlNodeType.CDATA)
        {
            stringBuilder.Append(reader.Value);
            if (!reader.Read())
            {
                break;
            }
        }
        return stringBuilder.ToString();
    }
}
