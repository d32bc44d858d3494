using System;

namespace Torsavex.Licensing
{
  internal sealed partial class LinuxEnvironmentInformation : IEnvironmentInformation
  {
    private cwycbaop environmentCheck;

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

    private cwycbaop EnvironmentCheck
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
        return cwycbaoh.uldatsez;
      }
    }

    public string ProcessName
    {
      get
      {
        return cwycbaoh.uldatsez;
      }
    }

    public int InstanceCount
    {
      get
      {
        return cwycbaoh.uldatsfb;
      }
    }

    public string ApplicationVersion
    {
      get
      {
        return cwycbaoh.uldatsfa;
      }
    }

    /// <summary>
    /// Reports the bitness of the running process, not of the operating system.
    /// </summary>
    public bool Is64BitProcess
    {
      get
      {
        return Environment.Is64BitProcess;
      }
    }
  }
}
