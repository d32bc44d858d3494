/*
 * Reads processor details for this machine through the Wmi helper, mostly by querying
 * CIM_Processor or Win32_Processor and keeping only the first returned value, with an empty string
 * when a query yields nothing. The numeric properties swallow any exception and report zero
 * instead. ProcessorVersion falls back to logical-disk volume serial numbers when no Version value
 * comes back. XCpuInfo estimates the current clock speed from performance counters and defers to
 * its base class when that gives no positive figure. Every property runs a fresh query on each
 * read, so nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace HardwareId
{
    /// <summary>
    /// Gets information about the processor(s) on this machine.
    /// </summary>
    internal sealed class CpuInfo : IProcessorInfo
    {
        /// <summary>
        /// Gets a singleton instance of the <see cref="CpuInfo"/> class.
        /// </summary>
        public static readonly IProcessorInfo Instance = new CpuInfo();

        public string Architecture
        {
            get
            {
                // Two column names are passed, but only ps[0] is returned, so at most one value
                // reaches the caller.
                var ps = Wmi.QueryValues(@"SELECT Architecture, Family FROM CIM_Processor", new[] { "Architecture", "Family" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        public string Caption
        {
            get
            {
                var ps = Wmi.QueryValues(@"SELECT Caption FROM CIM_Processor", new[] { "Caption" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        public string Description
        {
            get
            {
                var ps = Wmi.QueryValues(@"SELECT Description FROM CIM_Processor", new[] { "Description" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        public long MaximumClockSpeed
        {
            get
            {
                try
                {
                    long total = 0L;
                    // Sums MaxClockSpeed over every processor instance, so two sockets reporting
                    // 3000 each give 6000; a null value converts to 0 rather than throwing.
                    foreach (var map in Wmi.Query(@"SELECT * FROM Win32_Processor"))
                    {
                        total += Convert.ToInt64(map["MaxClockSpeed"]);
                    }
                    // Any exception during the loop discards the partial sum and the result
                    // becomes 0.
                    return total;
                }
                catch (Exception)
                {
                }
                return 0L;
            }
        }

        public long WorkingSet
        {
            get
            {
                // This is the memory working set of the current process, with
                // Environment.WorkingSet used only if no Process object is returned.
                var process = Process.GetCurrentProcess();
                if (process == null)
                    return Environment.WorkingSet;
                return process.WorkingSet64;
            }
        }

        public int NumberOfCores
        {
            get
            {
                try
                {
                    // Returns on the first processor instance, so on a multi-socket machine only
                    // that socket's count is reported, unlike MaximumClockSpeed, which adds up all
                    // instances; no instances gives 0.
                    foreach (var map in Wmi.Query(@"SELECT * FROM Win32_Processor"))
                    {
                        return Convert.ToInt32(map["NumberOfCores"]);
                    }
                }
                catch (Exception)
                {
                }
                return 0;
            }
        }

        public int NumberOfLogicalProcessors
        {
            get
            {
                try
                {
                    // Same first-instance rule as NumberOfCores, with 0 for no instances or any
                    // exception.
                    foreach (var map in Wmi.Query(@"SELECT * FROM Win32_Processor"))
                    {
                        return Convert.ToInt32(map["NumberOfLogicalProcessors"]);
                    }
                }
                catch (Exception)
                {
                }
                return 0;
            }
        }

        public string ProcessorId
        {
            get
            {
                var ps = Wmi.QueryValues(@"SELECT ProcessorId FROM Win32_Processor", new[] { "ProcessorId" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        public string Manufacturer
        {
            get
            {
                var ps = Wmi.QueryValues(@"SELECT Manufacturer FROM CIM_Processor", new[] { "Manufacturer" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        public string Name
        {
            get
            {
                var ps = Wmi.QueryValues(@"SELECT Name FROM CIM_Processor", new[] { "Name" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        /// <summary>
        /// Unlike the single-value properties, this returns every instance's value and may be an
        /// empty array.
        /// </summary>
        public string[] OtherFamilyDescription => Wmi.QueryValues(@"SELECT OtherFamilyDescription FROM CIM_Processor", new[] { "OtherFamilyDescription" });

        public string[] PartNumber => Wmi.QueryValues(@"SELECT PartNumber FROM Win32_Processor", new[] { "PartNumber" });

        public string ProcessName
        {
            get
            {
                // The current process id is concatenated into the WQL filter, and only
                // ExecutablePath is taken from the matched row, giving the running executable's
                // path or an empty string.
                var ps = Wmi.QueryValues(@"SELECT * FROM Win32_Process WHERE ProcessId = " + Environment.ProcessId, new[] { "ExecutablePath" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        public string SerialNumber
        {
            get
            {
                var ps = Wmi.QueryValues(@"SELECT SerialNumber FROM Win32_Processor", new[] { "SerialNumber" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        public string Revision
        {
            get
            {
                var ps = Wmi.QueryValues(@"SELECT Revision FROM Win32_Processor", new[] { "Revision" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        public string[] ProcessorVersion
        {
            get
            {
                var versions = Wmi.QueryValues(@"SELECT Version FROM Win32_Processor", new[] { "Version" });
                // Any non-empty Version result is returned as is; only an empty result falls
                // through to the disk-based values below.
                if (versions.Length != 0)
                    return versions;

                // The temp path's root is trimmed of separators so it matches the DeviceID form of
                // a logical disk, for example a temp folder on C:\ yields "C:".
                var systemDrive = Path.GetTempPath();
                if (systemDrive != null)
                    systemDrive = Path.GetPathRoot(systemDrive).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

                var result = new List<string>();
                foreach (var map in Wmi.Query(@"SELECT * FROM Win32_LogicalDisk"))
                {
                    // Volumes without a serial number are skipped and never appear in the result.
                    var serial = map["VolumeSerialNumber"] as string;
                    if (string.IsNullOrEmpty(serial))
                        continue;

                    var name = map["Name"] as string;
                    var deviceId = map["DeviceID"] as string;
                    // The volume holding the temp path wins and is returned alone; otherwise every
                    // non-empty serial is collected in enumeration order, and no disks gives an
                    // empty array.
                    if (string.Equals(deviceId, systemDrive, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(name, systemDrive, StringComparison.OrdinalIgnoreCase))
                    {
                        return new[] { serial };
                    }
                    result.Add(serial);
                }
                return result.ToArray();
            }
        }

        public string Stepping
        {
            get
            {
                var ps = Wmi.QueryValues(@"SELECT Stepping FROM CIM_Processor", new[] { "Stepping" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        public string SocketDesignation
        {
            get
            {
                var ps = Wmi.QueryValues(@"SELECT SocketDesignation FROM Win32_Processor", new[] { "SocketDesignation" });
                if (ps.Length == 0)
                    return string.Empty;
                return ps[0];
            }
        }

        /// <summary>
        /// Exposes all properties of the first processor instance, or an empty dictionary when the
        /// query returns none.
        /// </summary>
        public IDictionary<string, object> Information => Wmi.Query(@"SELECT * FROM Win32_Processor")
            .FirstOrDefault() ?? new Dictionary<string, object>();
    }

    /// <summary>
    /// Gets information about the processor(s) on this machine.
    /// </summary>
    internal sealed class XCpuInfo : CpuSpeedInfo
    {
        /// <summary>
        /// Scales the reported base frequency by the performance percentage: if ParseClockSpeed
        /// yields 2400 and the percentage is 125, the result is 2400 * 125 / 100 = 3000.
        /// </summary>
        protected override int QueryCurrentClockSpeed()
        {
            try
            {
                foreach (var map in Wmi.Query(@"SELECT PercentProcessorPerformance, ProcessorFrequency FROM Win32_PerfFormattedData_Counters_ProcessorInformation"))
                {
                    if (map.TryGetValue("PercentProcessorPerformance", out var vr) && map.TryGetValue("ProcessorFrequency", out var fr))
                    {
                        // Multiplying before dividing keeps the fraction, and the long product is
                        // cast back to int.
                        int l1 = (int)(ParseClockSpeed(Convert.ToString(fr)) * Convert.ToInt64(vr) / 100);
                        // Instances yielding zero or less are skipped, so the first positive
                        // estimate is returned.
                        if (l1 > 0)
                        {
                            return l1;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when no instance gave a positive value or the query threw, leaving the
            // answer to the base implementation.
            return base.QueryCurrentClockSpeed();
        }
    }
}
