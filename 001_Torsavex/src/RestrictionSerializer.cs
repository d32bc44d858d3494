/*
 * Maps each concrete Restriction subtype to an object that reads and writes it as XML, and holds
 * the parsing its subclasses share. Create picks the subclass from the runtime type. ReadAttribute
 * takes the attributes common to every restriction. ReadElementText collects an element's text and
 * leaves the reader just past it.
 */
using System;
using System.Text;
using System.Xml;
using Torsavex.Licensing;

internal class RestrictionSerializer
{
    private readonly Restriction restriction;

    /// <summary>
    /// The first matching type test wins. A null restriction fails every test, as does any unlisted
    /// type, and both get null.
    /// </summary>
    public static ILicenseSerializable Create(Restriction restriction)
    {
        if (restriction is BetaRestriction) return new BetaRestrictionSerializer((BetaRestriction)restriction);
        if (restriction is DomainRestriction) return new DomainRestrictionSerializer((DomainRestriction)restriction);
        if (restriction is HardwareRestriction) return new HardwareRestrictionSerializer((HardwareRestriction)restriction);
        if (restriction is TrialRestriction) return new TrialRestrictionSerializer((TrialRestriction)restriction);
        if (restriction is UsageRestriction) return new UsageRestrictionSerializer((UsageRestriction)restriction);
        if (restriction is CustomRestriction) return new CustomRestrictionSerializer((CustomRestriction)restriction);
        return null;
    }

    public RestrictionSerializer(Restriction restriction)
    {
        this.restriction = restriction;
    }

    /// <summary>
    /// The reader must be on an attribute. It returns true when the attribute was consumed, so
    /// callers skip their own name checks.
    /// </summary>
    public bool ReadAttribute(XmlReader reader)
    {
        string name;
        name = reader.Name;
        if (name == StringTable.Get("", 59530))
        {
            restriction.Id = reader.Value;
            return true;
        }
        if (name == StringTable.Get("", 58918))
        {
            // The offset is dropped and the clock time is kept, so "2030-01-01T10:00:00+02:00"
            // becomes 10:00.
            restriction.ExpireDate = XmlConvert.ToDateTimeOffset(reader.Value).DateTime;
            return true;
        }
        return false;
    }

    public string ReadElementText(XmlReader reader)
    {
        // This moves the reader from an attribute back to its element, so the method also works
        // straight after an attribute loop.
        reader.MoveToElement();
        if (reader.NodeType == XmlNodeType.Element)
        {
            // Both <a/> and <a></a> return an empty string. The first leaves the reader on the
            // element; the second leaves it on the end tag.
            if (!reader.IsEmptyElement)
            {
                if (!reader.Read())
                    throw new InvalidOperationException(StringTable.Get("", 61006));
                if (reader.NodeType == XmlNodeType.EndElement)
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        StringBuilder text;
        text = new StringBuilder();
        // Adjacent text-like nodes are joined, so "ab<![CDATA[c]]>" gives "abc". The loop stops on
        // the first other node, such as a child element or the end tag.
        while (reader.NodeType == XmlNodeType.Text ||
            reader.NodeType == XmlNodeType.CDATA ||
            reader.NodeType == XmlNodeType.SignificantWhitespace ||
            reader.NodeType == XmlNodeType.Whitespace)
        {
            text.Append(reader.Value);
            if (!reader.Read())
                break;
        }

        return text.ToString();
    }
}
