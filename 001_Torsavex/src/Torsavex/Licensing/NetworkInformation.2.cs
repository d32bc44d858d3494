/*
 * Implements INetworkInformation by reporting no domains and no IP addresses; each getter returns
 * a new empty array.
 */
#pragma warning disable
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed class NetworkInformation : INetworkInformation
    {
        public IEnumerable<string> NetworkDomains { get => new string[] { }; }

        public IEnumerable<string> NetworkIPs { get => new string[] { }; }
    }
}
