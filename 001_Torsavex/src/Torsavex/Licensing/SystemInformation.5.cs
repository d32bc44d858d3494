/*
 * Reports facts about the running environment for license checks. Virtualization comes from
 * IsAnyKindOfVirtualMachine and, for the product name, from VirtualMachineDetector. Clock
 * tampering is judged by comparing TimeProvider's UTC time with the local clock. Application name,
 * version and instance count are forwarded from ApplicationInformation, and Source falls back to
 * InformationSource.Default on first read.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Principal;
using VirtualizationProductDetectionTool;

namespace Torsavex.Licensing
{
    // Get current system information.
    internal sealed partial class SystemInformation : IEnvironmentInformation
    {
        private InformationSource _source;

        public bool IsVirtualEnvironment => IsAnyKindOfVirtualMachine();

        // Get virtualization environment
        public string VirtualEnvironment
        {
            get
            {
                // The detector only runs once a virtual machine has been found; a detector result
                // that is not a VProduct gives null rather than "None".
                if (!IsVirtualEnvironment) return  "None";

                var product = VirtualMachineDetector.Detect() as VProduct;

                return product?.Product;
            }
        }

        public bool IsSystemClockRollback
        {
            get
            {

                var ntpUtc = TimeProvider.UtcNow;
                var clientUtc = DateTime.UtcNow;

                // Both clocks are read afresh on every call, and the check is symmetric, so a
                // local clock that is ahead counts the same as one that is behind. For example, 25
                // hours apart is about 1.04 days and returns true, while 23 hours is about 0.96
                // days and returns false.
                var timeDiff = ntpUtc - clientUtc;

                if (Math.Abs(timeDiff.TotalDays) >= 1.0)
                {
                    return true;
                }

                return false;
            }
        }

        public string ApplicationName => ApplicationInformation.ApplicationName;

        public string ProcessName => ApplicationInformation.ApplicationName;

        public int InstanceCount => ApplicationInformation.InstanceCount;

        public string ApplicationVersion => ApplicationInformation.ApplicationVersion;

        public bool Is64BitProcess => Environment.Is64BitProcess;

        internal InformationSource Source
        {
            get
            {
                // Filled lazily on first read and kept afterwards.
                if (this._source == null)
                    this._source = InformationSource.Default;

                return this._source;
            }
        }
    }
}
