/*
 * Serializes a BetaRestriction as an ILicenseSerializable. The constructor gives the restriction
 * to the xigutlxu base and also keeps it in a field. Read and Write pass their argument, with this
 * instance, to qxuvogwr under separate ids.
 */
using Torsavex.Licensing;

internal sealed class xigutlxm :
    xigutlxu,
    ILicenseSerializable
{
    /// <summary>
    /// The base class's restriction field is private, so this class keeps its own reference to the
    /// same object to reach it.
    /// </summary>
    private readonly BetaRestriction restriction;

    public xigutlxm(BetaRestriction restriction) :
        base(restriction)
    {
        this.restriction = restriction;
    }

    public void Read(object source)
    {
        object[] args = new object[] { source };
        xigutmjg.qxuvogwr(5325421, null, this, args);
    }

    public void Write(object target)
    {
        object[] args = new object[] { target };
        xigutmjg.qxuvogwr(5333311, null, this, args);
    }
}
