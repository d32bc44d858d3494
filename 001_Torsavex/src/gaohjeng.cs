/*
 * Implements IEnvironmentInformation. Application name, process name, instance count and version
 * are read directly from static members of gaohjekf, and Is64BitProcess comes from the runtime.
 * The remaining members pass this instance to gaohjexx.ioqrfqgq and cast the result.
 */
using System;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class gaohjeng : IEnvironmentInformation
{
    private gaohjekn cachedInfo;

    public bool IsVirtualEnvironment => (bool)gaohjexx.ioqrfqgq(4666324, null, this, null);

    public string VirtualEnvironment => (string)gaohjexx.ioqrfqgq(4665550, null, this, null);

    public bool IsSystemClockRollback => (bool)gaohjexx.ioqrfqgq(4665802, MethodBase.GetCurrentMethod(), this, null);

    /// <summary>
    /// ApplicationName and ProcessName both return the same gaohjekf.dkroffys value, so they can
    /// never differ.
    /// </summary>
    public string ApplicationName => gaohjekf.dkroffys;

    public string ProcessName => gaohjekf.dkroffys;

    public int InstanceCount => gaohjekf.dkroffyu;

    public string ApplicationVersion => gaohjekf.dkroffyt;

    public bool Is64BitProcess => Environment.Is64BitProcess;

    internal gaohjekn evrisnaq => (gaohjekn)gaohjexx.ioqrfqgq(4667128, null, this, null);

    public string GetLicenseUsageMode(ILicenseContext context)
    {
        return (string)gaohjexx.ioqrfqgq(4666955, null, this, new object[1] { context });
    }
}
