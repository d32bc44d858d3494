/*
 * Shared base for restriction XML serializers that holds the restriction given at construction.
 * CreateSerializer is a static entry point that returns an IXmlSerializable for a restriction.
 */
using Torsavex.Licensing;
using System.Xml;
using System.Xml.Serialization;

internal class RestrictionSerializerBase {
    /// <summary>
    /// Private, so each derived serializer keeps its own typed reference to the same object.
    /// </summary>
    private readonly Restriction restriction;
    public static IXmlSerializable CreateSerializer(Restriction restriction) {
        return (IXmlSerializable)CallDispatcher.Invoke("\uE1AB", new object[1]{restriction});
    }
    public RestrictionSerializerBase(Restriction restriction) {
        this.restriction = restriction;
    }
    /// <summary>
    /// Returns a bool rather than throwing.
    /// </summary>
    public bool TryReadRestriction(XmlReader reader) {
        return (bool)CallDispatcher.Invoke("\uE1AC", new object[2]{this, reader});
    }
    public string ReadRestrictionValue(XmlReader reader) {
        return (string)CallDispatcher.Invoke("\uE1AD", new object[2]{this, reader});
    }
}
