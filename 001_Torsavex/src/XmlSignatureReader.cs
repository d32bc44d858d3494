/*
 * Three public entry points take an XmlNode, an XContainer or a string. Two private helpers take
 * an XmlReader, or an XmlReader with an XmlWriter. Each forwards this and its arguments to
 * Dispatcher2.Invoke, and the byte-returning ones cast the result to byte[].
 */
using System.Xml;
using System.Xml.Linq;

sealed class XmlSignatureReader
{
    private bool _state;

    public XmlSignatureReader()
    {
    }

    public byte[] ReadBytesFromNode(XmlNode node)
    {
        return (byte[])Dispatcher2.Invoke("\uE1BE", new object[] { this, node });
    }

    public byte[] ReadBytesFromContainer(XContainer container)
    {
        return (byte[])Dispatcher2.Invoke("\uE1BF", new object[] { this, container });
    }

    public byte[] ReadBytesFromString(string xml)
    {
        return (byte[])Dispatcher2.Invoke("\uE1C0", new object[] { this, xml });
    }

    /// <summary>
    /// Private, so only this class's own members can hand an XmlReader to it.
    /// </summary>
    private byte[] ReadBytes(XmlReader reader)
    {
        return (byte[])Dispatcher2.Invoke("\uE1C1", new object[] { this, reader });
    }

    /// <summary>
    /// Returns nothing, so any result from Invoke is discarded.
    /// </summary>
    private void CopyNodes(XmlReader reader, XmlWriter writer)
    {
        Dispatcher2.Invoke("\uE1C2", new object[] { this, reader, writer });
    }
}
