using System.Diagnostics;

/// <summary>
/// A service providing information regarding the environment in which an application is running
/// and its licensed status.
/// </summary>
internal sealed class EnvironmentInformation : Torsavex.Licensing.IEnvironmentInformation
{
    /// <summary>
    /// The singleton instance of <see cref="EnvironmentInformation"/>.
    /// </summary>
    public static readonly EnvironmentInformation Instance = new EnvironmentInformation();

    /// <summary>
    /// Gets a value indicating whether the current process is running under a suspected virtual environment.
    /// </summary>
    public bool IsVirtualEnvironment
    {
        get
        {
            // Every member forwards to a shared helper, so one singleton instance serves all
            // callers.
            return VirtualEnvironmentInfo.IsVirtual;
        }
    }

    /// <summary>
    /// Gets a reasonable identification of the virtual environment in use, if any.
    /// </summary>
    public string VirtualEnvironment
    {
        get
        {
            return VirtualEnvironmentInfo.Name;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the system clock is rolled back.
    /// </summary>
    public bool IsSystemClockRollback
    {
        get
        {
            // Null is passed, so the rollback check gets no argument from this service.
            return ClockInfo.IsClockRolledBack(null);
        }
    }

    /// <summary>
    /// Gets the application name concerned by the application information.
    /// </summary>
    public string ApplicationName
    {
        get
        {
            return ApplicationInfo.HostName;
        }
    }

    /// <summary>
    /// Gets the process name.
    /// </summary>
    public string ProcessName
    {
        get
        {
            // This returns the same value as ApplicationName, not the operating system process
            // name.
            return ApplicationName;
        }
    }

    /// <summary>
    /// Gets the number of instances/processes of the application which are running on the local system.
    /// </summary>
    public int InstanceCount
    {
        get
        {
            // If the launch count cannot be read, this falls back to counting running processes
            // whose name equals the current process name. That count includes this process, so it
            // is at least 1.
            try
            {
                return ApplicationInfo.LaunchCount;
            }
            catch (global::System.Exception)
            {
                return Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length;
            }
        }
    }

    /// <summary>
    /// Gets the application version.
    /// </summary>
    public string ApplicationVersion
    {
        get
        {
            return ClockInfo.GetApplicationVersion();
        }
    }

    /// <summary>
    /// Gets a value indicating whether the current process is 64 bit.
    /// </summary>
    public bool Is64BitProcess
    {
        get
        {
            return global::System.Environment.Is64BitProcess;
        }
    }

    /// <summary>
    /// Gets the license usage mode.
    /// </summary>
    /// <param name="context">The license context. May be <b>null</b>.</param>
    /// <returns>A string containing the license usage mode.</returns>
    public string GetLicenseUsageMode(Torsavex.Licensing.ILicenseContext context)
    {
        // A null context yields an empty string rather than an exception, as the parameter
        // documentation allows.
        if (context != null)
        {
            return context.ContextName;
        }
        return string.Empty;
    }
}
