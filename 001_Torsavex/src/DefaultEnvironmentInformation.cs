using System;
using System.Runtime.Versioning;
using System.Threading;
using Torsavex.Licensing;

/// <summary>
/// The Torsavex default environment information class. Designed for machine-locked and node-locked license generation associated with physical environment data.
/// </summary>
[SupportedOSPlatform("MacOS")]
internal sealed class DefaultEnvironmentInformation : IEnvironmentInformation
{
    /// <summary>
    /// Gets a value indicating whether the application is running within a virtual environment.
    /// </summary>
    public bool IsVirtualEnvironment
    {
        get { return this.VirtualMachineInfo.tvnruykp; }
    }

    /// <summary>
    /// Gets a value describing the virtual environment that the application is running within, if applicable.
    /// </summary>
    public string VirtualEnvironment
    {
        get { return this.VirtualMachineInfo.tvnruykq; }
    }

    /// <summary>
    /// Gets a value indicating that the system clock has been rolled back.
    /// </summary>
    public bool IsSystemClockRollback
    {
        get { return efcrdmap.jmqeuupz(null); }
    }

    /// <summary>
    /// Gets the base name of the application image file.
    /// </summary>
    public string ApplicationName
    {
        get { return efcrdmap.ygaukage; }
    }

    /// <summary>
    /// Gets the module name of the main module representing the process.
    /// </summary>
    public string ProcessName
    {
        get { return efcrdmap.ygaukage; }
    }

    /// <summary>
    /// Gets an indication of the number of other instances running under the same base name of the application image file.
    /// </summary>
    public int InstanceCount
    {
        get { return efcrdmap.ygaukagg; }
    }

    /// <summary>
    /// Gets the name of the application version number formatted as (Major.Minor.[Revision]).
    /// </summary>
    public string ApplicationVersion
    {
        get { return efcrdmap.ygaukagf; }
    }

    /// <summary>
    /// Gets an indication of the application architecture.
    /// </summary>
    public bool Is64BitProcess
    {
        get { return Environment.Is64BitProcess; }
    }

    internal efcrdmax VirtualMachineInfo { get { if (this.virtualMachineInfo is null) { Interlocked.CompareExchange(ref this.virtualMachineInfo, value: new efcrdmax(), comparand: null); } return this.virtualMachineInfo; } }

    /// <summary>
    /// Returns the licensing usage mode.
    /// </summary>
    /// <param name="context">The license context to check the mode at.</param>
    /// <returns>String representation of the license usage mode.</returns>
    public string GetLicenseUsageMode(ILicenseContext context)
    {
        string ret;

        ret = (context == null) ? string.Empty : context.ContextName;
        return ret;
    }

    private efcrdmax virtualMachineInfo;
}
