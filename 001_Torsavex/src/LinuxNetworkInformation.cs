/*
 * Gathers Linux network identity for licensing: the domain name from the IP global properties and
 * the IPv4 addresses that the local host name resolves to. Each getter builds a new list on every
 * access, ignores any exception and returns what it has gathered as a read-only collection, which
 * may be empty.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.Versioning;

[SupportedOSPlatform("Linux")]
internal sealed class LinuxNetworkInformation : Torsavex.Licensing.INetworkInformation
    {
        public IEnumerable<string> NetworkDomains
        {
            get
            {
                var domains = new List<string>();
                try
                {
                    var properties = IPGlobalProperties.GetIPGlobalProperties();
                    // An empty or missing domain adds nothing, so the list holds zero or one
                    // entries.
                    if (!String.IsNullOrEmpty(properties.DomainName))
                    {
                        domains.Add(properties.DomainName);
                    }
                }
                catch (Exception)
                {
                }

                return domains.AsReadOnly();
            }
        }

        public IEnumerable<string> NetworkIPs
        {
            get
            {
                var ips = new List<string>();
                try
                {
                    var addresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                    for (int i = 0; i < addresses.Length; i++)
                    {
                        var address = addresses[i];
                        // Only IPv4 addresses are kept; IPv6 entries from the resolver are
                        // skipped.
                        if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            ips.Add(address.ToString());
                        }
                    }
                }
                catch (Exception)
                {
                }

                return ips.AsReadOnly();
            }
        }
    }
