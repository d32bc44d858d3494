/*
 * Runs WMI queries through System.Management and flattens each returned object into plain .NET
 * values. QueryProperties reads only the named properties and joins the non-empty ones into one
 * colon-separated string per object. QueryAllProperties returns a dictionary of every non-null
 * property per object. Both pass the given text to ManagementObjectSearcher, build the whole
 * result list eagerly, and dispose the searcher and result collection before returning. If reading
 * a property throws ManagementException, the first method skips that object, while the second
 * still includes it with whatever was read before the failure.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;

internal static class WmiQuery
{
    public static string[] QueryProperties(string recordType, params string[] names)
    {
        if (recordType == null)
            throw new ArgumentNullException("recordType");

        if (names == null)
            throw new ArgumentNullException("names");

        List<String> fieldSets = new List<String>();

        // The try wraps only each object's property reads, so a ManagementException there drops
        // just that object's entry. Errors raised by running the query or enumerating results
        // still propagate.
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(recordType))
            using (ManagementObjectCollection objectCollection = searcher.Get())
                foreach (ManagementObject managementObject in objectCollection)
                    try
                    {
                        StringBuilder fieldSet = new StringBuilder();

                        for (int index = 0; index < names.Length; ++index)
                        {
                            object value = managementObject[names[index]];
                            if (value != null)
                            {
                                String fieldValue = value.ToString();
                                // Null or empty values are left out with no placeholder, but the
                                // separator depends on the index rather than on what was already
                                // written. With names A, B, C where A is empty, B is "x" and C is
                                // "y", the result is ":x:y".
                                if (fieldValue.Length > 0)
                                {
                                    if (index > 0)
                                        fieldSet.Append(":");
                                    fieldSet.Append(fieldValue);
                                }
                            }
                        }

                        // An object whose requested values are all null or empty still adds an
                        // empty string, keeping one entry per successfully read object.
                        fieldSets.Add(fieldSet.ToString());
                    }
                    catch(ManagementException)
                    {
                        // Ignore.
                    }

        return fieldSets.ToArray();
    }

    public static IEnumerable<Dictionary<string, object>> QueryAllProperties(string recordType)
    {
        if (recordType == null)
            throw new ArgumentNullException("recordType");

        List<Dictionary<string, object>> fieldValues = new List<Dictionary<string, object>>();

        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(recordType))
            using (ManagementObjectCollection objectCollection = searcher.Get())
                foreach (ManagementObject managementObject in objectCollection)
                {
                    Dictionary<string, object> recordValues = new Dictionary<string, object>();
                   
                    try
                    {
                        foreach (PropertyData propertyData in managementObject.Properties)
                        {
                             object value = propertyData.Value;

                            // Null-valued properties are omitted, so a missing key means the value
                            // was null or was never read.
                            if (value != null)
                                recordValues.Add(propertyData.Name, value);
                        }
                    }
                    catch (ManagementException)
                    {
                        // Ignore.
                    }

                    // The dictionary is added even after a ManagementException, so it may hold
                    // only the properties read before the failure.
                    fieldValues.Add(recordValues);
                }

        return fieldValues;
    }
}
