/*
 * Reads and writes the expiration of a TrialRestriction as an XML element.
 */
using System;
using System.Globalization;
using System.Xml;
using Torsavex.Licensing;

internal sealed class kqbemogy : kqbemogw, ILicenseSerializable
{
    private readonly TrialRestriction trialRestriction;

    public kqbemogy(TrialRestriction trialRestriction)
      : base(trialRestriction)
    {
        this.trialRestriction = trialRestriction;
    }

    public void Read(object reader)
    {
        // Reading happens only when the reader is on an element whose local name matches the
        // restriction's name. An empty element sets Expiration to null; other content is parsed
        // with an exact format under the invariant culture. The using block disposes the reader
        // the caller passed in.
        if (trialRestriction == null || !base.poophyja(reader as XmlReader))
            return;
        using (var xmlReader = reader as XmlReader)
            trialRestriction.Expiration = xmlReader.IsEmptyElement ? null : new DateTime?(DateTime.ParseExact(xmlReader.ReadElementContentAsString(), kqbemory.uivysowt(45448), CultureInfo.InvariantCulture));
    }

    public void Write(object writer)
    {
        // Nothing is written when there is no expiration.
        if (trialRestriction == null || !base.poophyja(writer as XmlReader) || trialRestriction.Expiration == null)
            return;
        using (var xmlWriter = writer as XmlWriter)
            xmlWriter?.WriteElementString(Literals.dvltclua, trialRestriction.Expiration.Value.ToString(Literals.sapvizqy, CultureInfo.InvariantCulture));
    }
}
