/*
 * Gives licensing code facts about the running process and its host. Each property forwards to
 * ProcessEnvironment, to Environment, or to a virtual-environment detector that is created on
 * first use and then kept in a field. The detector is the only state this class holds, and the
 * properties can be read in any order.
 */
using System;
using Torsavex.Licensing;

internal sealed class EnvironmentInformation : IEnvironmentInformation
{
    private VirtualEnvironmentDetector virtualEnvironmentDetector;

    public bool IsVirtualEnvironment
    {
        get
        {
            return Detector.IsVirtual;
        }
    }

    public string VirtualEnvironment
    {
        get
        {
            return Detector.Name;
        }
    }

    public bool IsSystemClockRollback
    {
        get
        {
            // A null argument is passed, so the check runs with whatever default
            // ProcessEnvironment applies.
            return ProcessEnvironment.IsClockRollback(null);
        }
    }

    public string ApplicationName
    {
        get
        {
            return ProcessEnvironment.ApplicationName;
        }
    }

    public string ProcessName
    {
        get
        {
            return ProcessEnvironment.ApplicationName;
        }
    }

    public int InstanceCount
    {
        get
        {
            return ProcessEnvironment.InstanceCount;
        }
    }

    public string ApplicationVersion
    {
        get
        {
            return ProcessEnvironment.ApplicationVersion;
        }
    }

    public bool Is64BitProcess
    {
        get
        {
            return Environment.Is64BitProcess;
        }
    }

    internal VirtualEnvironmentDetector Detector
    {
        get
        {
            // Lazy creation: if threads race, CompareExchange stores only the first instance, the
            // losers' instances are dropped, and every caller returns the stored one.
            if (virtualEnvironmentDetector == null)
            {
                global::System.Threading.Interlocked.CompareExchange<VirtualEnvironmentDetector>(ref virtualEnvironmentDetector, new WmiVirtualEnvironmentDetector(), null);
            }
            return virtualEnvironmentDetector;
        }
    }

    public string GetLicenseUsageMode(ILicenseContext context)
    {
        if (context != null)
        {
            return context.ContextName;
        }
        // A null context yields an empty string rather than null.
        return string.Empty;
    }
}
