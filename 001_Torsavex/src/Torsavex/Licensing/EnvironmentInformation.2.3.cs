/*
 * Answers questions about the running environment by asking plugin detectors, the application
 * context manager and the runtime. Virtual-environment checks query the registered
 * IVirtualEnvironmentDetector plugins on every access. The license usage mode comes from a
 * usage-mode plugin profile when one exists, otherwise "Virtual" or "Desktop".
 */
using System.Linq;

namespace Torsavex.Licensing
{
    internal sealed class EnvironmentInformation : IEnvironmentInformation
    {
        #region Fields

        private MachineIdentifier _machineIdentifier;

        #endregion

        #region Properties

        public bool IsVirtualEnvironment
        {
            // True as soon as any detector reports a virtual environment; nothing is cached, so
            // each access runs the detectors again.
            get { return PluginManager.Plugins.OfType<IVirtualEnvironmentDetector>().Any(d => d.DetectVirtualEnvironment()); }
        }

        public string VirtualEnvironment
        {
            // The name comes from the first detector that reports a virtual environment; the
            // result is an empty string when none does or that name is null.
            get { return PluginManager.Plugins.OfType<IVirtualEnvironmentDetector>().FirstOrDefault(d => d.DetectVirtualEnvironment())?.VirtualEnvironment ?? string.Empty; }
        }

        public bool IsSystemClockRollback
        {
            // A negative difference means the current tick value is earlier than the stored
            // installation date.
            get { return TickCount.Current - ApplicationContextManager.InstallationDate < 0; }
        }

        /// <summary>
        /// Returns the same process name as ProcessName.
        /// </summary>
        public string ApplicationName
        {
            get { return ApplicationContextManager.ProcessName; }
        }

        public string ProcessName
        {
            get { return ApplicationContextManager.ProcessName; }
        }

        public int InstanceCount
        {
            get { return ApplicationContextManager.InstanceCount; }
        }

        public string ApplicationVersion
        {
            get { return ApplicationContextManager.ProcessVersion; }
        }

        public bool Is64BitProcess
        {
            get { return System.Environment.Is64BitProcess; }
        }

        internal MachineIdentifier Identifier
        {
            // Created on first access and reused after that.
            get { return _machineIdentifier ?? (_machineIdentifier = new MachineIdentifier()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Searches the profiles for the namespace of context.Type, and the first whose
        /// relationship is UsageMode supplies the name; that profile is disposed once the name is
        /// read. context must not be null.
        /// </summary>
        public string GetLicenseUsageMode(ILicenseContext context)
        {
            var licModeKvp = PluginProfileManager.EnumerateProfiles(context.Type.Namespace)
                                                 .Where(profile => profile.Relationship == PluginProfileRelationship.UsageMode)
                                                 .FirstOrDefault();

            if (licModeKvp != null)
            {
                using (licModeKvp)
                {
                    return licModeKvp.Name;
                }
            }

            if (IsVirtualEnvironment)
            {
                return "Virtual";
            }

            return "Desktop";
        }

        #endregion
    }
}
