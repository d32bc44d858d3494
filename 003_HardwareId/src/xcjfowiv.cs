/*
 * Runs WMI queries and turns each returned management object into either one joined string or a
 * dictionary of its property values. Both methods create a searcher for the query text and dispose
 * it and its result collection when done. A ManagementException raised while reading a single
 * object only drops or truncates that object's data, so one failing device does not end the query.
 * Exceptions from running the query itself still reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Management;

// ReSharper disable once CheckNamespace
internal static class xcjfowiv
{
    /// <exception cref="PlatformNotSupportedException"><see cref="ManagementException" /></exception> <exception cref="ArgumentNullException">value is null</exception>
    /// <exception cref="ManagementException">An error occurred while querying for WMI data.</exception>
    public static string[] gxyaaaiz(string query, params string[] propertyNames)
    {
        if (query is null) throw new ArgumentNullException(nameof(query));
        if (propertyNames is null) throw new ArgumentNullException(nameof(propertyNames));
        var results = new List<string>();

#pragma warning disable CA1416

        using (var searcher = new ManagementObjectSearcher(query))
        using (var collection = searcher.Get())
        foreach (ManagementObject obj in collection)
        {
            try
            {
                var val = new System.Text.StringBuilder();
            
                for (int i = 0; i < propertyNames.Length; i++)
                {
                    // A property that comes back null adds nothing and leaves no separator, so the
                    // other values of that object are still joined.
                    var item = obj.GetPropertyValue(propertyNames[i]);
                    if (item is null)
                        continue;
                    var text = item.ToString();
                    // Values are joined with nothing between them, so properties "A" and "B"
                    // holding "X" and "Y" give "XY", and a null "A" gives just "Y".
                    if (i > 0 && text.Length > 0)
                        val.Append("");
                    val.Append(text);
                }
            
                var value = val.ToString();
                // An object whose properties were all null or empty adds no entry, so the array
                // can be shorter than the number of objects.
                if (!string.IsNullOrEmpty(value))
                    results.Add(value);
            }
            catch (ManagementException)
            {
                // prevents WMI management exception on broken hardware
            }
        }

        // The array keeps the WMI enumeration order and is empty when nothing matched.
        return results.ToArray();

#pragma warning restore CA1416
    }

    /// <exception cref="PlatformNotSupportedException"><see cref="ManagementException" /></exception>
    /// <exception cref="ArgumentNullException">value is null</exception>
    /// <exception cref="ManagementException">An error occurred while querying for WMI data.</exception>
    public static IEnumerable<Dictionary<string, object>> gxyaaaja(string query)
    {
        // Because this is an iterator method, the null check and the query only run on the first
        // MoveNext, not when the method is called.
        if (query is null) throw new ArgumentNullException(nameof(query));

#pragma warning disable CA1416

        using (var searcher = new ManagementObjectSearcher(query))
        using (var collection = searcher.Get())
        using (var enumerator = collection.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var managementObject = (ManagementObject) enumerator.Current;
                var values = new Dictionary<string, object>();

                try
                {
                    // collection of Key and Value pairs
                    foreach (PropertyData property in managementObject.Properties)
                    {
                        var item = property.Value;
                        if (item is not null)
                            values[property.Name] = item;
                    }
                }
                catch (ManagementException)
                {
                    // prevents WMI management exception on broken hardware
                }

                // After a ManagementException the dictionary still goes out, holding only the
                // properties read before the failure, or none.
                yield return values;
            }
        }

#pragma warning restore CA1416
    }
}
