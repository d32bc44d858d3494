/*
 * Two small helpers: one appends a value to the end of a string array, and the other runs a WMI
 * query and yields each result as a property dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;

internal static class kqbemohf
{
    public static string[] aytpnmmj(string value, params string[] values)
    {
        // The result is always a new array with the value last; for example, ("c", "a", "b") gives
        // ["a", "b", "c"], and a null or empty list gives ["c"].
        return values == null || values.Length == 0 ? new [] { value } : Enumerable.Concat(values, new [] { value }).ToArray();
    }

    /// <summary>
    /// As an iterator, this runs the query only when enumeration starts, in the scope given by
    /// isheDtbp.odymuoum(49603); each dictionary maps property names to values, null values
    /// included.
    /// </summary>
    public static IEnumerable<Dictionary<string, object>> aytpnmmk(string query)
    {
        var searcher = new ManagementObjectSearcher(isheDtbp.odymuoum(49603), query);
        var results = searcher.Get();
        using (var objectEnumerator = results.GetEnumerator())
        {
            while (objectEnumerator.MoveNext())
            {
                var managementObject = (ManagementObject) objectEnumerator.Current;
                var values = new Dictionary<string, object>();
                var propertyEnumerator = managementObject.Properties.GetEnumerator();
                if (propertyEnumerator != null)
                {
                    while (propertyEnumerator.MoveNext())
                    {
                        var property = (PropertyData) propertyEnumerator.Current;
                        var propertyValue = property.Value;
                        var propertyName = property.Name;
                        values.Add(propertyName, propertyValue);
                    }
                }

                yield return values;
            }
        }
    }
}
