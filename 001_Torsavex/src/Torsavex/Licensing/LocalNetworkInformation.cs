/*
 * Reports the DNS suffix of every network interface and the text form of every address that the
 * local host name resolves to.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Torsavex.Licensing
{
    internal sealed class LocalNetworkInformation : INetworkInformation
    {
        /// <summary>
        /// ToArray runs the query on each property read, so every access queries the interfaces
        /// again and returns a fixed snapshot.
        /// </summary>
        public IEnumerable<string> NetworkDomains =>
            NetworkInterface.GetAllNetworkInterfaces()
                .Select(iface => iface.GetIPProperties().DnsSuffix)
                /* Eager loading. */
                .ToArray();

        /// <summary>
        /// Addresses can include both IPv4 and IPv6 forms, each rendered by IPAddress.ToString.
        /// </summary>
        public IEnumerable<string> NetworkIPs => 
            Dns.GetHostEntry(Dns.GetHostName()).AddressList
                .Select(addr => addr.ToString())
                /* Eager loading. */
                .ToArray();
    }
}
