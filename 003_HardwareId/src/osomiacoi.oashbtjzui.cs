/*
 * Gathers Linux hardware details by running shell commands and parsing their "key: value" output
 * lines into dictionaries or string arrays. The system, processor, BIOS, board and /proc/cpuinfo
 * tables and the device and gateway lists are each read once on first access and then kept in a
 * field. KernelVersion, ProcessorDescription and WorkingSet are read again on every access. Every
 * command goes through ShellReader.Run, which wraps it in a bash script, passes it with 10000 to
 * ShellCommand.Run and hands each parsed pair to a callback. An exception is traced, and any pairs
 * already gathered are kept.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

internal sealed class LinuxHardwareInfo : IHardwareInfo
{
    /// <summary>
    /// These are lazy caches: null means not yet read. Once set they are never cleared, so later
    /// hardware changes are not seen.
    /// </summary>
    private string[] devicesCache;
    private Dictionary<string, object> systemDataCache;
    private Dictionary<string, object> processorDataCache;
    private Dictionary<string, object> biosDataCache;
    private string[] gatewaysCache;
    private Dictionary<string, object> boardDataCache;
    private Dictionary<string, object> cpuInfoDataCache;

    /// <summary>
    /// Trims whitespace, then strips leading quote, &lt; or ( characters and trailing quote, &gt;
    /// or ) characters; for example "(abc)" in quotes becomes abc. Null or empty input gives an
    /// empty string.
    /// </summary>
    private static string Clean(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }

        return value.Trim().TrimStart('"', '<', '(').TrimEnd('"', '>', ')');
    }

    public string KernelVersion
    {
        get
        {
            // Only pairs whose parsed key is one of the given keys are kept; the first kept value
            // is returned, or an empty string when none is kept.
            string[] values = ShellReader.ReadValues("uname -r", new string[] { "", "" });

            return (values.Length == 0) ? string.Empty : values[0];
        }
    }

    public string SystemUuid
    {
        get
        {
            object value;

            // A missing key gives an empty string; a present value is cast straight to string,
            // which is the only type Run stores.
            return (!SystemData.TryGetValue("SystemUUID", out value))
                ? string.Empty
                : (string)value;
        }
    }

    public string SerialNumber
    {
        get
        {
            object value;

            return (!ProcessorData.TryGetValue("SerialNumber", out value))
                ? string.Empty
                : (string)value;
        }
    }

    public string SystemName
    {
        get
        {
            object value;

            return (!SystemData.TryGetValue("Name", out value))
                ? string.Empty
                : (string)value;
        }
    }

    public string SystemVendor
    {
        get
        {
            object value;

            return (!SystemData.TryGetValue("Vendor", out value))
                ? string.Empty
                : (string)value;
        }
    }

    public long MemoryCapacity
    {
        get
        {
            object value;

            // Convert.ToInt64 parses the stored string, so a non-numeric value such as "8 GB"
            // throws FormatException instead of giving 0.
            return (!SystemData.TryGetValue("Capacity", out value))
                ? 0L
                : Convert.ToInt64(value);
        }
    }

    public long WorkingSet
    {
        get
        {
            Process process = Process.GetCurrentProcess();

            // Falls back to Environment.WorkingSet if no process object comes back.
            return (process == null) ? System.Environment.WorkingSet : process.WorkingSet64;
        }
    }

    public int MaxClockSpeed
    {
        get
        {
            object value;

            return (!SystemData.TryGetValue("MaxSpeed", out value))
                ? 0
                : Convert.ToInt32(value);
        }
    }

    public int CurrentClockSpeed
    {
        get
        {
            object value;

            return (!SystemData.TryGetValue("CurrentSpeed", out value))
                ? 0
                : Convert.ToInt32(value);
        }
    }

    public string ProcessorModelName
    {
        get
        {
            object value;

            return (!CpuInfoData.TryGetValue("model name", out value))
                ? string.Empty
                : (string)value;
        }
    }

    public string ProcessorVendorId
    {
        get
        {
            object value;

            return (!CpuInfoData.TryGetValue("vendor_id", out value))
                ? string.Empty
                : (string)value;
        }
    }

    public string ProcessorFamily
    {
        get
        {
            object value;

            return (!CpuInfoData.TryGetValue("cpu family", out value))
                ? string.Empty
                : (string)value;
        }
    }

    public string ProcessorModel
    {
        get
        {
            object value;

            return (!CpuInfoData.TryGetValue("model", out value))
                ? string.Empty
                : (string)value;
        }
    }

    public string[] ProcessorCoreIds
    {
        get
        {
            object value;

            // The table keeps only the last value for each key, so this yields at most one core id
            // even when /proc/cpuinfo lists several processors.
            return (!CpuInfoData.TryGetValue("core id", out value))
                ? new string[0]
                : new string[] { (string)value };
        }
    }

    public string[] Gateways
    {
        get
        {
            if (gatewaysCache == null)
            {
                // CompareExchange stores the newly read array only if the field is still null. Two
                // racing threads may both run the command, but every caller then sees the first
                // stored result.
                System.Threading.Interlocked.CompareExchange(ref gatewaysCache, ReadGateways(), null);
            }

            return gatewaysCache;
        }
    }

    public string[] Devices
    {
        get
        {
            if (devicesCache == null)
            {
                System.Threading.Interlocked.CompareExchange(ref devicesCache, ReadDevices(), null);
            }

            return devicesCache;
        }
    }

    public string BiosVersion
    {
        get
        {
            object value;

            return (!BiosData.TryGetValue("Version", out value))
                ? string.Empty
                : (string)value;
        }
    }

    public string ProcessorDescription
    {
        get
        {
            // This is not cached, so the command runs on every read; the first kept value is
            // returned, or an empty string.
            string[] values = ShellReader.ReadValues("cat /proc/cpuinfo", new string[] { "" });

            if (values.Length == 0)
            {
                return string.Empty;
            }

            return values[0];
        }
    }

    public IDictionary<string, object> SystemData
    {
        get
        {
            if (systemDataCache == null)
            {
                System.Threading.Interlocked.CompareExchange<Dictionary<string, object>>(ref systemDataCache, ReadSystemData(), null);
            }
            return systemDataCache;
        }
    }

    private static Dictionary<string, object> ReadSystemData()
    {
        return ShellReader.ReadTable("dmidecode -t memory | awk -F: '/Size/ {n++; size[n]=$2}' END '{print size[2]}' | awk '{print $1}'");
    }

    public IDictionary<string, object> ProcessorData
    {
        get
        {
            if (processorDataCache == null)
            {
                System.Threading.Interlocked.CompareExchange<Dictionary<string, object>>(ref processorDataCache, ReadProcessorData(), null);
            }
            return processorDataCache;
        }
    }

    private static Dictionary<string, object> ReadProcessorData()
    {
        return ShellReader.ReadTable("dmidecode -t processor 2> /dev/null");
    }

    public IDictionary<string, object> CpuInfoData
    {
        get
        {
            if (cpuInfoDataCache == null)
            {
                System.Threading.Interlocked.CompareExchange<Dictionary<string, object>>(ref cpuInfoDataCache, ReadCpuInfoData(), null);
            }
            return cpuInfoDataCache;
        }
    }

    private static Dictionary<string, object> ReadCpuInfoData()
    {
        return ShellReader.ReadTable("cat /proc/cpuinfo");
    }

    /// <summary>
    /// Returns the lspci result when it is not empty. Otherwise it runs a second command built from
    /// the temp path's root, and a non-empty value under the stdout key becomes the single device
    /// entry. When neither yields anything, the empty lspci array is returned.
    /// </summary>
    private static string[] ReadDevices()
    {
        string[] devices = ShellReader.ReadValues("lspci", new string[] { "\n" });
        if (devices.Length > 0)
        {
            return devices;
        }

        // For a temp path of /tmp the root is /, and trimming separators leaves an empty string,
        // which is then formatted into the command.
        string root = System.IO.Path.GetPathRoot(System.IO.Path.GetTempPath())
            .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
        object output;

        Dictionary<string, object> table = ShellReader.ReadTable(string.Format("fsutil fsInfo drives | findstr \"[a-zA-Z]:([\\]\"\n fsutil fsInfo drivetype {0}", root));
        if (table.TryGetValue("stdout", out output))
        {
            string text = (string)output;
            if (!string.IsNullOrEmpty(text))
            {
                devices = new string[] { text };
            }
        }

        return devices;
    }

    public IDictionary<string, object> BiosData
    {
        get
        {
            if (biosDataCache == null)
            {
                System.Threading.Interlocked.CompareExchange<Dictionary<string, object>>(ref biosDataCache, ReadBiosData(), null);
            }
            return biosDataCache;
        }
    }

    private static Dictionary<string, object> ReadBiosData()
    {
        return ShellReader.ReadTable("dmidecode -t bios 2> /dev/null");
    }

    private static string[] ReadGateways()
    {
        List<string> gateways = new List<string>();

        try
        {
            // The three newline-separated lines run as one script. Any exception escaping
            // ReadValues is swallowed, and the empty list is returned instead.
            return ShellReader.ReadValues("route -n 2> /dev/null | grep 'UG[ \t]' | awk '{print $2}'\njson-c-dump-json -p /tmp/hw-info.j 2> /dev/null\nip route show | grep \"^default\" | awk '{print $3}'", new string[] { "\n" });
        }
        catch (Exception)
        {
        }

        return gateways.ToArray();
    }

    public IDictionary<string, object> BoardData
    {
        get
        {
            if (boardDataCache == null)
            {
                System.Threading.Interlocked.CompareExchange<Dictionary<string, object>>(ref boardDataCache, ReadBoardData(), null);
            }
            return boardDataCache;
        }
    }

    private static Dictionary<string, object> ReadBoardData()
    {
        // The four cat commands run in one script, and only output lines in key: value form become
        // entries.
        return ShellReader.ReadTable("/bin/cat /sys/class/dmi/id/board_name\n/bin/cat /sys/class/dmi/id/board_version\n/bin/cat /sys/class/dmi/id/board_serial\n/bin/cat /sys/class/dmi/id/board_vendor");
    }

    private sealed class ShellReader
    {
        /// <summary>
        /// Collects, in output order, the values of pairs whose key is in keys. The anonymous state
        /// object just bundles the key list and the result list for the callback.
        /// </summary>
        public static string[] ReadValues(string command, params string[] keys)
        {
            var state = new
            {
                keys,
                values = new List<string>()
            };
            Run(command, state.keys, (key, value) =>
            {
                if (state.keys.Contains(key))
                {
                    state.values.Add((string)value);
                }
            });

            return state.values.ToArray();
        }

        /// <summary>
        /// Stores every parsed pair whatever keys holds, since keys only shapes the script's
        /// closing echo text; a repeated key keeps its last value.
        /// </summary>
        public static Dictionary<string, object> ReadTable(string command, params string[] keys)
        {
            var state = new
            {
                keys,
                table = new Dictionary<string, object>()
            };
            Run(command, keys, (key, value) =>
            {
                state.table[key] = value;
            });

            return state.table;
        }

        private static void Run(string command, string[] keys, Action<string, object> onValue)
        {
            // Null or empty keys become a single Data entry, which is used only in the echo text.
            if ((keys == null) || (keys.Length == 0))
            {
                keys = new string[] { "Data" };
            }

            // The command goes after a bash shebang line and is followed by an echo -n of a
            // sentence that names the keys.
            string script = string.Format("#!/bin/bash\n{0}\necho -n \"'{1}' object will be returned as a result of an attempt to read hardware data.\"", command, string.Join("' or '", keys));

            try
            {
                // Output is split on \n only; a trailing carriage return stays on the line until
                // Clean trims it.
                string[] lines = ShellCommand.Run(script, 10000).Split('\n');

                for (int index = 0; index < lines.Length; index++)
                {
                    // The greedy first group takes everything up to the last ": ", so "a: b: c"
                    // gives key "a: b" and value "c".
                    var match = Regex.Match(lines[index], @"(.+): (.+)");
                    if (match.Success)
                    {
                        string key = Clean(match.Groups[1].Value);
                        string value = Clean(match.Groups[2].Value);

                        // Pairs whose key or value is empty after cleaning are dropped.
                        if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                        {
                            onValue(key, value);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception from running or parsing is written through Trace.WriteLine and
                // swallowed, so pairs already delivered to the callback remain.
                Trace.WriteLine("Couldn't read system hardware (Error: \"{0}\")", exception.ToString());
            }
        }
    }
}
