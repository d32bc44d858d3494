/*
 * Returns an empty string for every resource name requested.
 */
namespace Torsavex.Licensing
{
    internal static class ResourceStrings
    {
        internal static string GetString(string name)
        {
            return string.Empty;
        }
    }
}
