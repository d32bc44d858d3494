#nullable enable
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

/// <summary> Provides access to a computer's network configuration data. </summary>
internal sealed class vnydalae : vnydaktg {
    /// <summary> The domain in which the local computer is registered (empty if it has none) </summary>
    public IEnumerable<string> sortfumy {
        get {
            List<string> domainNames = new();

            try {
                // Get the IP Global Properties
                IPGlobalProperties globalProperties = IPGlobalProperties.GetIPGlobalProperties();

                // Add the domain name if it is not empty
                if (!string.IsNullOrEmpty(globalProperties.DomainName))
                    domainNames.Add(globalProperties.DomainName);
            }
            catch (Exception) { }

            return domainNames.AsReadOnly();
        }
    }

    /// <summary> Gets the IPv4 addresses assigned to the host (empty if there is none) </summary>
    public IEnumerable<string> sortfumz {
        get {
            List<string> ipAddresses = new();

            try {
                // Get the IP addresses available for the host
                IPAddress[] addresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                for (int index = 0; index < addresses.Length; index++) {
                    // Get the address at the index
                    IPAddress address = addresses[index];

                    // Ignore addresses that are not interNetwork
                    if (address.AddressFamily != AddressFamily.InterNetwork)
                        continue;

                    // Add the address
                    ipAddresses.Add(address.ToString());
                }
            }
            catch (Exception) { }

            return ipAddresses.AsReadOnly();
        }
    }
}
