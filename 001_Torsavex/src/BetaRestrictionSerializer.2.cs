/*
 * Serializes a beta restriction to and from XML through IXmlSerializable. The restriction is kept
 * both in the base class and in a typed field. Each interface method passes this instance, plus
 * the reader or writer, to CallDispatcher.Invoke and casts the result. ResolveState is a pure
 * switch that maps seven integer states to other integers.
 */
using Torsavex.Licensing;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

internal sealed class BetaRestrictionSerializer : RestrictionSerializerBase, IXmlSerializable {
    /// <summary>
    /// Same object that the constructor hands to the base, kept here with its beta-specific type.
    /// </summary>
    private readonly BetaRestriction betaRestriction;
    public BetaRestrictionSerializer(BetaRestriction restriction) : base(restriction) {
        betaRestriction = restriction;
    }
    public XmlSchema GetSchema() {
        return (XmlSchema)CallDispatcher.Invoke("\uE178", new object[1]{this});
    }
    public void ReadXml(XmlReader reader) {
        CallDispatcher.Invoke("\uE179", new object[2]{this, reader});
    }
    public void WriteXml(XmlWriter writer) {
        CallDispatcher.Invoke("\uE17A", new object[2]{this, writer});
    }
    /// <summary>
    /// Only the seven listed inputs give a mapped value, for example 165 gives 21 and 175 gives
    /// -10.
    /// </summary>
    internal static int ResolveState(int state) {
        switch (state) {
        case 165:
            return 21;
        case 169:
            return 24;
        case 173:
            return 22;
        case 174:
            return 26;
        case 175:
            return -10;
        case 178:
            return 20;
        case 181:
            return 23;
        // Any other input gives -1, including values between listed cases such as 170.
        default:
            return -1;
        }
    }
}
