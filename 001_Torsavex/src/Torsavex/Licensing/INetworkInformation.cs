using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// The network domains and addresses this machine is logged on to.
    /// </summary>
    internal interface INetworkInformation
    {
        IEnumerable<string> NetworkDomains { get; }

        IEnumerable<string> NetworkIPs { get; }
    }
}
