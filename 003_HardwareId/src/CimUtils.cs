using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.CompilerServices;
using System.Text;

#nullable enable

internal static class CimUtils
{
    /// <summary>
    /// Retrieves WMI Objects from the root\cimv2 namespace using the Windows Management Instrumentation (WMI) query language (WQL)
    /// </summary>
    /// <param name="query">WQL Statement</param>
    /// <param name="properties">Properties to fetch from the WMI object. If multiple provided, they will be joined togared</param>
    /// <returns>Property contents as array of strings</returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static string[] QueryWmiData(string query, params string[] properties)
    {
        if (query == null)
        {
            throw new ArgumentNullException(nameof(query));
        }

        if (properties == null)
        {
            throw new ArgumentNullException(nameof(properties));
        }
        List<string> values = new List<string>();

        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
        using (ManagementObjectCollection objectCollection = searcher.Get())
        {
            foreach (ManagementObject managementObject in objectCollection)
            {
                try
                {
                    StringBuilder stringBuilder = new StringBuilder();

                    for (int i = 0; i < properties.Length; i++)
                    {
                        object? wmiProperty = managementObject.GetPropertyValue(properties[i]);

                        if (wmiProperty != null)
                        {
                            var tmp = wmiProperty.ToString();

                            if (!string.IsNullOrEmpty(tmp))
                            {
                                // Append separator if multple properties
                                if (i > 0)
                                {
                                    stringBuilder.Append(" - ");
                                }
                                stringBuilder.Append(tmp);
                            }
                        }
                    }
                    var result = stringBuilder.ToString();
                    if (!string.IsNullOrEmpty(result))
                    {
                        values.Add(result);
                    }
                }
                catch (ManagementException)
                {
                }

            }
        }
        return values.ToArray();
    }

    /// <summary>
    /// Queries WMI for the specified WQL query, and returns the objects as Dictionary(string, object)
    /// </summary>
    /// <param name="query">WQL Statement</param>
    /// <returns>Dictionary(string, object) objects containing the WMI Object Property values as entries</returns>
    public static IEnumerable<Dictionary<string, object>> QueryWmi(string query)
    {
        using var searcher = new ManagementObjectSearcher(query ?? throw new ArgumentNullException(nameof(query)));
        using var objects = searcher.Get();

        using var enumerator = objects.GetEnumerator();

        while (enumerator.MoveNext())
        {
            Dictionary<string, object> dictionary;

            ManagementObject managementObject = (ManagementObject)enumerator.Current;
            dictionary = new Dictionary<string, object>();

            try
            {
                var objectProperties = managementObject.Properties.GetEnumerator();
                while (objectProperties.MoveNext())
                {
                    var objectProperty = objectProperties.Current;
                    var value = objectProperty.Value;
                    if (value != null)
                    {
                        dictionary[objectProperty.Name] = value;
                    }
                }
            }
            catch (ManagementException)
            {
            }
            yield return dictionary;
        }
    }
}
