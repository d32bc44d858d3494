/*
 * Base for restriction serializers: the factory maps a TrialRestriction to kqbemogy and a
 * UsageRestriction to kqbemogz, and returns null for any other type. The base checks whether the
 * reader's current node name matches the restriction name.
 */
using System.Xml;
using Torsavex.Licensing;

internal class kqbemogw
{
    private readonly Restriction restriction;

    public static ILicenseSerializable poophyiz(Restriction restriction)
    {
        switch (restriction)
        {
            case TrialRestriction trialRestriction:
                return new kqbemogy(trialRestriction);
            case UsageRestriction usageRestriction:
                return new kqbemogz(usageRestriction);
            default:
                return null;
        }
    }

    public kqbemogw(Restriction restriction)
    {
        this.restriction = restriction;
    }

    public bool poophyja(XmlReader reader)
    {
        return pubzusht<Restriction>.vqecaquj(restriction?.Name, reader?.LocalName);
    }

    public string poophyjb(XmlReader reader)
    {
        return reader.GetAttribute(Literals.sapviaid);
    }
}
