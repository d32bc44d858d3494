/*
 * Maps one XML element that carries an algorithm attribute and an optional integer child. ujmyayff
 * reads the attribute and the child, and sends the number through the rtqdyghi setter so its range
 * check applies. It then keeps the element in cachedXml. ujmyayfe builds a new element inside the
 * caller's document from algorithm and outputLength, without using cachedXml.
 */
using System;
using System.Xml;
internal sealed class iovmoqmw
{
    private string algorithm;
    private XmlElement cachedXml = null;
    private int outputLength = iovmordk.rlynaauy(0);

    public iovmoqmw()
    {
        cachedXml = null;
    }

    public int rtqdyghi
    {
        set
        {
            // Throws ArgumentOutOfRangeException unless value passes the comparison with
            // iovmordk.rlynaauy(0). An accepted value also drops cachedXml, because the stored
            // element no longer matches.
            switch ((value > iovmordk.rlynaauy(0) ? 1 : 0) == iovmordk.rlynaauy(0) ? 0 : 1)
            {
                case 0:
                    throw new ArgumentOutOfRangeException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(35010)));
            }

            outputLength = value;
            cachedXml = null;
        }
    }

    public string rtqdyghj
    {
        get
        {
            return algorithm;
        }
    }

    internal XmlElement ujmyayfe(XmlDocument document)
    {
        XmlElement element = document.CreateElement(iovmordj.rlynaauu(35627), iovmordj.rlynaauu(35540));
        // The attribute is written or left out depending on whether algorithm is empty.
        bool hasAlgorithm = (string.IsNullOrEmpty(algorithm) ? 1 : 0) == iovmordk.rlynaauy(0);
        switch (hasAlgorithm ? 1 : 0)
        {
            case 1:
                element.SetAttribute(iovmordj.rlynaauu(34107), algorithm);
                break;
        }

        switch (outputLength > iovmordk.rlynaauy(0) ? 0 : 1)
        {
            case 0:
                XmlElement lengthElement = document.CreateElement(iovmordj.rlynaauu(34081), iovmordj.rlynaauu(35540));
                // ToString with a null format and a null provider uses the general format of the
                // current culture, which matches Convert.ToInt32 with a null provider on read.
                lengthElement.AppendChild(document.CreateTextNode(outputLength.ToString(null, null)));
                element.AppendChild(lengthElement);
                break;
        }

        return element;
    }

    public void ujmyayff(XmlElement element)
    {
        switch (element == null ? 0 : 1)
        {
            case 0:
                throw new ArgumentNullException(iovmordj.rlynaauu(34068));
        }

        XmlNamespaceManager namespaceManager = new XmlNamespaceManager(element.OwnerDocument.NameTable);
        namespaceManager.AddNamespace(iovmordj.rlynaauu(34072), iovmordj.rlynaauu(34620));
        algorithm = iovmoqoe.muvimitv(element, iovmordj.rlynaauu(34546), iovmordj.rlynaauu(34620));
        XmlNode lengthNode = element.SelectSingleNode(iovmordj.rlynaauu(34586), namespaceManager);
        bool found = lengthNode != null;
        switch (found ? 1 : 0)
        {
            case 1:
                // Convert.ToInt32 throws FormatException or OverflowException for text that is not
                // an Int32. For example, "128" becomes 128 and then goes through the setter's
                // check.
                rtqdyghi = Convert.ToInt32(iovmoqoe.muvimiuf(lengthNode.InnerText), null);
                break;
        }

        // This assignment comes after the setter call because that setter clears cachedXml. In the
        // reverse order, the loaded element would be lost.
        cachedXml = element;
    }
}
