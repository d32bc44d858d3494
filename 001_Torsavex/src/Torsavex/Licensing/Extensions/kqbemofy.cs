/*
 * Static helpers over strings, byte arrays and keys, plus one that takes system information and
 * hardware components with a key. Every method packs its arguments into an object array, forwards
 * them to kqbemosj.uivysoxr under its own integer id with no instance, and casts the returned
 * object to its declared return type. The static constructor makes the same kind of call with no
 * arguments, so that call has run before any method here is first used.
 */
using System.Xml.Linq;
namespace Torsavex.Licensing.Extensions {
internal static class kqbemofy {
    private static readonly string staticText;
    private static readonly int[] staticNumbers;
    public static string vrnkavbz(int number, byte[] data, byte[] key) { object[] args = new object[] { number, data, key }; return (string)kqbemosj.uivysoxr(3572769, null, null, args); }
    public static int vrnkavca(string text) { object[] args = new object[] { text }; return (int)kqbemosj.uivysoxr(3577769, null, null, args); }
    public static byte[] vrnkavcb(string text) { object[] args = new object[] { text }; return (byte[])kqbemosj.uivysoxr(3587575, null, null, args); }
    public static bool vrnkavcc(string text, byte[] data, byte[] key) { object[] args = new object[] { text, data, key }; return (bool)kqbemosj.uivysoxr(3558943, null, null, args); }
    public static string vrnkavcd(string text, int length) { object[] args = new object[] { text, length }; return (string)kqbemosj.uivysoxr(3556205, null, null, args); }
    /// <summary>
    /// Unlike every other method in this class, it passes its own MethodInfo as the second argument
    /// to kqbemosj.uivysoxr; the others pass null there.
    /// </summary>
    public static byte[] vrnkavce(ISystemInformation systemInformation, HardwareComponents components, byte[] key) { object[] args = new object[] { systemInformation, components, key }; return (byte[])kqbemosj.uivysoxr(3556898, System.Reflection.MethodInfo.GetCurrentMethod(), null, args); }
    private static byte[] vrnkavcf(string[] values, byte[] key) { object[] args = new object[] { values, key }; return (byte[])kqbemosj.uivysoxr(3561594, null, null, args); }
    private static byte[] vrnkavcg(byte[] data, byte[] key) { object[] args = new object[] { data, key }; return (byte[])kqbemosj.uivysoxr(3562186, null, null, args); }
    private static byte[] vrnkavch(byte[] data, byte[] key) { object[] args = new object[] { data, key }; return (byte[])kqbemosj.uivysoxr(3562816, null, null, args); }
    /// <summary>
    /// Runs once, before the first use of any static member, as C# guarantees for static
    /// constructors; if it throws, that use and every later use of the class fail with
    /// TypeInitializationException.
    /// </summary>
    static kqbemofy() { kqbemosj.uivysoxr(3562597, null, null, null); }
}
}
