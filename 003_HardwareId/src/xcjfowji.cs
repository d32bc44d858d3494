/*
 * Collects the local machine's DNS domain name and IPv4 addresses. Each getter builds a new list
 * on every access, swallows any lookup exception and returns a read-only view, so a failed lookup
 * yields an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

internal sealed class xcjfowji : xcjfowci
{
	public IEnumerable<string> xuaxyiin
	{
		get
		{
			List<string> list = new List<string>();
			try
			{
				IPGlobalProperties iPGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
				if (!string.IsNullOrEmpty(iPGlobalProperties.DomainName))
				{
					list.Add(iPGlobalProperties.DomainName);
				}
			}
			catch (Exception)
			{
			}
			return list.AsReadOnly();
		}
	}

	public IEnumerable<string> xuaxyiio
	{
		get
		{
			List<string> list = new List<string>();
			try
			{
				IPAddress[] addressList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
				for (int i = 0; i < addressList.Length; i++)
				{
					IPAddress iPAddress = addressList[i];
					// Only InterNetwork entries, that is IPv4, are kept; IPv6 addresses are
					// skipped.
					if (iPAddress.AddressFamily == AddressFamily.InterNetwork)
					{
						list.Add(iPAddress.ToString());
					}
				}
			}
			catch (Exception)
			{
			}
			return list.AsReadOnly();
		}
	}
}
