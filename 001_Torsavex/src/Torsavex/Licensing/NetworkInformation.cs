using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provide network information.
    /// </summary>
    internal sealed class NetworkInformation : INetworkInformation
    {
        #region Implements INetworkInformation
        /// <summary>
        /// Gets all logged on network domains.
        /// </summary>
        public IEnumerable<string> NetworkDomains
        {
            get
            {
                // The sequence may be evaluated lazily, and repeated enumeration may query the
                // network again.
                return (IEnumerable<string>)CodeVirtualizer.Execute(3336324,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }

        /// <summary>
        /// Gets all logged on IPs into the network.
        /// </summary>
        public IEnumerable<string> NetworkIPs
        {
            get
            {
                // The IPs come back as strings, with no format fixed by this type.
                return (IEnumerable<string>)CodeVirtualizer.Execute(3337069,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }
        #endregion
    }
}
