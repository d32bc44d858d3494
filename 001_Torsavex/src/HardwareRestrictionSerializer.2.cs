/*
 * Serializes a hardware restriction to and from XML through IXmlSerializable. GetSchema, ReadXml
 * and WriteXml each pass this instance, plus any reader or writer, to CallDispatcher.Invoke.
 */
using Torsavex.Licensing;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

internal sealed class HardwareRestrictionSerializer : RestrictionSerializerBase, IXmlSerializable {
    /// <summary>
    /// Typed reference to the same restriction object given to the base constructor.
    /// </summary>
    private readonly HardwareRestriction hardwareRestriction;
    public HardwareRestrictionSerializer(HardwareRestriction restriction) : base(restriction) {
        hardwareRestriction = restriction;
    }
    public XmlSchema GetSchema() {
        return (XmlSchema)CallDispatcher.Invoke("\uE17E", new object[1]{this});
    }
    public void ReadXml(XmlReader reader) {
        CallDispatcher.Invoke("\uE17F", new object[2]{this, reader});
    }
    public void WriteXml(XmlWriter writer) {
        CallDispatcher.Invoke("\uE180", new object[2]{this, writer});
    }
}
