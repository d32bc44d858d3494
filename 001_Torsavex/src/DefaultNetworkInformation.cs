using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using Torsavex.Licensing;

/// <summary>
/// The Torsavex default network information class. Designed for node-locked license generation associated with physical network data.
/// </summary>
internal sealed class DefaultNetworkInformation : INetworkInformation
{
    /// <summary>
    /// Gets the local area network domain names.
    /// </summary>
    public IEnumerable<string> NetworkDomains
    {
        get
        {
            List<string> ret = new List<string>();

            try
            {
                IPGlobalProperties networkProperties = IPGlobalProperties.GetIPGlobalProperties();
                if (!string.IsNullOrEmpty(networkProperties.DomainName))
                {
                    ret.Add(networkProperties.DomainName);
                }
            }
            catch (Exception)
            {
            }

            return ret.AsReadOnly();
        }
    }

    /// <summary>
    /// Gets the local area network interface IP address.
    /// </summary>
    public IEnumerable<string> NetworkIPs
    {
        get
        {
            List<string> ret = new List<string>();

            try
            {
                IPAddress[] addresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                for (int i = 0; i < addresses.Length; ++i)
                {
                    IPAddress ipAddress = addresses[i];
                    if (ipAddress.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        continue;
                    }

                    ret.Add(ipAddress.ToString());
                }
            }
            catch (Exception)
            {
            }

            return ret.AsReadOnly();
        }
    }

}
