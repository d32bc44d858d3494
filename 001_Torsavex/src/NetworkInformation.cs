/*
 * Lists network domains and IP addresses of the host by running WMI queries through WmiHelper.
 */
using System;
using System.Collections.Generic;
using Torsavex.Licensing;

internal sealed class NetworkInformation : INetworkInformation
{
    public IEnumerable<string> NetworkDomains
    {
        get
        {
            // Each result is one object's requested property values joined into a single string,
            // and objects whose joined text is empty are left out.
            return WmiHelper.QueryWmiProperties(StringTable.Get("", 62990), StringTable.Get("", 60924));
        }
    }

    public IEnumerable<string> NetworkIPs
    {
        get
        {
            List<string> list = new List<string>();
            // Every non-null property value of every returned object is collected, whatever its
            // property name.
            using (IEnumerator<Dictionary<string, object>> enumerator = WmiHelper.QueryWmiInformation(StringTable.Get("", 57606)).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    using (Dictionary<string, object>.ValueCollection.Enumerator enumerator2 = enumerator.Current.Values.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            object current = enumerator2.Current;
                            // Array values are added element by element, while a value that is
                            // neither a string nor a string array throws InvalidCastException.
                            if (current is Array)
                            {
                                list.AddRange((string[])current);
                            }
                            else
                            {
                                list.Add((string)current);
                            }
                        }
                    }
                }
            }
            // The list is fully built before returning, so the WMI searcher has already been
            // disposed when the caller enumerates.
            return list;
        }
    }
}
