/*
 * Answers the licensing layer's environment queries on Linux: virtualization details come from one
 * lazily created efcrdmax instance, clock rollback, application name, instance count and version
 * are read from efcrdmap, and bitness comes from the runtime.
 */
using System;
using System.Runtime.Versioning;
using System.Threading;

[SupportedOSPlatform("Linux")]
internal sealed class LinuxEnvironmentInformation : Torsavex.Licensing.IEnvironmentInformation
    {
        private efcrdmax virtualEnvironmentInfo;

        internal efcrdmax VirtualEnvironmentInfo
        {
            get
            {
                // If two threads race here, CompareExchange stores only the first object, the
                // other is discarded, and every caller returns the stored instance.
                if (virtualEnvironmentInfo == null)
                {
                    Interlocked.CompareExchange(ref virtualEnvironmentInfo, new efcrdmax(), null);
                }

                return virtualEnvironmentInfo;
            }
        }

        public bool IsVirtualEnvironment => VirtualEnvironmentInfo.tvnruykp;

        public string VirtualEnvironment => VirtualEnvironmentInfo.tvnruykq;

        public bool IsSystemClockRollback => efcrdmap.jmqeuupz(null);

        public string GetLicenseUsageMode(Torsavex.Licensing.ILicenseContext context) => context != null ? context.ContextName : String.Empty;

        public string ApplicationName => efcrdmap.ygaukage;

        /// <summary>
        /// Returns the same value as ApplicationName.
        /// </summary>
        public string ProcessName => efcrdmap.ygaukage;

        public int InstanceCount => efcrdmap.ygaukagg;

        public string ApplicationVersion => efcrdmap.ygaukagf;

        public bool Is64BitProcess => Environment.Is64BitProcess;
    }
