/*
 * Holds five strings and two flags, and can be created empty, from one required string, from a
 * required and an optional string, or from text through the static opdijbgm. Every property getter
 * and setter, and ToString, forwards to kqbemosj.uivysoxr with this instance instead of touching
 * the fields. In the members shown, only the constructors write the fields directly.
 */
using System;
namespace Torsavex.Licensing.Signer {
internal sealed class kqbemofu {
    private string firstValue;
    private string secondValue;
    private string thirdValue;
    private string fourthValue;
    private string fifthValue;
    private bool firstFlag;
    private bool secondFlag;
    public string ugxpfaem { get { return (string)kqbemosj.uivysoxr(3619412, null, this, null); } set { object[] args = new object[] { value }; kqbemosj.uivysoxr(3620147, null, this, args); } }
    public string ugxpfaen { get { return (string)kqbemosj.uivysoxr(3619849, null, this, null); } set { object[] args = new object[] { value }; kqbemosj.uivysoxr(3620846, null, this, args); } }
    public string ugxpfaeo { get { return (string)kqbemosj.uivysoxr(3669013, null, this, null); } set { object[] args = new object[] { value }; kqbemosj.uivysoxr(3587284, null, this, args); } }
    public string ugxpfaep { get { return (string)kqbemosj.uivysoxr(3588122, null, this, null); } set { object[] args = new object[] { value }; kqbemosj.uivysoxr(3584498, null, this, args); } }
    /// <summary>
    /// Write-only, like ugxpfaer: neither flag has a getter, so callers cannot read these values
    /// back through the class.
    /// </summary>
    public bool ugxpfaeq { set { object[] args = new object[] { value }; kqbemosj.uivysoxr(3584214, null, this, args); } }
    public bool ugxpfaer { set { object[] args = new object[] { value }; kqbemosj.uivysoxr(3584953, null, this, args); } }
    /// <summary>
    /// Read-only with no backing setter, so its value is whatever kqbemosj.uivysoxr produces for
    /// this instance.
    /// </summary>
    public string ugxpfaes { get { return (string)kqbemosj.uivysoxr(3585251, null, this, null); } }
    public static kqbemofu opdijbgm(string text) { object[] args = new object[] { text }; return (kqbemofu)kqbemosj.uivysoxr(3574669, null, null, args); }
    internal kqbemofu() { }
    /// <summary>
    /// Only null is refused; an empty string passes the check and is stored as it is.
    /// </summary>
    public kqbemofu(string first) {
        if ((object)first == null) throw new ArgumentNullException(kqbemory.uivysowt(1628));
        firstValue = first;
    }
    /// <summary>
    /// Only the first argument is checked; third may be null and is stored without a check.
    /// </summary>
    public kqbemofu(string first, string third) {
        if ((object)first == null) throw new ArgumentNullException(kqbemory.uivysowt(1554));
        firstValue = first;
        thirdValue = third;
    }

    public override string ToString() { return (string)kqbemosj.uivysoxr(3574635, null, this, null); }
}
}
