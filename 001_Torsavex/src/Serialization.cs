using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Torsavex.Licensing;


/// <summary>
/// Class that contains serialization logic for a 'BetaRestriction'
/// </summary>
internal sealed class BetaRestrictionSerializer : RestrictionXmlHelper, IXmlSerializable
{
    #region Private Properties
    private readonly BetaRestriction _restriction;
    #endregion Private Properties

    /// <summary>
    /// Creates a new wrapper around BetaRestriction
    /// </summary>
    /// <param name="restriction">The beta restriction that needs to be serialized.</param>
    public BetaRestrictionSerializer(BetaRestriction restriction)
        : base(restriction)
    {
        this._restriction = restriction;
    }

    /// <summary>
    /// IXmlSerializable requires this member; the dispatched handler supplies the value.
    /// </summary>
    public XmlSchema GetSchema()
    {
        return (XmlSchema)Dispatcher2.Invoke("\uE155", new object[] { this });
    }

    /// <summary>
    /// ReadXml and WriteXml must use the same element and attribute names, or a written restriction
    /// cannot be read back.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        Dispatcher2.Invoke("\uE156", new object[] { this, reader });
    }

    public void WriteXml(XmlWriter writer)
    {
        Dispatcher2.Invoke("\uE157", new object[] { this, writer });
    }
}

/// <summary>
/// Class that contains serialization logic for a 'DomainRestriction'
/// </summary>
internal sealed class DomainRestrictionSerializer : RestrictionXmlHelper, IXmlSerializable
{
    #region Private Properties
    private readonly DomainRestriction _restriction;
    #endregion Private Properties

    /// <summary>
    /// Creates a new wrapper around DomainRestriction
    /// </summary>
    /// <param name="restriction">The domain restriction that needs to be serialized.</param>
    public DomainRestrictionSerializer(DomainRestriction restriction)
        : base(restriction)
    {
        this._restriction = restriction;
    }

    /// <summary>
    /// Same contract as the beta serializer; only the wrapped restriction type differs.
    /// </summary>
    public XmlSchema GetSchema()
    {
        return (XmlSchema)Dispatcher2.Invoke("\uE158", new object[] { this });
    }

    /// <summary>
    /// Reads into the wrapped domain restriction, so the instance given to the constructor is
    /// changed in place.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        Dispatcher2.Invoke("\uE159", new object[] { this, reader });
    }

    public void WriteXml(XmlWriter writer)
    {
        Dispatcher2.Invoke("\uE15A", new object[] { this, writer });
    }
}

/// <summary>
/// Class that contains serialization logic for a 'HardwareRestriction'
/// </summary>
internal sealed class HardwareRestrictionSerializer : RestrictionXmlHelper, IXmlSerializable
{
    #region Private Properties
    private readonly HardwareRestriction _restriction;
    #endregion Private Properties

    /// <summary>
    /// Creates a new wrapper around HardwareRestriction
    /// </summary>
    /// <param name="restriction">The Hardware restriction that needs to be serialized.</param>
    public HardwareRestrictionSerializer(HardwareRestriction restriction)
        : base(restriction)
    {
        this._restriction = restriction;
    }

    public XmlSchema GetSchema()
    {
        return (XmlSchema)Dispatcher2.Invoke("\uE15B", new object[] { this });
    }

    /// <summary>
    /// Reads into the wrapped hardware restriction in place; the reader must stand on that
    /// restriction's element.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        Dispatcher2.Invoke("\uE15C", new object[] { this, reader });
    }

    /// <summary>
    /// Writes the wrapped restriction's current values, so changes made after construction are
    /// included.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        Dispatcher2.Invoke("\uE15D", new object[] { this, writer });
    }
}
