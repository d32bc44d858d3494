using Microsoft.Win32;
using System.Security;
using Torsavex.Licensing;

/// <summary>
/// Class that contains the environment information to create a valid license
/// </summary>
internal sealed class EnvironmentInformation : IEnvironmentInformation
{
    /// <summary>
    /// Singleton to offer access to environmental information
    /// </summary>
    public static readonly EnvironmentInformation Instance;

    #region Constructors
    /// <summary>
    /// Static constructor for the class 'EnvironmentInformation'
    /// </summary>
    static EnvironmentInformation()
    {
        // Fills the Instance singleton once, before any member of the type is used.
        Dispatcher2.Invoke("\uE14B", new object[0]);
    }

    /// <summary>
    /// Public so separate instances can be built, although shared access goes through Instance.
    /// </summary>
    public EnvironmentInformation()
    {
    }
    #endregion Constructors

    /// <summary>
    /// Indicates whether the application is running in a virtual environment.
    /// </summary>
    public bool IsVirtualEnvironment
    {
        get
        {
            // The result depends on the current machine and can differ between runs.
            return (bool)Dispatcher2.Invoke("\uE14C", new object[] { this });
        }
    }

    /// <summary>
    /// Indicates whether the system clock has rolled back.
    /// </summary>
    public bool IsSystemClockRollback
    {
        get
        {
            // Detects a clock set backwards, which would otherwise let time-limited licenses run
            // past their end.
            return (bool)Dispatcher2.Invoke("\uE14D", new object[] { this });
        }
    }

    /// <summary>
    /// Gets the name of the current application.
    /// </summary>
    public string ApplicationName
    {
        get
        {
            return (string)Dispatcher2.Invoke("\uE14E", new object[] { this });
        }
    }
    
    /// <summary>
    /// Gets the number of instances of the current application.
    /// </summary>
    public int InstanceCount
    {
        get
        {
            // Counts running copies of the application at the moment of the call, so the value can
            // change between reads.
            return (int)Dispatcher2.Invoke("\uE14F", new object[] { this });
        }
    }

    /// <summary>
    /// Gets application usage model.
    /// </summary>
    /// <param name="context">The license context for which application usage will be determined.</param>
    public string GetLicenseUsageMode(ILicenseContext context)
    {
        // The usage mode depends on the given context, so different contexts can yield different
        // modes.
        return (string)Dispatcher2.Invoke("\uE150", new object[] { this, context });
    }
}
