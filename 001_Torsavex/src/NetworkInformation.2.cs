/// <summary>
/// Gathers network identity for the licensing layer: the machine's DNS domain name and its IPv4
/// addresses. Each read builds a new list and swallows any lookup exception, so a failure yields an
/// empty sequence. The list is returned wrapped as read-only.
/// </summary>
internal sealed class NetworkInformation : Torsavex.Licensing.INetworkInformation
{
    public System.Collections.Generic.IEnumerable<string> NetworkDomains
    {
        get
        {
            System.Collections.Generic.List<string> domains = new System.Collections.Generic.List<string>();
            try {
                System.Net.NetworkInformation.IPGlobalProperties properties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
                // Machines without a domain report an empty name, which is skipped so the sequence
                // is empty rather than holding an empty string.
                if (!string.IsNullOrEmpty(properties.DomainName)) {
                    domains.Add(properties.DomainName);
                }
            } catch (System.Exception) {
            }
            return domains.AsReadOnly();
        }
    }

    public System.Collections.Generic.IEnumerable<string> NetworkIPs
    {
        get
        {
            System.Collections.Generic.List<string> addresses = new System.Collections.Generic.List<string>();
            try {
                System.Net.IPAddress[] hostAddresses = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList;
                for (int i = 0; i < hostAddresses.Length; i++) {
                    System.Net.IPAddress address = hostAddresses[i];
                    // Only IPv4 addresses are kept; IPv6 entries from the host lookup are dropped.
                    if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
                        addresses.Add(address.ToString());
                    }
                }
            } catch (System.Exception) {
            }
            return addresses.AsReadOnly();
        }
    }
}
