/*
 * Helpers for picking a matching requirement and for running WMI queries as sequences of property
 * dictionaries, one dictionary per returned management object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;

namespace Torsavex.Licensing
{
    internal static class SystemQueries
    {
        /// <summary>
        /// Returns a one-element array holding the first entry equal to requirement, or an empty
        /// array otherwise; for example, Match("b", "a", "b") gives ["b"].
        /// </summary>
        public static string[] Match(string requirement, params string[] requirements)
        {
            var matchingRequirement = requirements.FirstOrDefault(r => r == requirement);
            return matchingRequirement != null ? new[] { matchingRequirement } : new string[0];
        }

        public static IEnumerable<Dictionary<string, object>> QueryWmi(string className)
        {
            // Only letters, digits and underscores are accepted as a class name, so nothing else
            // can be spliced into the query text; null or any other input yields an empty
            // sequence.
            if (className == null || !Regex.IsMatch(className, "^[A-Za-z0-9_]+$"))
                yield break;

            // The query is lazy: it runs only when enumeration starts. The searcher and its
            // results are disposed when enumeration ends or the enumerator is disposed.
            using (var searcher = new ManagementObjectSearcher($"select * from {className}"))
            using (var collection = searcher.Get())
                foreach (ManagementObject obj in collection)
                {
                    var wmiProperties = new Dictionary<string, object>();

                    foreach (var property in obj.Properties)
                        wmiProperties.Add(property.Name,
                            /* Normalize nulls into an empty string for consistency. */
                            property.Value ?? "");

                    yield return wmiProperties;
                }
        }
    }
}
