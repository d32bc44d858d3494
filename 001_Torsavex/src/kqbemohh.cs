/*
 * Gathers network facts: the domain names returned by a WMI query, and the unicast addresses of
 * interfaces that have a qualifying gateway. Both properties are iterators, so their queries run
 * each time enumeration starts. Failures on single items are skipped instead of ending the
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using Torsavex.Licensing;

internal sealed class kqbemohh : INetworkInformation
{
    public IEnumerable<string> NetworkDomains
    {
        get
        {
            var results = new ManagementObjectSearcher(isheDtbp.odymuoum(55539), isheDtbp.odymuoum(55588)).Get();
            using (var enumerator = results.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var managementObject = (ManagementObject) enumerator.Current;
                    string domain;
                    // Any exception while reading or casting the domain property skips that
                    // object; a null value is still yielded.
                    try
                    {
                        domain = (string) managementObject[isheDtbp.odymuoum(55609)];
                    }
                    catch
                    {
                        continue;
                    }

                    yield return domain;
                }
            }
        }
    }

    public IEnumerable<string> NetworkIPs
    {
        get
        {
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var networkInterface in networkInterfaces)
            {
                IPInterfaceProperties properties;
                // An interface whose IP properties cannot be read is skipped.
                try
                {
                    properties = networkInterface.GetIPProperties();
                }
                catch
                {
                    continue;
                }

                using (var enumerator = properties.GatewayAddresses.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var gatewayAddress = (GatewayIPAddressInformation) enumerator.Current;
                        // A gateway qualifies when it is not the IPv4 any address, or when its
                        // text equals the value from isheDtbp.odymuoum(55642); Equals also
                        // compares address families, so an IPv6 gateway always passes the first
                        // test.
                        if (!gatewayAddress.Address.Equals(IPAddress.Any) ||
                            gatewayAddress.Address.ToString() == isheDtbp.odymuoum(55642))
                        {
                            // Addresses are yielded once per qualifying gateway, so an interface
                            // with two such gateways yields each address twice, and an interface
                            // with none yields nothing.
                            using (var unicastEnumerator = properties.UnicastAddresses.GetEnumerator())
                            {
                                while (unicastEnumerator.MoveNext())
                                {
                                    var ipAddress = ((UnicastIPAddressInformation) unicastEnumerator.Current).Address;
                                    if (!ipAddress.Equals(IPAddress.Loopback))
                                        yield return ipAddress.ToString();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
