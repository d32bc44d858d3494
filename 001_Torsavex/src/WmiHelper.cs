/*
 * Runs WMI queries through System.Management and turns the results into plain strings or
 * dictionaries. QueryWmiProperties reads the whole result at once and returns one joined string
 * per object. QueryWmiInformation is a lazy iterator that yields one dictionary of non-null
 * properties per object. In both methods, a ManagementException on one object affects only that
 * object.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;

internal static class WmiHelper
{
    public static string[] QueryWmiProperties(string query, params string[] propertyNames)
    {
        if (query == null)
        {
            // This null check runs as soon as the method is called, because this method is not an
            // iterator.
            throw new ArgumentNullException(StringTable.Get("", 58916));
        }
        if (propertyNames == null)
        {
            throw new ArgumentNullException(StringTable.Get("", 59241));
        }
        List<string> list = new List<string>();
        using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(query))
        {
            using (ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get())
            {
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = managementObjectCollection.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject managementObject = (ManagementObject)enumerator.Current;
                        try
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            // Values are joined in the order of propertyNames, and null values are
                            // skipped.
                            for (int i = 0; i < propertyNames.Length; i++)
                            {
                                object propertyValue = managementObject.GetPropertyValue(propertyNames[i]);
                                if (propertyValue != null)
                                {
                                    string text = propertyValue.ToString();
                                    // The separator depends only on the index, not on whether text
                                    // came before it. For example, with values null and "a" the
                                    // result is the separator followed by "a".
                                    if (i > 0 && text.Length > 0)
                                    {
                                        stringBuilder.Append(StringTable.Get("", 61510));
                                    }
                                    stringBuilder.Append(text);
                                }
                            }
                            string text2 = stringBuilder.ToString();
                            // An object with no usable text adds nothing, so the array can be
                            // shorter than the number of objects.
                            if (!string.IsNullOrEmpty(text2))
                            {
                                list.Add(text2);
                            }
                        }
                        catch (ManagementException)
                        {
                        }
                    }
                }
            }
        }
        // An exception thrown by the searcher itself is not caught here and propagates to the
        // caller.
        return list.ToArray();
    }

    public static IEnumerable<Dictionary<string, object>> QueryWmiInformation(string query)
    {
        if (query == null)
        {
            // Because this is an iterator, the null check and the query are deferred until the
            // first MoveNext.
            throw new ArgumentNullException(StringTable.Get("", 59462));
        }
        // The searcher, collection and enumerator stay open while the caller enumerates, and they
        // are disposed when enumeration ends or the caller disposes the enumerator.
        using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(query))
        {
            using (ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get())
            {
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = managementObjectCollection.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject managementObject = (ManagementObject)enumerator.Current;
                        Dictionary<string, object> dictionary = new Dictionary<string, object>();
                        try
                        {
                            PropertyDataCollection.PropertyDataEnumerator propertyDataEnumerator = managementObject.Properties.GetEnumerator();
                            {
                                while (propertyDataEnumerator.MoveNext())
                                {
                                    PropertyData current = propertyDataEnumerator.Current;
                                    object value = current.Value;
                                    if (value != null)
                                    {
                                        // The indexer assignment lets a repeated name overwrite
                                        // the earlier value instead of throwing.
                                        dictionary[current.Name] = value;
                                    }
                                }
                            }
                        }
                        catch (ManagementException)
                        {
                        }
                        // The dictionary is yielded even after an exception, so it may hold only
                        // the properties read before the failure, or none.
                        yield return dictionary;
                    }
                }
            }
        }
    }
}
