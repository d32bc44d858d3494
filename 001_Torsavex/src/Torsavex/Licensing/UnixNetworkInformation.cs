using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provide network information on Unix / Linux.
    /// </summary>
    internal sealed class UnixNetworkInformation : INetworkInformation
    {
        #region Implements INetworkInformation
        /// <summary>
        /// Gets all logged on network domains.
        /// </summary>
        public IEnumerable<string> NetworkDomains
        {
            get
            {
                // The sequence may be lazy, so enumerating it again can repeat the lookup.
                return (IEnumerable<string>)CodeVirtualizer.Execute(3408616,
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
                return (IEnumerable<string>)CodeVirtualizer.Execute(3409105,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }
        #endregion
    }
}
