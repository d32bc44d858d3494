/*
 * Adds an array extension that treats null and zero-length arrays alike.
 */
namespace Torsavex.Licensing
{
    internal static class Odds
    {
        public static bool IsNullOrEmpty<T>(this T[] _Array)
        {
            return (_Array == null || _Array.Length == 0);
        }
    }
}
