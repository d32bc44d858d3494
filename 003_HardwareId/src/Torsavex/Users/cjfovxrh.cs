/*
 * Gathers network identity data for the local machine: the DNS domain name from the IP global
 * properties and the IPv4 addresses the host name resolves to. Each getter builds a new list on
 * every read, swallows any exception and returns a read-only wrapper. A failure therefore yields
 * an empty or partial sequence instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Torsavex.Users
{
    internal sealed class cjfovxrh : cjfovxkc
    {
        public IEnumerable<string> yqofuraq
        {
            get
            {
                var result = new List<string>();

                try
                {
                    var properties = IPGlobalProperties.GetIPGlobalProperties();

                    // A null or empty domain name adds nothing, so the sequence has zero items.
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

        public IEnumerable<string> yqofurar
        {
            get
            {
                var result = new List<string>();

                try
                {
                    var addresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;

                    for (var i = 0; i < addresses.Length; i++)
                    {
                        var address = addresses[i];

                        // Only IPv4 entries are kept, and IPv6 addresses are skipped. If
                        // resolution throws partway, the addresses already added stay in the
                        // result.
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
}
