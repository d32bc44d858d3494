/*
 * Pairs a kqbemofu with two strings. Instances come from the static jskxdign, which is given a
 * string, or from the internal constructor. Property reads and writes both pass through
 * kqbemosj.uivysoxr with this instance.
 */
namespace Torsavex.Licensing.Signer {
internal sealed class kqbemofv {
    private string firstValue;
    private kqbemofu settings;
    private string secondValue;
    /// <summary>
    /// Write-only: no getter exists, so the value cannot be read back through this class.
    /// </summary>
    public string mpxtjcdd { set { object[] args = new object[] { value }; kqbemosj.uivysoxr(3574343, null, this, args); } }
    public kqbemofu mpxtjcde { get { return (kqbemofu)kqbemosj.uivysoxr(3575075, null, this, null); } set { object[] args = new object[] { value }; kqbemosj.uivysoxr(3574791, null, this, args); } }
    public static kqbemofv jskxdign(string text) { object[] args = new object[] { text }; return (kqbemofv)kqbemosj.uivysoxr(3587598, null, null, args); }
    internal kqbemofv() { }
}
}
