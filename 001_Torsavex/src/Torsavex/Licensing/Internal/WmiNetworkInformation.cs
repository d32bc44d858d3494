/*
 * Reports network domains and IP addresses by running WMI queries through WmiHelper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Torsavex.Licensing;

namespace Torsavex.Licensing.Internal
{
	internal sealed class WmiNetworkInformation : INetworkInformation
	{
		public IEnumerable<string> NetworkDomains
		{
			get
			{
				// Returns one string per WMI object whose requested property is non-empty.
				return WmiHelper.QueryProperties(yujlvgfv.wlwbpyjg(string.Empty, 59370), yujlvgfv.wlwbpyjg(string.Empty, 59561));
			}
		}

		public IEnumerable<string> NetworkIPs
		{
			get
			{
				List<string> addresses = new List<string>();

				foreach (Dictionary<string, object> adapter in WmiHelper.QueryObjects(yujlvgfv.wlwbpyjg(string.Empty, 58834)))
				{
					foreach (object property in adapter.Values)
					{
						// A property value is cast either to string[], in which case every item is
						// added, or to a single string. Any other type throws
						// InvalidCastException.
						if (property is Array) { addresses.AddRange((string[])property); }
						else { addresses.Add((string)property); }
					}
				}

				return addresses;
			}
		}
	}
}
