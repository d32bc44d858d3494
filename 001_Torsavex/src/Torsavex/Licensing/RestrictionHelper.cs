/*
 * Asks a restriction, seen as an IObservableObject, for its unique identifier in the given
 * environment; a null restriction yields null.
 */
using System.Diagnostics.CodeAnalysis;

namespace Torsavex.Licensing
{
    internal static class RestrictionHelper
    {
        public static string GetUniqueIdentifier(Restriction restriction, IEnvironmentInformation environment)
        {
            return ((IObservableObject)restriction)?.GetUniqueIdentifier(environment);
        }
    }
}
