/*
 * Offers string and byte-array operations that each take a key, two of which also take an
 * IEncoding, and forwards every call with this instance to kqbemosj.uivysoxr. The constructor
 * creates a kqbemomj as the kqbemokx field and a kqbemomh as the kqbemomf field, and sets UTF-8 as
 * the encoding. The kqbemomg field is not assigned by the constructor.
 */
namespace Torsavex.Licensing.Signer {
internal sealed class kqbemofw {
    /// <summary>
    /// Readonly and set to UTF-8 by the constructor, so it cannot be reassigned after construction.
    /// </summary>
    private readonly System.Text.Encoding encoding;
    private readonly kqbemokx hasher;
    /// <summary>
    /// Left null by the constructor, so it stays null until something assigns it.
    /// </summary>
    private kqbemomg signer;
    private kqbemomf verifier;
    public kqbemofw() {
        hasher = new kqbemomj();
        verifier = new kqbemomh();
        encoding = System.Text.Encoding.UTF8;
    }
    public string yqlbodxm(string input, byte[] key) { object[] args = new object[] { input, key }; return (string)kqbemosj.uivysoxr(3575610, null, this, args); }
    public byte[] yqlbodxn(string input, byte[] key) { object[] args = new object[] { input, key }; return (byte[])kqbemosj.uivysoxr(3573587, null, this, args); }
    public string yqlbodxo(string input, byte[] key, IEncoding textEncoding) { object[] args = new object[] { input, key, textEncoding }; return (string)kqbemosj.uivysoxr(3578279, null, this, args); }
    public byte[] yqlbodxp(byte[] data, byte[] key) { object[] args = new object[] { data, key }; return (byte[])kqbemosj.uivysoxr(3578009, null, this, args); }
    public string yqlbodxq(string input, byte[] key) { object[] args = new object[] { input, key }; return (string)kqbemosj.uivysoxr(3578840, null, this, args); }
    public string yqlbodxr(string input, byte[] key, IEncoding textEncoding) { object[] args = new object[] { input, key, textEncoding }; return (string)kqbemosj.uivysoxr(3578431, null, this, args); }
    public string yqlbodxs(byte[] data, byte[] key) { object[] args = new object[] { data, key }; return (string)kqbemosj.uivysoxr(3579263, null, this, args); }
    public byte[] yqlbodxt(byte[] data, byte[] key) { object[] args = new object[] { data, key }; return (byte[])kqbemosj.uivysoxr(3579006, null, this, args); }
    private byte[] yqlbodxu(bool flag, byte[] data, byte[] key) { object[] args = new object[] { flag, data, key }; return (byte[])kqbemosj.uivysoxr(3579418, null, this, args); }
}
}
