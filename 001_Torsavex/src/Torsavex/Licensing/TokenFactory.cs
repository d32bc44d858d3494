/*
 * Creates a kqbemoed from a string and an optional flag that defaults to false, forwarding both to
 * kqbemosj.uivysoxr.
 */
namespace Torsavex.Licensing
{
    internal static class TokenFactory
    {
        internal static kqbemoed Create(string value, bool defaultValue = false)
        {
            var args = new object[] { value, defaultValue };
            return (kqbemoed)kqbemosj.uivysoxr(4095579, null, null, args);
        }
    }
}
