using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace Org.BouncyCastle.Utilities.IO.Pem
{
    internal sealed class ProcessInfo
    {
        private static readonly xcjfowjz<StartupState> sharedState;
        private static string processName;
        private static string appVersion;

        public static string ProcessName
        {
            get
            {
                if (processName == null)
                {
                    Interlocked.CompareExchange(ref processName, GetProcessName(), null);
                }
                return processName;
            }
        }

        public static string AppVersion
        {
            get
            {
                if (appVersion == null)
                {
                    Interlocked.CompareExchange(ref appVersion, GetAssemblyVersion(), null);
                }
                return appVersion;
            }
        }

        public static int InstanceCount
        {
            get
            {
                int count = sharedState.ljnsaybd.StartCount;

                if (count == 0)
                {
                    try
                    {
                        count = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length;
                    } catch (Exception)
                    { }
                }

                return count;
            }
        }

        public static DateTime FirstStartTime
        {
            get
            {
                return new DateTime(sharedState.ljnsaybd.FirstStartTicks, DateTimeKind.Utc);
            }
        }

        static ProcessInfo()
        {
            try
            {
                sharedState = new xcjfowjz<StartupState>(xcjfowhb.ujfhqgsc(Assembly.GetExecutingAssembly().FullName));
                if (sharedState.ukntbojv())
                {
                    sharedState.ukntbojx(state =>
                    {
                        if (state.FirstStartTicks == 0)
                            state.FirstStartTicks = DateTime.UtcNow.Ticks;
                        ++state.StartCount;
                        return state;
                    });
                }
            }
            catch (Exception)
            { }
        }

        public static bool HasActivityAfter(DateTime? date = null)
        {
            if (date == null)
                date = DateTime.Today;
            var threshold = date.Value.Date.Add(new TimeSpan(23, 59, 59));
            try
            {
                if (Directory.GetLastAccessTime(Path.GetTempPath()) > threshold)
                    return true;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    var rootKey = new EventLog("System");
                    int count = 0;
                    for (int i = rootKey.Entries.Count - 1; i >= 0; i--)
                    {
                        if (rootKey.Entries[i].TimeGenerated > threshold)
                            return true;
                        if (count++ > 100)
                            break;
                    }
                }
                else
                {
                    string[] rootDirs = { "/var/log/" };
                    for (var i = 0; i < rootDirs.Length; i++)
                    {
                        var dir = rootDirs[i];
                        if (Directory.Exists(dir))
                        {
                            var files = Directory.GetFiles(dir);
                            for (var j = 0; j < files.Length; j++)
                            {
                                var file = files[j];
                                try
                                {
                                    var fileInfo = new FileInfo(file);
                                    if (fileInfo.LastAccessTime > threshold)
                                        return true;
                                }
                                catch (Exception)
                                { }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        private static string GetProcessName()
        {
            string name = null;
            try
            {
                var process = Process.GetCurrentProcess();
                if (process != null)
                {
                    name = process.ProcessName;
                }
            }
            catch (Exception)
            {
            }
            if (name == null)
            {
                var execAssembly = Assembly.GetExecutingAssembly();
                if (execAssembly != null)
                {
                    var assemblyName = new AssemblyName(execAssembly.FullName);
                    name = assemblyName.Name;
                }
            }
            if (name == null)
            {
                // No luck let's take domain
                name = AppDomain.CurrentDomain.FriendlyName;
            }
            return name;
        }

        private static string GetAssemblyVersion()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                assembly = Assembly.GetExecutingAssembly();
            }
            if (assembly != null)
            {
                var versions = (AssemblyFileVersionAttribute[])assembly.GetCustomAttributes(
                    typeof(AssemblyFileVersionAttribute), false);
                if (versions != null && versions.Length > 0)
                {
                    return versions[0].Version;
                }
                var informationalVersions = (AssemblyInformationalVersionAttribute[])assembly.GetCustomAttributes(
                     typeof(AssemblyInformationalVersionAttribute), false);
                if (informationalVersions != null && informationalVersions.Length > 0)
                {
                    return informationalVersions[0].InformationalVersion;
                }
            }
            try
            {
                // Another fallback option
                return Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion;
            }
            catch (Exception)
            { }
            return string.Empty;
        }

        internal struct StartupState
        {
            private long firstStartTicks;
            private int startCount;

            public long FirstStartTicks
            {
                get
                {
                    return firstStartTicks;
                }
                set
                {
                    firstStartTicks = value;
                }
            }

            public int StartCount
            {
                get
                {
                    return startCount;
                }
                set
                {
                    startCount = value;
                }
            }
        }
    }
}
