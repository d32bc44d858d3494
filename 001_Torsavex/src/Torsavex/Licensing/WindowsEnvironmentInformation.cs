/*
 * Serves IEnvironmentInformation by handing the virtual-environment and clock-rollback checks to a
 * DefaultEnvironmentCheck that is created on demand. Application name, version and instance count
 * are read from ApplicationInfo, and process bitness is read from Environment.
 */
using System;

namespace Torsavex.Licensing
{
  internal sealed partial class WindowsEnvironmentInformation : IEnvironmentInformation
  {
    private ApplicationData environmentCheck;

    public bool IsVirtualEnvironment
    {
      get
      {
        return EnvironmentCheck.IsVirtualEnvironment;
      }
    }

    public string VirtualEnvironment
    {
      get
      {
        return EnvironmentCheck.VirtualEnvironment;
      }
    }

    public bool IsSystemClockRollback
    {
      get
      {
        return EnvironmentCheck.IsSystemClockRollback;
      }
    }

    /// <summary>
    /// Creates the check on its first use and reuses it afterward, so all three check properties
    /// read the same instance.
    /// </summary>
    private ApplicationData EnvironmentCheck
    {
      get
      {
        return environmentCheck ?? (environmentCheck = new DefaultEnvironmentCheck());
      }
    }

    public string ApplicationName
    {
      get
      {
        return ApplicationInfo.Name;
      }
    }

    /// <summary>
    /// Returns ApplicationInfo.Name, the same value that ApplicationName gives.
    /// </summary>
    public string ProcessName
    {
      get
      {
        return ApplicationInfo.Name;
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
        return ApplicationInfo.Version;
      }
    }

    public bool Is64BitProcess
    {
      get
      {
        return Environment.Is64BitProcess;
      }
    }
  }
}
