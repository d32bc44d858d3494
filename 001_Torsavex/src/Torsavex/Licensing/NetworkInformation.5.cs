using System.Security.Cryptography;
using Torsavex.Licensing.Service;
using System.Management;

namespace Torsavex.Licensing
{
    /// <summary>
    /// This class provides extended information about the
    /// network an environment might be connected to.
    /// </summary>
    /// <seealso cref="EnvironmentInformation"/>
    internal sealed class NetworkInformation : INetworkInformation
    {
    }
}
