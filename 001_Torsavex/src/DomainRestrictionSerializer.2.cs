/*
 * Serializes a domain restriction to and from XML through IXmlSerializable. GetSchema, ReadXml and
 * WriteXml each pass this instance, plus any reader or writer, to CallDispatcher.Invoke.
 */
using Torsavex.Licensing;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

internal sealed class DomainRestrictionSerializer : RestrictionSerializerBase, IXmlSerializable {
    /// <summary>
    /// Typed reference to the restriction that the base also stores.
    /// </summary>
    private readonly DomainRestriction domainRestriction;
    public DomainRestrictionSerializer(DomainRestriction restriction) : base(restriction) {
        domainRestriction = restriction;
    }
    public XmlSchema GetSchema() {
        return (XmlSchema)CallDispatcher.Invoke("\uE17B", new object[1]{this});
    }
    public void ReadXml(XmlReader reader) {
        CallDispatcher.Invoke("\uE17C", new object[2]{this, reader});
    }
    public void WriteXml(XmlWriter writer) {
        CallDispatcher.Invoke("\uE17D", new object[2]{this, writer});
    }
}
