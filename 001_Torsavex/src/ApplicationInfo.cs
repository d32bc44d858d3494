/*
 * Keeps a per-assembly usage record in an isolated store and a lazily resolved host name. The
 * static constructor hashes the executing assembly's full name into a Guid and formats it as the
 * store key. When Load reports success, it stamps the current UTC ticks if none are recorded and
 * increments the count. UsageRecord is a struct, so it is read into a local, changed, then
 * assigned back to Value.
 */
using System;
using System.Diagnostics;
using System.Reflection;

internal sealed class ApplicationInfo
{
    private static readonly IsolatedStore<UsageRecord> UsageStore;
    private static string hostName;

    public static string HostName
    {
        get
        {
            // Resolved once and cached; if GetHostName throws, the string-table fallback is cached
            // instead, so later reads never retry.
            if (hostName == null)
            {
                try
                {
                    hostName = GetHostName();
                }
                catch (Exception)
                {
                    hostName = StringTable3.GetString(7443);
                }
            }

            return hostName;
        }
    }

    public static int LaunchCount
    {
        get
        {
            return UsageStore.Value.Count;
        }
    }

    public static DateTime FirstUseTime
    {
        get
        {
            return new DateTime(
                UsageStore.Value.LastUsedTicks);
        }
    }

    static ApplicationInfo()
    {
        var tAssemblyId = DataHelpers.CreateGuidFromString(
            Assembly.GetExecutingAssembly().FullName);

        UsageStore =
            new IsolatedStore<UsageRecord>(
                tAssemblyId.ToString(StringTable3.GetString(7531)));
        var loaded = UsageStore.Load();

        if (loaded)
        {
            var tLocal = UsageStore.Value;

            // Zero means no time has been recorded, so the first successful load fixes the value
            // FirstUseTime later reports.
            if (tLocal.LastUsedTicks == 0)
            {
                tLocal.LastUsedTicks = DateTime.UtcNow.Ticks;
            }

            tLocal.Count += 1;
            UsageStore.Value = tLocal;
        }
    }

    private static string GetHostName()
    {
        string result = null;

        try
        {
            var tmp = Process.GetCurrentProcess();
            if (tmp != null)
                result = tmp.ProcessName;
        }
        catch
        {
        }

        // Falls back in order: process name, then the assembly's simple name, then the app
        // domain's friendly name.
        if (result == null)
        {
            var assembly = Assembly.GetExecutingAssembly();
            if (assembly != null)
                result = new AssemblyName(assembly.FullName).Name;
        }

        if (result == null)
        {
            result = AppDomain.CurrentDomain.FriendlyName;
        }

        return result;
    }

    private struct UsageRecord
    {
        private long lastUsedTicks;
        private int count;

        public long LastUsedTicks
        {
            get { return lastUsedTicks; }
            set { lastUsedTicks = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }
    }
}
