/*
 * Supplies environment facts for licensing on the Mac platform. Virtual-environment and
 * clock-rollback answers come from one ApplicationData object that is created on first use and
 * then reused. Application name, process name, instance count and version pass straight through
 * from TypeUtil, and bitness comes from the runtime.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed partial class MacEnvironmentInformation : IEnvironmentInformation
    {
        private ApplicationData _applicationData;

        #region Public properties

        public bool IsVirtualEnvironment
        {
            get { return Data.IsVirtualEnvironment; }
        }

        public string VirtualEnvironment
        {
            get { return Data.VirtualEnvironment; }
        }

        public bool IsSystemClockRollback
        {
            get { return Data.IsSystemClockRollback; }
        }

        private ApplicationData Data
        {
            // Creates a DefaultEnvironmentCheck on first access and stores it in _applicationData,
            // so later reads reuse that same object.
            get { return _applicationData ?? (_applicationData = new DefaultEnvironmentCheck()); }
        }

        public string ApplicationName
        {
            get { return TypeUtil.ApplicationName; }
        }

        /// <summary>
        /// Returns the application name, the same value as ApplicationName.
        /// </summary>
        public string ProcessName
        {
            get { return TypeUtil.ApplicationName; }
        }

        public int InstanceCount
        {
            get { return TypeUtil.InstanceCount; }
        }

        public string ApplicationVersion
        {
            get { return TypeUtil.ApplicationVersion; }
        }

        public bool Is64BitProcess
        {
            get
            {
                return Environment.Is64BitProcess;
            }
        }

        #endregion
    }
}
