/*
 * Reads and writes the usage count of a UsageRestriction as an XML element.
 */
using System.Xml;
using Torsavex.Licensing;

internal sealed class kqbemogz : kqbemogw, ILicenseSerializable
{
    private readonly UsageRestriction usageRestriction;

    public kqbemogz(UsageRestriction usageRestriction)
      : base(usageRestriction)
    {
        this.usageRestriction = usageRestriction;
    }

    public void Read(object reader)
    {
        if (usageRestriction == null || !base.poophyja(reader as XmlReader))
            return;
        // int.Parse uses the current culture and throws FormatException on non-numeric content;
        // the caller's reader is disposed afterwards.
        using (var xmlReader = reader as XmlReader)
            usageRestriction.Usage = int.Parse(xmlReader.ReadElementContentAsString());
    }

    public void Write(object writer)
    {
        if (usageRestriction == null || !base.poophyja(writer as XmlReader))
            return;
        using (var xmlWriter = writer as XmlWriter)
            xmlWriter?.WriteElementString(Literals.cedglgzr, usageRestriction.Usage.ToString());
    }
}
