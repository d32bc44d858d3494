using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Torsavex.Licensing
{
  /// <summary>
  /// The running application: its image name, version and the number of its instances.
  /// </summary>
  internal static class cwycbaoh
  {
    public static string uldatsez
    {
      get
      {
        return Path.GetFileNameWithoutExtension(Environment.ProcessPath);
      }
    }

    public static string uldatsfa
    {
      get
      {
        Assembly assembly = Assembly.GetEntryAssembly();
        return assembly == null ? string.Empty : assembly.GetName().Version.ToString(3);
      }
    }

    public static int uldatsfb
    {
      get
      {
        return Process.GetProcessesByName(uldatsez).Length;
      }
    }
  }
}
