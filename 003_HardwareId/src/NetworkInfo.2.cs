/*
 * Gathers host network facts as read-only string lists: the DNS domain from the global IP
 * properties, and the IPv4 addresses that the host name resolves to. Each getter builds a fresh
 * list on every read. It returns an empty list when the lookup throws.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

internal sealed class NetworkInfo : qqdebwas
{
    public IEnumerable<string> DomainNames
    {
        get
        {
            List<string> result = new List<string>();
            try
            {
                IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
                if (!string.IsNullOrEmpty(properties.DomainName))
                {
                    result.Add(properties.DomainName);
                }
            }
            catch (Exception)
            {
            }
            return result.AsReadOnly();
        }
    }
    public IEnumerable<string> IPv4Addresses
    {
        get
        {
            List<string> result = new List<string>();
            try
            {
                // Resolves the machine's own host name through DNS, so the result depends on
                // resolver configuration, not only on local interfaces.
                IPAddress[] addresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                for (int index = 0; index < addresses.Length; index++)
                {
                    IPAddress address = addresses[index];
                    // InterNetwork keeps IPv4 entries only; IPv6 addresses are skipped.
                    if (address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        result.Add(address.ToString());
                    }
                }
            }
            catch (Exception)
            {
            }
            return result.AsReadOnly();
        }
    }
}
