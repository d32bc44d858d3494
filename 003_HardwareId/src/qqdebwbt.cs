/*
 * Gathers machine details by running SELECT query strings through qqdebwbq.udoaxxmw and parsing
 * each "key: value" line of the returned text. WmiQuery.Run builds the query, cleans each key and
 * value with CleanValue, and passes the pairs either to Values, which collects matching values
 * into a list, or to Properties, which fills a dictionary. Per-class dictionaries and two string
 * arrays are loaded on first read and cached in fields through Interlocked.CompareExchange. The
 * scalar properties then look up single keys in those dictionaries and return an empty string or
 * zero when a key is absent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

internal sealed class qqdebwbt : qqdebwbd
{
    /// <summary>
    /// Cached lookup results; each stays null until its property is first read, then holds
    /// whichever load result was stored first.
    /// </summary>
    private string[] _interfaceNames;
    private Dictionary<string, object> _os;
    private Dictionary<string, object> _processor;
    private Dictionary<string, object> _physicalMemory;
    private string[] _biosSerialNumbers;
    private Dictionary<string, object> _diskDrives;
    private Dictionary<string, object> _networkInterfaces;
    /// <summary>
    /// Trims surrounding whitespace, then any run of the listed leading and trailing marks rather
    /// than matched pairs: "  \"abc\"  " gives abc and "&lt;(x)&gt;" gives x, while null or empty
    /// gives an empty string.
    /// </summary>
    private static string CleanValue(string s)
    {
        if (string.IsNullOrEmpty(s)) return string.Empty;

        return s.Trim().TrimStart(new[] { '"', '<', '(' }).TrimEnd(new[] { '"', '>', ')' });
    }

    /// <summary>
    /// Returns the first value in output order for either of the two requested keys, or an empty
    /// string when neither appears.
    /// </summary>
    public string ComputerId { get { return WmiQuery.Values(qqdebwev.pgnfnahx("", 59007), new[] { qqdebwev.pgnfnahx("", 57447), qqdebwev.pgnfnahx("", 57779) }).FirstOrDefault() ?? string.Empty; } }
    public string OsName { get { object x; return OperatingSystemProperties.TryGetValue(qqdebwev.pgnfnahx("", 58190), out x) ? (string)x : string.Empty; } }
    public string ProcessorName { get { object x; return ProcessorProperties.TryGetValue(qqdebwev.pgnfnahx("", 58975), out x) ? (string)x : string.Empty; } }
    public string OsVersion { get { object x; return OperatingSystemProperties.TryGetValue(qqdebwev.pgnfnahx("", 60749), out x) ? (string)x : string.Empty; } }
    public string OsSerialNumber { get { object x; return OperatingSystemProperties.TryGetValue(qqdebwev.pgnfnahx("", 62198), out x) ? (string)x : string.Empty; } }
    /// <summary>
    /// The stored value is the cleaned text, so Convert parses it; a missing key gives 0.
    /// </summary>
    public long TotalMemory { get { object x; return OperatingSystemProperties.TryGetValue(qqdebwev.pgnfnahx("", 61859), out x) ? Convert.ToInt64(x) : 0L; } }
    /// <summary>
    /// Reads the current process working set, falling back to Environment.WorkingSet when no
    /// process object is returned.
    /// </summary>
    public long WorkingSet { get { var process = Process.GetCurrentProcess(); return process != null ? process.WorkingSet64 : Environment.WorkingSet; } }
    public int ProcessCount { get { object x; return OperatingSystemProperties.TryGetValue(qqdebwev.pgnfnahx("", 61309), out x) ? Convert.ToInt32(x) : 0; } }
    public int UserCount { get { object x; return OperatingSystemProperties.TryGetValue(qqdebwev.pgnfnahx("", 62179), out x) ? Convert.ToInt32(x) : 0; } }
    public string DiskModel { get { object x; return DiskDriveProperties.TryGetValue(qqdebwev.pgnfnahx("", 61501), out x) ? (string)x : string.Empty; } }
    public string DiskManufacturer { get { object x; return DiskDriveProperties.TryGetValue(qqdebwev.pgnfnahx("", 59972), out x) ? (string)x : string.Empty; } }
    public string DiskName { get { object x; return DiskDriveProperties.TryGetValue(qqdebwev.pgnfnahx("", 61178), out x) ? (string)x : string.Empty; } }
    public string DiskSize { get { object x; return DiskDriveProperties.TryGetValue(qqdebwev.pgnfnahx("", 60841), out x) ? (string)x : string.Empty; } }
    public string[] DiskDriveIds { get { object x; return DiskDriveProperties.TryGetValue(qqdebwev.pgnfnahx("", 59245), out x) ? new[] { (string)x } : new string[0]; } }
    /// <summary>
    /// If two threads load at once, both run LoadBiosSerialNumbers but only the first result is
    /// stored, and each caller returns that stored array.
    /// </summary>
    public string[] BiosSerialNumbers { get { if (_biosSerialNumbers == null) Interlocked.CompareExchange(ref _biosSerialNumbers, LoadBiosSerialNumbers(), null); return _biosSerialNumbers; } }
    public string[] InterfaceNames { get { if (_interfaceNames == null) Interlocked.CompareExchange(ref _interfaceNames, LoadInterfaceNames(), null); return _interfaceNames; } }
    public string MemoryCapacity { get { object x; return PhysicalMemoryProperties.TryGetValue(qqdebwev.pgnfnahx("", 62553), out x) ? (string)x : string.Empty; } }
    public string MotherboardId { get { return WmiQuery.Values(qqdebwev.pgnfnahx("", 62832), new[] { qqdebwev.pgnfnahx("", 63237) }).FirstOrDefault() ?? string.Empty; } }

    private static string[] LoadInterfaceNames()
    {
        // The fallback below runs only when this first query yields no values.
        var a = WmiQuery.Values(qqdebwev.pgnfnahx("", 62158), new[] { qqdebwev.pgnfnahx("", 62657) });
        if (a.Length != 0) return a;

        // Reduces the temp folder's root to its bare form before formatting it into the second
        // query, for example C:\ becomes C:.
        var tempPathRoot = Path.GetPathRoot(Path.GetTempPath()).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        if (WmiQuery.Properties(string.Format(qqdebwev.pgnfnahx("", 59074), tempPathRoot), new string[0]).TryGetValue(qqdebwev.pgnfnahx("", 57750), out var serialNumber))
        {
            var b = (string)serialNumber;
            // An empty result from the second query leaves a as the empty array.
            if (!string.IsNullOrEmpty(b)) a = new[] { b };
        }

        return a;
    }

    /// <summary>
    /// Each dictionary is filled by a SELECT * on its class string, so it holds every key the
    /// output reports.
    /// </summary>
    public IDictionary<string, object> OperatingSystemProperties { get { if (_os == null) Interlocked.CompareExchange(ref _os, LoadOperatingSystem(), null); return _os; } }
    private static Dictionary<string, object> LoadOperatingSystem() { return WmiQuery.Properties(qqdebwev.pgnfnahx("", 61901), new string[0]); }
    public IDictionary<string, object> ProcessorProperties { get { if (_processor == null) Interlocked.CompareExchange(ref _processor, LoadProcessor(), null); return _processor; } }
    private static Dictionary<string, object> LoadProcessor() { return WmiQuery.Properties(qqdebwev.pgnfnahx("", 62591), new string[0]); }
    public IDictionary<string, object> PhysicalMemoryProperties { get { if (_physicalMemory == null) Interlocked.CompareExchange(ref _physicalMemory, LoadPhysicalMemory(), null); return _physicalMemory; } }
    private static Dictionary<string, object> LoadPhysicalMemory() { return WmiQuery.Properties(qqdebwev.pgnfnahx("", 59816), new string[0]); }
    private static string[] LoadBiosSerialNumbers()
    {
        var result = new List<string>();
        try
        {
            // Any exception escaping the query yields an empty array.
            return WmiQuery.Values(qqdebwev.pgnfnahx("", 59169), new[] { qqdebwev.pgnfnahx("", 59577) });
        }
        catch (Exception) { }

        return result.ToArray();
    }
    public IDictionary<string, object> NetworkInterfaceProperties { get { if (_networkInterfaces == null) Interlocked.CompareExchange(ref _networkInterfaces, LoadNetworkInterfaces(), null); return _networkInterfaces; } }
    private static Dictionary<string, object> LoadNetworkInterfaces() { return WmiQuery.Properties(qqdebwev.pgnfnahx("", 59874), new string[0]); }
    public IDictionary<string, object> DiskDriveProperties { get { if (_diskDrives == null) Interlocked.CompareExchange(ref _diskDrives, LoadDiskDrives(), null); return _diskDrives; } }
    private static Dictionary<string, object> LoadDiskDrives() { return WmiQuery.Properties(qqdebwev.pgnfnahx("", 62819), new string[0]); }

    private class WmiQuery
    {
        /// <summary>
        /// Collects values for the requested keys only, line by line in output order.
        /// </summary>
        public static string[] Values(string wmiClass, params string[] propertyNames)
        {
            var result = new List<string>();

            Run(wmiClass, propertyNames, delegate (string key, object value)
            {
                // Keys must match exactly and case-sensitively; every matching line is kept, so a
                // key repeated across several result rows appears once per row.
                if (propertyNames.Contains(key)) result.Add((string)value);
            });

            return result.ToArray();
        }

        public static Dictionary<string, object> Properties(string wmiClass, params string[] propertyNames)
        {
            var result = new Dictionary<string, object>();

            Run(wmiClass, propertyNames, delegate (string key, object value)
            {
                // A repeated key overwrites the earlier one, so the last row in the output wins.
                result[key] = value;
            });

            return result;
        }

        private static void Run(string wmiClass, string[] propertyNames, Action<string, object> valueHandler)
        {
            // With no property names, the query selects every column with *.
            if (propertyNames == null || propertyNames.Length == 0) propertyNames = new[] { "*" };

            var wmiQuery = string.Format(@"SELECT {1} FROM {0}", wmiClass, string.Join(",", propertyNames));

            try
            {
                var factor = qqdebwbq.udoaxxmw(wmiQuery, 10000).Split('\n');

                for (var i = 0; i < factor.Length; i++)
                {
                    // The lazy first group splits at the first colon, so "Path: C:\x" gives key
                    // Path and value C:\x; a trailing carriage return left by the split is removed
                    // later by Trim.
                    var match = Regex.Match(factor[i], @"^(.+?):(.*)$");

                    if (match.Success)
                    {
                        var key = CleanValue(match.Groups[1].Value);
                        var value = CleanValue(match.Groups[2].Value);

                        // Lines whose key or value cleans to empty are dropped.
                        if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                            valueHandler(key, value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are traced and swallowed; pairs handled before the exception stay in
                // the caller's result.
                Trace.WriteLine(qqdebwev.pgnfnahx("", 62023), ex.ToString());
            }
        }
    }
}
