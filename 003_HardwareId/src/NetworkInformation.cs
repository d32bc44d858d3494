/*
 * Collects the host's DNS domain name and its IPv4 addresses as read-only lists. Each getter
 * builds a new list on every access. Each getter also swallows any exception and returns whatever
 * it gathered before the failure, which may be nothing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

#pragma warning disable

sealed class NetworkInformation : INetworkInformation
{
    public IEnumerable<string> DomainNames
    {
        get
        {
            List<string> list = new List<string>();

            try
            {
                var properties = IPGlobalProperties.GetIPGlobalProperties();

                // An empty or null domain name is left out, so the caller gets an empty list
                // rather than one holding an empty string.
                if (!string.IsNullOrEmpty(properties.DomainName))
                {
                    list.Add(properties.DomainName);
                }
            }
            catch (Exception)
            {
                // api can fail 
            }

            return list.AsReadOnly();
        }
    }

    public IEnumerable<string> IPAddresses
    {
        get
        {
            List<string> list = new List<string>();

            try
            {
                var ipList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;

                for (int i = 0; i < ipList.Length; i++)
                {
                    var address = ipList[i];

                    // Only IPv4 (InterNetwork) addresses are kept, so IPv6 and every other family
                    // are skipped.
                    if (address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        continue;
                    }

                    list.Add(address.ToString());
                }
            }
            catch (Exception)
            {
                // Could throw in DNS in some case
            }

            return list.AsReadOnly();
        }
    }
}
