using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Get environment information.
    /// </summary>
    internal sealed class EnvironmentInformation : IEnvironmentInformation
    {
        #region Private field
        /// <summary>
        /// The field is not written in the code shown here. Env returns what Execute produces, so
        /// do not assume the field is filled before Env is read.
        /// </summary>
        private SystemInfo _virtualEnv;
        #endregion

        #region Implements interface IEnvironmentInfo
        /// <summary>
        /// Gets a value indicates whether running inside virtual environment.
        /// </summary>
        public bool IsVirtualEnvironment
        {
            get
            {
                return (bool)CodeVirtualizer.Execute(3315059, null, this, null);
            }
        }

        /// <summary>
        /// Gets the virtual environment.
        /// </summary>
        public string VirtualEnvironment
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3314778, null, this, null);
            }
        }

        /// <summary>
        /// Gets a value indicates whether system clock has rolledback.
        /// </summary>
        public bool IsSystemClockRollback
        {
            get
            {
                return (bool)CodeVirtualizer.Execute(3315544,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }

        /// <summary>
        /// Gets the application name.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                // ProcessName returns the same Versioning.ApplicationName value, so the two
                // properties can never differ.
                return Versioning.ApplicationName;
            }
        }

        /// <summary>
        /// Gets the current process name.
        /// </summary>
        public string ProcessName
        {
            get
            {
                return Versioning.ApplicationName;
            }
        }

        /// <summary>
        /// Gets the number instances of application has been loaded.
        /// </summary>
        public int InstanceCount
        {
            get
            {
                // The count comes from Versioning, not from this class, so it reflects whatever
                // Versioning tracks across loads.
                return Versioning.InstanceCount;
            }
        }

        /// <summary>
        /// Gets the version of .NET assembly of application.
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                return Versioning.ApplicationVersion;
            }
        }

        /// <summary>
        /// Determine whether the process is a 64-bit process.
        /// </summary>
        public bool Is64BitProcess
        {
            get
            {
                // This reports the bitness of the current process, not of the operating system. A
                // 32-bit process on a 64-bit OS returns false.
                return System.Environment.Is64BitProcess;
            }
        }

        /// <summary>
        /// Gets the internal Environment Information object
        /// </summary>
        internal SystemInfo Env
        {
            get
            {
                return (SystemInfo)CodeVirtualizer.Execute(3336591, null, this, null);
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets the usage mode of concurrent license.
        /// </summary>
        /// <param name="context">
        /// License context.
        /// </param>
        public string GetLicenseUsageMode(ILicenseContext context)
        {
            // The context is passed on unchecked. Handling of a null context is left to Execute.
            return (string)CodeVirtualizer.Execute(3336665, null, this, new object[] { context });
        }
        #endregion
    }
}
