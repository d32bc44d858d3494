/*
 * A base for restriction serializers that holds the Restriction it was built with. hnecnerv is a
 * static entry that returns an ILicenseSerializable for a given Restriction. hnecnerw and hnecnerx
 * take an XmlReader and forward it with this instance to qxuvogwr, returning a bool and a string.
 */
using System.Xml;
using Torsavex.Licensing;

internal class xigutlxu
{
    /// <summary>
    /// Set once by the constructor and private, so derived classes cannot read it. Each derived
    /// serializer therefore keeps its own typed copy.
    /// </summary>
    private readonly Restriction restriction;

    public static ILicenseSerializable hnecnerv(Restriction restriction)
    {
        object[] args = new object[] { restriction };
        return (ILicenseSerializable)xigutmjg.qxuvogwr(5411345, null, null, args);
    }

    /// <summary>
    /// No null check is made, so a null restriction is stored as given.
    /// </summary>
    public xigutlxu(Restriction restriction)
    {
        this.restriction = restriction;
    }

    public bool hnecnerw(XmlReader reader)
    {
        object[] args = new object[] { reader };
        return (bool)xigutmjg.qxuvogwr(5411013, null, this, args);
    }

    public string hnecnerx(XmlReader reader)
    {
        object[] args = new object[] { reader };
        return (string)xigutmjg.qxuvogwr(5412338, null, this, args);
    }
}
