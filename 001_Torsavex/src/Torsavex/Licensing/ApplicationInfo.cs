using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Torsavex.Licensing
{
  /// <summary>
  /// The running application: its image name, version and the number of its instances.
  /// </summary>
  internal static class ApplicationInfo
  {
    public static string Name
    {
      get
      {
        return Path.GetFileNameWithoutExtension(Environment.ProcessPath);
      }
    }

    public static string Version
    {
      get
      {
        Assembly assembly = Assembly.GetEntryAssembly();
        return assembly == null ? string.Empty : assembly.GetName().Version.ToString(3);
      }
    }

    public static int InstanceCount
    {
      get
      {
        return Process.GetProcessesByName(Name).Length;
      }
    }
  }
}
