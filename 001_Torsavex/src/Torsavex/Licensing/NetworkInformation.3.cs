/*
 * Lists network details of Ethernet and Wi-Fi adapters only, querying the adapters afresh each
 * time a property is enumerated. NetworkDomains yields the non-empty DecodeIp results over each
 * adapter's IPv4 unicast addresses, and NetworkIPs yields each adapter's first gateway address.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Network related information implementation
    /// </summary>
    internal sealed partial class NetworkInformation : INetworkInformation
    {

        /// <summary>
        /// Grouping by adapter name and then flattening again keeps every item, so the result holds
        /// one DecodeIp value per matching adapter, with adapters sharing a name placed together,
        /// minus the null or empty ones.
        /// </summary>
        public IEnumerable<string> NetworkDomains => from adaptor in NetworkInterface.GetAllNetworkInterfaces()
                                                     where adaptor.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                                                         || adaptor.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
                                                     group new 
                                                     { 
                                                         Ip = DecodeIp(from ua in adaptor.GetIPProperties().UnicastAddresses
                                                                       where ua.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                                                                       select ua)
                                                     } 
                                                     by adaptor.Name into groupedAdaptor
                                                     from m in groupedAdaptor
                                                     where string.IsNullOrEmpty(m.Ip) == false
                                                     select m.Ip;

        /// <summary>
        /// Unlike NetworkDomains, nothing is filtered here: an adapter without a gateway yields a
        /// null entry rather than being skipped.
        /// </summary>
        public IEnumerable<string> NetworkIPs => from adaptor in NetworkInterface.GetAllNetworkInterfaces()
                                                 where adaptor.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                                                     || adaptor.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
                                                 select adaptor.GetIPProperties().GatewayAddresses?.FirstOrDefault()?.Address?.ToString();
    }
}
