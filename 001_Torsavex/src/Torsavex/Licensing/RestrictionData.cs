/*
 * Declares an empty static class in the licensing namespace.
 */
namespace Torsavex.Licensing
{
    internal static class RestrictionData
    {
    }
}
