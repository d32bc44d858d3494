/*
 * Implements IEnvironmentInformation with fixed answers for the virtual-environment and usage-mode
 * checks. Application name, version and instance count come from static members of lmsfggzb, and
 * clock rollback is asked of the held lmsfggzj.
 */
#pragma warning disable
using System;

namespace Torsavex.Licensing
{
    internal sealed class EnvironmentInformation : IEnvironmentInformation
    {
        private lmsfggzj clockMonitor;

        public bool IsVirtualEnvironment { get =>  false; }

        public string VirtualEnvironment => null;

        /// <summary>
        /// Each read calls dkdyvidx again; nothing is cached.
        /// </summary>
        public bool IsSystemClockRollback { get => clockMonitor.dkdyvidx(); }

        public string ApplicationName { get => lmsfggzb.hyiededf; }

        /// <summary>
        /// Returns the same member as ApplicationName.
        /// </summary>
        public string ProcessName { get => lmsfggzb.hyiededf; }

        public int InstanceCount => lmsfggzb.hyiededh;

        public string ApplicationVersion => lmsfggzb.hyiededg;

        public bool Is64BitProcess => Environment.Is64BitProcess;

        internal lmsfggzj ClockMonitor
        {
            get =>  clockMonitor;
        }

        public string GetLicenseUsageMode(ILicenseContext context)
        {
           // The mode is the same literal whatever context is passed.
           return "default";
        }
    }
}
