/*
 * Reports the machine's network domain and IPv4 addresses as read-only lists, each rebuilt on
 * every property read; lookup failures are swallowed, so callers get an empty or partial list
 * instead of an exception.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace Torsavex.Licensing;

internal sealed class NetworkInformation : INetworkInformation
{
    public IEnumerable<string> NetworkDomains
    {
        get
        {
            List<string> domainList = new List<string>();
            try
            {
                IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                // An unset domain name is left out, so a machine outside any domain yields an
                // empty list.
                if (!string.IsNullOrEmpty(ipGlobalProperties.DomainName))
                {
                    domainList.Add(ipGlobalProperties.DomainName);
                }
            }
            catch
            {
            }
            return domainList.AsReadOnly();
        }
    }

    public IEnumerable<string> NetworkIPs
    {
        get
        {
            List<string> ipList = new List<string>();
            try
            {
                IPAddress[] ipAddressArray = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                for (int index = 0; index < ipAddressArray.Length; index++)
                {
                    IPAddress ipAddress = ipAddressArray[index];
                    // Only IPv4 addresses are kept; IPv6 entries from the host lookup are skipped.
                    if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        ipList.Add(ipAddress.ToString());
                    }
                }
            }
            catch
            {
            }
            return ipList.AsReadOnly();
        }
    }
}
