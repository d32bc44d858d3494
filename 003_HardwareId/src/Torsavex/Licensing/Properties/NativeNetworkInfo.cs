/*
 * Reports this machine's network identity: the domain name from the IP global properties and the
 * IPv4 addresses that DNS returns for the local host name. Each read builds a new list and returns
 * it read-only. An exception ends collection silently, so callers get an empty list instead of an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Torsavex.Licensing.Properties {
    internal sealed class NativeNetworkInfo : INetworkInfo {
        public IEnumerable<string> DomainNames {
            get {
                var domains = new List<string>();
                try {
                    var ipProperties = IPGlobalProperties.GetIPGlobalProperties();
                    if (!string.IsNullOrEmpty(ipProperties.DomainName))
                        domains.Add(ipProperties.DomainName);
                }
                catch (Exception) {
                }
                return domains.AsReadOnly();
            }
        }

        public IEnumerable<string> IPv4Addresses {
            get {
                var addresses = new List<string>();
                try {
                    IPAddress[] ipAddresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                    for (int i = 0; i < ipAddresses.Length; i++) {
                        IPAddress ipAddress = ipAddresses[i];
                        // InterNetwork is IPv4; IPv6 entries are skipped.
                        if (ipAddress.AddressFamily == AddressFamily.InterNetwork) {
                            addresses.Add(ipAddress.ToString());
                        }
                    }
                }
                catch (Exception) {
                }
                return addresses.AsReadOnly();
            }
        }
    }
}
