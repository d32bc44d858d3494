/*
 * Base for the restriction serializers. It stores the Restriction it was built with, while
 * CreateSerializer, TryReadXml and ReadValue forward to Dispatcher2.Invoke.
 */
using System.Xml;
using System.Xml.Serialization;
using Torsavex.Licensing;

class RestrictionXmlHelper
{
    /// <summary>
    /// Private, so derived serializers cannot read it and keep their own reference.
    /// </summary>
    private readonly Restriction _owner;

    public static IXmlSerializable CreateSerializer(Restriction restriction)
    {
        return (IXmlSerializable)Dispatcher2.Invoke("\uE1BB", new object[] { restriction });
    }

    public RestrictionXmlHelper(Restriction owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// The result is unboxed to bool, so a null from Invoke would throw NullReferenceException.
    /// </summary>
    public bool TryReadXml(XmlReader reader)
    {
        return (bool)Dispatcher2.Invoke("\uE1BC", new object[] { this, reader });
    }

    public string ReadValue(XmlReader reader)
    {
        return (string)Dispatcher2.Invoke("\uE1BD", new object[] { this, reader });
    }
}
