/// <summary>
/// Reports runtime environment facts to the licensing layer, mostly by forwarding to
/// ApplicationInfo. Virtual-machine facts come from one VirtualMachineDetector, created on first
/// use and reused by later reads.
/// </summary>
internal sealed class EnvironmentInformation : Torsavex.Licensing.IEnvironmentInformation
{
    private VirtualMachineDetector detector;
    public bool IsVirtualEnvironment
    {
        get
        {
            return Detector.IsVirtualMachine;
        }
    }
    public string VirtualEnvironment
    {
        get
        {
            return Detector.VirtualMachineName;
        }
    }
    public bool IsSystemClockRollback
    {
        get
        {
            // A null DateTime? is passed, so no reference time is given to the rollback check.
            return ApplicationInfo.IsClockRolledBack(default(System.Nullable<System.DateTime>));
        }
    }
    public string ApplicationName
    {
        get
        {
            // Returns the same value as ProcessName.
            return ApplicationInfo.ProcessName;
        }
    }
    public string ProcessName
    {
        get
        {
            return ApplicationInfo.ProcessName;
        }
    }
    public int InstanceCount
    {
        get
        {
            return ApplicationInfo.InstanceCount;
        }
    }
    public string ApplicationVersion
    {
        get
        {
            return ApplicationInfo.ApplicationVersion;
        }
    }
    public bool Is64BitProcess
    {
        get
        {
            return System.Environment.Is64BitProcess;
        }
    }

    internal VirtualMachineDetector Detector
    {
        get
        {
            if (detector == null) {
                // CompareExchange stores the new detector only if the field is still null, so
                // racing first reads all return one shared instance and any extra detector is
                // dropped.
                System.Threading.Interlocked.CompareExchange<VirtualMachineDetector>(ref detector, new VirtualMachineDetector(), null);
            }
            return detector;
        }
    }

    public string GetLicenseUsageMode(Torsavex.Licensing.ILicenseContext context)
    {
        if (context != null) {
            return context.ContextName;
        }
        // With no context the mode is an empty string, not null.
        return string.Empty;
    }
}
