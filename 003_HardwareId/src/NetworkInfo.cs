/*
 * Reports the machine's DNS domain and IPv4 addresses as read-only lists. Each property builds a
 * fresh list on every read and swallows any failure, so callers get an empty sequence instead of
 * an exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

#pragma warning disable IDE1006 // Naming Styles

internal sealed class NetworkInfo : xcjfowci
{
    public IEnumerable<string> DomainNames
    {
        get
        {
            var list = new List<string>();

            try
            {
                var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                // The domain property yields at most one entry, and an empty domain name is
                // skipped.
                if (!string.IsNullOrEmpty(ipGlobalProperties.DomainName))
                    list.Add(ipGlobalProperties.DomainName);
            }
            catch (Exception)
            {
            }

            return list.AsReadOnly();
        }
    }

    public IEnumerable<string> IPv4Addresses
    {
        get
        {
            var list = new List<string>();

            try
            {
                // Resolves the local host name through DNS and keeps only InterNetwork entries, so
                // IPv6 addresses are dropped.
                var iPAddresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                for (int i = 0;   i < iPAddresses.Length; i++) {
                    var address=iPAddresses[i]; 
                    if(address.AddressFamily == AddressFamily.InterNetwork)
                        list.Add(address.ToString());    
                }

            }
            catch (Exception)
            {
            }

            return list.AsReadOnly();
        }
    }
}
