using System;
using System.Diagnostics;
using System.IO;

namespace Torsavex.Licensing
{
  /// <summary>
  /// Checks the environment the application runs in: a hypervisor and the system clock.
  /// </summary>
  internal abstract class ApplicationData
  {
    public bool IsVirtualEnvironment
    {
      get
      {
        return VirtualEnvironment != null;
      }
    }

    public string VirtualEnvironment
    {
      get
      {
        return File.Exists("/sys/hypervisor/type") ? File.ReadAllText("/sys/hypervisor/type").Trim() : null;
      }
    }

    public bool IsSystemClockRollback
    {
      get
      {
        return DateTime.Now < Process.GetCurrentProcess().StartTime;
      }
    }
  }
}
