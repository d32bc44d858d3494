/*
 * Implements IEnvironmentInformation by forwarding its properties to a lazily created kqvrbswn or
 * to static members of kqvrbswf, except process bitness, which comes from Environment, and the
 * usage mode, which comes from the given context.
 */
using System;

namespace Torsavex.Licensing;

internal sealed class EnvironmentInformation : IEnvironmentInformation
{
    private kqvrbswn virtualEnvironmentDetector;
    internal kqvrbswn VirtualEnvironmentDetector
    {
        get
        {
            if (virtualEnvironmentDetector == null)
            {
                // CompareExchange stores only the first instance, so threads racing on the first
                // read all end up sharing the same detector.
                System.Threading.Interlocked.CompareExchange(ref virtualEnvironmentDetector, new kqvrbswn(), null);
            }
            return virtualEnvironmentDetector;
        }
    }

    public bool IsVirtualEnvironment => VirtualEnvironmentDetector.turoefgf;
    public string VirtualEnvironment => VirtualEnvironmentDetector.turoefgg;
    public bool IsSystemClockRollback => kqvrbswf.vtseawmo((DateTime?)null);
    public string ApplicationName => kqvrbswf.svkxmmcc;
    public string ProcessName => kqvrbswf.svkxmmcc;
    public int InstanceCount => kqvrbswf.svkxmmce;
    public string ApplicationVersion => kqvrbswf.svkxmmcd;
    public bool Is64BitProcess => Environment.Is64BitProcess;

    public string GetLicenseUsageMode(ILicenseContext context)
    {
        // A null context yields an empty string rather than an exception.
        return context != null ? context.ContextName : string.Empty;
    }
}
