/*
 * Holds two IXmlSerializable adapters, one built on a TrialRestriction and one on a
 * UsageRestriction. Each passes its owner to the RestrictionXmlHelper base and keeps its own typed
 * reference. GetSchema, ReadXml and WriteXml forward the instance and the reader or writer to
 * Dispatcher2.Invoke. MapCode is plain code: a fixed table from integer codes to results.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torsavex.Licensing;

sealed class TrialRestrictionXmlSerializer : RestrictionXmlHelper, IXmlSerializable
{
    /// <summary>
    /// The base class keeps its copy of the owner private, so this typed field is how this class
    /// reaches its TrialRestriction.
    /// </summary>
    private readonly TrialRestriction _owner;

    public TrialRestrictionXmlSerializer(TrialRestriction owner)
        : base(owner)
    {
        _owner = owner;
    }

    public XmlSchema GetSchema()
    {
        return (XmlSchema)Dispatcher2.Invoke("\uE1C3", new object[] { this });
    }

    public void ReadXml(XmlReader reader)
    {
        Dispatcher2.Invoke("\uE1C4", new object[] { this, reader });
    }

    public void WriteXml(XmlWriter writer)
    {
        Dispatcher2.Invoke("\uE1C5", new object[] { this, writer });
    }

    /// <summary>
    /// Covers codes 24 through 33, plus 38, 40 and 41. Any other input, including 34 to 37 and 39,
    /// falls to the default of -1. For example, 26 yields 61 and 31 yields 0.
    /// </summary>
    internal static int MapCode(int code)
    {
        switch (code)
        {
            case 24: return -8;
            case 25: return -4;
            case 26: return 61;
            case 27: return -2;
            case 28: return 56;
            case 29: return 63;
            case 30: return 3;
            case 31: return 0;
            case 32: return 62;
            case 33: return -3;
            case 38: return -14;
            case 40: return 59;
            case 41: return -7;
            default: return -1;
        }
    }
}

sealed class UsageRestrictionXmlSerializer : RestrictionXmlHelper, IXmlSerializable
{
    /// <summary>
    /// Typed copy of the owner, needed because the base field is private.
    /// </summary>
    private readonly UsageRestriction _owner;

    public UsageRestrictionXmlSerializer(UsageRestriction owner)
        : base(owner)
    {
        _owner = owner;
    }

    public XmlSchema GetSchema()
    {
        return (XmlSchema)Dispatcher2.Invoke("\uE1C6", new object[] { this });
    }

    public void ReadXml(XmlReader reader)
    {
        Dispatcher2.Invoke("\uE1C7", new object[] { this, reader });
    }

    public void WriteXml(XmlWriter writer)
    {
        Dispatcher2.Invoke("\uE1C8", new object[] { this, writer });
    }
}
