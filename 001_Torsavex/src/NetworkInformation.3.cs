using System;
using System.Collections.Generic;

/// <summary>
/// A service providing network information.
/// </summary>
internal sealed class NetworkInformation : global::Torsavex.Licensing.INetworkInformation
{
    /// <summary>
    /// The singleton instance of <see cref="NetworkInformation"/>.
    /// </summary>
    public static readonly global::Torsavex.Licensing.INetworkInformation Instance = new NetworkInformation();

    #region INetworkInformation Members

    /// <summary>
    /// Gets an enumeration of the network domains of this machine.
    /// </summary>
    public IEnumerable<string> NetworkDomains
    {
        get
        {
            // One named property is read from the query, giving one domain entry per result.
            return WmiQuery.QueryProperties(StringTable3.GetString(15379), new string[] { StringTable3.GetString(15435) });
        }
    }

    /// <summary>
    /// Gets an enumerations of IP addresses on this machine.
    /// </summary>
    public IEnumerable<string> NetworkIPs
    {
        get
        {
            var ips = new List<string>();
            // Every property value of every result is flattened into one list, so the caller gets
            // no per-adapter grouping.
            foreach (var dict in WmiQuery.QueryAllProperties(StringTable3.GetString(15426)))
            {
                foreach (var val in dict.Values)
                {
                    // Array values are cast to string arrays and other values to string; any other
                    // element type makes the cast throw.
                    if (val is Array)
                        ips.AddRange((string[])val);
                    else
                        ips.Add((string)val);
                }
            }
            // A new list is built on each read, so callers never share the same list.
            return ips;
        }
    }

    #endregion
}
