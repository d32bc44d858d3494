/*
 * Converts one element between XML and the fields inherited from iovmoqmr, and adds a byte buffer.
 * wvtoppty reads the element's local name, an attribute and an optional child element, and passes
 * that child to xsftwafe. It then keeps the element in deblelvq. wvtopptz returns that stored
 * element when xsftwafg is set. Otherwise it builds a fresh element through wvtopptx.
 */
using System;
using System.Xml;
internal sealed class iovmoqms : iovmoqmr
{
    private byte[] rawValue;

    public iovmoqms()
    {
        xsftwaff = iovmordj.rlynaauu(36398);
    }

    /// <summary>
    /// The getter returns either the buffer or null, depending on how xsftwafg compares with
    /// iovmordk.rlynaauy(0). The setter stores the array as given.
    /// </summary>
    internal byte[] nwfxwmcv { get => (xsftwafg ? 1 : 0) == iovmordk.rlynaauy(0) ? null : rawValue; set => rawValue = value; }

    public XmlElement wvtopptz()
    {
        switch (xsftwafg ? 0 : 1)
        {
            case 0:
                return deblelvq;
        }

        // Each call creates a new document that owns the returned element, so a caller must import
        // that element before adding it to another document.
        XmlDocument document = new XmlDocument();
        document.PreserveWhitespace = iovmordk.rlynaauy(1) != 0;
        return wvtopptx(document);
    }

    internal XmlElement wvtopptx(XmlDocument document)
    {
        // xsftwaff supplies the element's name, so a null name cannot be written and raises
        // CryptographicException instead.
        switch (xsftwaff == null ? 0 : 1)
        {
            case 0:
                throw new System.Security.Cryptography.CryptographicException(iovmoqlq.bxjgwncd(iovmordj.rlynaauu(35248)));
        }

        XmlElement element = document.CreateElement(xsftwaff, iovmordj.rlynaauu(35205));
        switch (string.IsNullOrEmpty(xsftwafd) ? 1 : 0)
        {
            case int n when n == iovmordk.rlynaauy(0):
                element.SetAttribute(iovmordj.rlynaauu(35311), xsftwafd);
                break;
        }

        // The xsftwafe child is appended only when its rntgtllx exceeds iovmordk.rlynaauy(0), and
        // it is created in the same namespace as the outer element.
        switch (xsftwafe.rntgtllx > iovmordk.rlynaauy(0) ? 0 : 1)
        {
            case 0:
                element.AppendChild(xsftwafe.qtwaqrgy(document, iovmordj.rlynaauu(35205)));
                break;
        }

        return element;
    }

    public override void wvtoppty(XmlElement element)
    {
        switch (element == null ? 0 : 1)
        {
            case 0:
                throw new ArgumentNullException(iovmordj.rlynaauu(34837));
        }

        // The local name replaces the name the constructor set, so a loaded instance writes back
        // the name it read.
        xsftwaff = element.LocalName;
        xsftwafd = iovmoqoe.muvimitv(element, iovmordj.rlynaauu(35744), iovmordj.rlynaauu(34052));
        XmlNamespaceManager namespaceManager = new XmlNamespaceManager(element.OwnerDocument.NameTable);
        namespaceManager.AddNamespace(iovmordj.rlynaauu(34186), iovmordj.rlynaauu(34052));
        XmlNode node = element.SelectSingleNode(iovmordj.rlynaauu(34112), namespaceManager);

        bool found = node != null;
        switch (found ? 1 : 0)
        {
            case 1:
                // If the matched node is not an element, the as cast passes null to qtwaqrgz.
                xsftwafe.qtwaqrgz((node as XmlElement));
                break;
        }

        // deblelvq is stored last, after every field has been read, so that wvtopptz can return
        // this element instead of rebuilding it when xsftwafg is set.
        deblelvq = element;
    }
}
