/*
 * Serializes a trial restriction to and from XML through IXmlSerializable. GetSchema, ReadXml and
 * WriteXml each pass this instance, plus any reader or writer, to CallDispatcher.Invoke.
 */
using Torsavex.Licensing;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

internal sealed class TrialRestrictionSerializer : RestrictionSerializerBase, IXmlSerializable {
    /// <summary>
    /// Typed reference to the restriction the base also holds.
    /// </summary>
    private readonly TrialRestriction trialRestriction;
    public TrialRestrictionSerializer(TrialRestriction restriction) : base(restriction) {
        trialRestriction = restriction;
    }
    public XmlSchema GetSchema() {
        return (XmlSchema)CallDispatcher.Invoke("\uE1B3", new object[1]{this});
    }
    public void ReadXml(XmlReader reader) {
        CallDispatcher.Invoke("\uE1B4", new object[2]{this, reader});
    }
    public void WriteXml(XmlWriter writer) {
        CallDispatcher.Invoke("\uE1B5", new object[2]{this, writer});
    }
}
