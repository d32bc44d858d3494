/*
 * Runs a WMI query and yields one name-to-value dictionary per result object. Because this is an
 * iterator, the query does not run until enumeration starts. The searcher and result collection
 * are disposed when enumeration ends or the enumerator is disposed.
 */
using System.Collections.Generic;
using System.Management;

namespace Torsavex.Licensing
{
    // Runs a WMI query and returns each result object as a property dictionary.
    internal static class WmiHelper
    {
        public static IEnumerable<Dictionary<string, object>> Query(string query)
        {
            using (var searcher = new ManagementObjectSearcher(query))
            using (var results = searcher.Get())
            {
                foreach (ManagementObject item in results)
                {
                    var properties = new Dictionary<string, object>();
                    foreach (PropertyData property in item.Properties)
                    {
                        var value = property.Value;
                        // Values come straight from WMI and can be null; each object gets its own
                        // fresh dictionary.
                        properties[property.Name] = value;
                    }

                    yield return properties;
                }
            }
        }
    }
}
