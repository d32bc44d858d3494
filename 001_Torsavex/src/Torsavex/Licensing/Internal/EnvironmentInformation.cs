/*
 * Gives the licensing system facts about the running environment through IEnvironmentInformation.
 * Most properties read static members of yujlvftf. The virtual-environment pair reads a yujlvftn
 * provider that is created lazily on first use. The 64-bit flag comes directly from
 * System.Environment.
 */
using System;
using System.Collections.Concurrent;
using System.Management;
using System.Net.Mail;
using System.Threading;

namespace Torsavex.Licensing.Internal
{
    /// <summary>
    /// Provides environment level information for the licensing system.
    /// </summary>
    internal sealed class EnvironmentInformation : IEnvironmentInformation
    {
        private yujlvftn provider;

        public bool IsVirtualEnvironment
        {
            get { return Provider.vuiexoqw; }
        }

        public string VirtualEnvironment
        {
            get { return Provider.vuiexoqx; }
        }

        public bool IsSystemClockRollback
        {
            // Passes null to qlxrpmgw and recomputes the result on every read; nothing is cached
            // here.
            get { return yujlvftf.qlxrpmgw(null); }
        }

        public string ApplicationName
        {
            get { return yujlvftf.ijktkukx; }
        }

        public string ProcessName
        {
            get { return yujlvftf.ijktkukx; }
        }

        public int InstanceCount
        {
            get { return yujlvftf.ijktkukz; }
        }

        public string ApplicationVersion
        {
            get { return yujlvftf.ijktkuky; }
        }

        public bool Is64BitProcess
        {
            get { return System.Environment.Is64BitProcess; }
        }

        internal yujlvftn Provider
        {
            get
            {
                if (provider == null)
                {
                    // If two threads race, each may build a yujlvfwc, but CompareExchange stores
                    // only the first. Both threads then return that stored instance, and the other
                    // one is discarded.
                    Interlocked.CompareExchange<yujlvftn>(ref provider, new yujlvfwc(), null);
                }
                return provider;
            }
        }

        public string GetLicenseUsageMode(ILicenseContext context)
        {
            // A null context gives an empty string instead of an exception.
            return (context != null) ? context.ContextName : string.Empty;
        }
    }
}
