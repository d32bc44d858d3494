/*
 * Reports the machine's network domain and the unicast addresses of its active network interfaces.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Torsavex.Licensing
{
    internal sealed class NetworkInformation : INetworkInformation
    {
        #region Properties

        public IEnumerable<string> NetworkDomains
        {
            // Spaces, backslashes and dots are trimmed from both ends, so ".lan." becomes "lan",
            // before the text is passed to ToEnumerable.
            get { return IPGlobalProperties.GetIPGlobalProperties().DomainName.Trim(' ', '\\', '.').ToEnumerable(); }
        }

        public IEnumerable<string> NetworkIPs
        {
            get
            {
                // Only interfaces that are up count. IPv4 and IPv6 addresses both appear as text,
                // and ToArray takes a snapshot at call time.
                return NetworkInterface.GetAllNetworkInterfaces()
                                       .Where(n => n.OperationalStatus == OperationalStatus.Up)
                                       .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                                       .Select(u => u.Address.ToString())
                                       .ToArray();
            }
        }

        #endregion
    }
}
