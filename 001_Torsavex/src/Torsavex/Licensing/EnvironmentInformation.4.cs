using System;
using System.Net.Http;

using Torsavex.Licensing.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torsavex.Licensing
{
    /// <summary>
    /// This class provides extended information about a given 
    /// environment for evaluation when validating a license.
    /// </summary>
    /// <seealso cref="NetworkInformation"/>
    internal sealed class EnvironmentInformation : IEnvironmentInformation
    {
        /// <summary>
        /// Every property below except Is64BitProcess and the ApplicationInfo values reads from
        /// this context, so it must be set before use.
        /// </summary>
        private EnvironmentContext _information;

        /// <summary>
        /// Gets a value indicating the environment instance is running under a virtual machine
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is virtual environment; otherwise, <c>false</c>.
        /// </value>
        public bool IsVirtualEnvironment
        {
            get { return _information.IsVirtualMachine; }
        }

        /// <summary>
        /// Gets the name of the virtual machine this environment instance is running under
        /// </summary>
        /// <value>
        /// The name of the virtual environment.
        /// </value>
        public string VirtualEnvironment
        {
            get { return _information.VirtualEnvironment; }
        }

        /// <summary>
        /// Detects a rollback in system clock
        /// </summary>
        public bool IsSystemClockRollback
        {
            // Compares ISO 8601 round-trip strings as text; this orders correctly only when both
            // sides are UTC in the same "o" format. A current time earlier than the gathering time
            // reads as a rollback.
            get { return DateTime.Now.ToUniversalTime().ToString("o").CompareTo(_information.InformationGatheredAt) == -1; }
        }

        public string ApplicationName
        {
            get { return ApplicationInfo.Name; }
        }

        /// <summary>
        /// Returns the same value as ApplicationName rather than a separate process name.
        /// </summary>
        public string ProcessName
        {
            get { return ApplicationInfo.Name; }
        }

        public int InstanceCount
        {
            get { return ApplicationInfo.InstanceCount; }
        }

        public string ApplicationVersion
        {
            get { return ApplicationInfo.Version; }
        }

        public bool Is64BitProcess
        {
            get { return Environment.Is64BitProcess; }
        }

        internal EnvironmentContext Context
        {
            get { return _information; }
        }

        /// <summary>
        /// Identified the mode of the license which has been used for running this program.
        /// </summary>
        public string GetLicenseUsageMode(ILicenseContext context)
        {
            if (this.Context.LicenseAssemblies != null)
            {
                foreach (var item in this.Context.LicenseAssemblies)
                {
                    if (item.Assembly == context.Assembly.GetName().Name)
                    {
                        return item.Mode.ToString();
                    }
                }
            }

            // Returned both when no assemblies are recorded and when none match.
            return "Unknown";
        }
    }
}
