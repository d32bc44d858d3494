/*
 * Holds an XmlElement and copies it into a caller's document on request.
 */
using System.Xml;
internal sealed class iovmoqmx
{
    private string firstValue;
    private string secondValue;
    private XmlElement content;
    private XmlElement cachedXml = null;

    public iovmoqmx()
    {
    }

    internal XmlElement sxwvufcd(XmlDocument document)
    {
        // ImportNode creates a copy owned by document, with the deep flag taken from
        // iovmordk.rlynaauy(1). content itself stays in its original document.
        return document.ImportNode(content, iovmordk.rlynaauy(1) != 0) as XmlElement;
    }
}
