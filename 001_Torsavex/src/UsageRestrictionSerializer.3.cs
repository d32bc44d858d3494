/*
 * Serializes a usage restriction to and from XML through IXmlSerializable. GetSchema, ReadXml and
 * WriteXml each pass this instance, plus any reader or writer, to CallDispatcher.Invoke.
 */
using Torsavex.Licensing;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

internal sealed class UsageRestrictionSerializer : RestrictionSerializerBase, IXmlSerializable {
    /// <summary>
    /// Typed reference to the restriction the base also holds.
    /// </summary>
    private readonly UsageRestriction usageRestriction;
    public UsageRestrictionSerializer(UsageRestriction restriction) : base(restriction) {
        usageRestriction = restriction;
    }
    public XmlSchema GetSchema() {
        return (XmlSchema)CallDispatcher.Invoke("\uE1B6", new object[1]{this});
    }
    public void ReadXml(XmlReader reader) {
        CallDispatcher.Invoke("\uE1B7", new object[2]{this, reader});
    }
    public void WriteXml(XmlWriter writer) {
        CallDispatcher.Invoke("\uE1B8", new object[2]{this, writer});
    }
}
