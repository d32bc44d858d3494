using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Get environment information on Unix / Linux.
    /// </summary>
    internal sealed class UnixEnvironmentInformation : IEnvironmentInformation
    {
        #region Private field
        /// <summary>
        /// The field is not written in the code shown here. Env returns what Execute produces.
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
                // The check is specific to Unix. The Windows class uses a different Execute id.
                return (bool)CodeVirtualizer.Execute(3411657, null, this, null);
            }
        }

        /// <summary>
        /// Gets the virtual environment.
        /// </summary>
        public string VirtualEnvironment
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3408311, null, this, null);
            }
        }

        /// <summary>
        /// Gets a value indicates whether system clock has rolledback.
        /// </summary>
        public bool IsSystemClockRollback
        {
            get
            {
                // This is the only getter in this class that passes the reflected method handle.
                return (bool)CodeVirtualizer.Execute(3408057,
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
                // ProcessName returns ApplicationName, so the two always match.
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
                // The count comes from the shared Versioning class, not from anything specific to
                // Unix.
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
                // This reports the bitness of the process, not of the operating system.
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
                // This is typed as SystemInfo, the same base type that the Windows information
                // class derives from.
                return (SystemInfo)CodeVirtualizer.Execute(3408883, null, this, null);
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
            return (string)CodeVirtualizer.Execute(3408701, null, this, new object[] { context });
        }
        #endregion
    }
}
