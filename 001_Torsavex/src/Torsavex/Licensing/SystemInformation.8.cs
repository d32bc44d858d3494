/*
 * Reads hardware and operating-system facts by running WMI queries through SystemQueries.QueryWmi
 * and taking a named property from the first returned row. Each WMI-backed property runs a fresh
 * query on every read and nothing is cached. DisplayProperties reads most of the properties, so
 * one call to it runs sixteen WMI queries. When a class returns no rows, string members yield null
 * and numeric members yield 0. Network cards are chosen by matching their description against a
 * pattern, and disk serial numbers are trimmed and gathered from all drives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace Torsavex.Licensing
{
    /// <summary>Implementation of system environment detection.</summary>
    internal sealed class SystemInformation : ISystemInformation
    {
        /// <summary>
        /// Shared instance: the class holds no state, so a single object can serve all callers.
        /// </summary>
        public static readonly ISystemInformation Default = new SystemInformation();

        /// <inheritdoc />
        public string OperatingSystem =>
            SystemQueries.QueryWmi("Win32_OperatingSystem").Select(o => Convert.ToString(o["Caption"])).FirstOrDefault();

        /// <summary>
        /// Reports the Domain property of Win32_ComputerSystem, not its Name property.
        /// </summary>
        public string SystemName =>
            SystemQueries.QueryWmi("Win32_ComputerSystem").Select(o => Convert.ToString(o["Domain"])).FirstOrDefault();

        /// <summary>
        /// Uses the first Win32_ComputerSystemProduct row, and gives null when the query returns no
        /// rows.
        /// </summary>
        public string SystemUuid =>
            SystemQueries.QueryWmi("Win32_ComputerSystemProduct").Select(o => Convert.ToString(o["UUID"])).FirstOrDefault();

        /// <summary>
        /// Manufacturer and Model come from the same WMI class, but each read runs its own query.
        /// </summary>
        public string SystemManufacturer =>
            SystemQueries.QueryWmi("Win32_ComputerSystem").Select(o => Convert.ToString(o["Manufacturer"])).FirstOrDefault();

        public string SystemProductName =>
            SystemQueries.QueryWmi("Win32_ComputerSystem").Select(o => Convert.ToString(o["Model"])).FirstOrDefault();

        /// <summary>
        /// WMI reports this value in bytes; the result is 0 when there are no rows.
        /// </summary>
        public long TotalPhysicalMemory =>
            SystemQueries.QueryWmi("Win32_ComputerSystem").Select(o => Convert.ToInt64(o["TotalPhysicalMemory"])).FirstOrDefault();
        
        /// <summary>
        /// TotalVisibleMemorySize and FreePhysicalMemory are in kilobytes, so their difference is
        /// scaled by 1024 to get bytes. For example, 8,000,000 KB total minus 3,000,000 KB free
        /// gives 5,000,000 KB, which is 5,120,000,000 bytes. The two values come from separate
        /// queries, so they may be read at slightly different moments.
        /// </summary>
        public long CurrentMemoryUsage =>
            (SystemQueries.QueryWmi("Win32_OperatingSystem").Select(o => Convert.ToInt64(o["TotalVisibleMemorySize"])).FirstOrDefault() -
             SystemQueries.QueryWmi("Win32_OperatingSystem").Select(o => Convert.ToInt64(o["FreePhysicalMemory"])).FirstOrDefault()) * 1024;

        /// <inheritdoc />
        public int ProcessorCount =>
            SystemQueries.QueryWmi("Win32_ComputerSystem").Select(o => Convert.ToInt32(o["NumberOfProcessors"])).FirstOrDefault();

        /// <inheritdoc />
        public int LogicalProcessorCount =>
            SystemQueries.QueryWmi("Win32_ComputerSystem").Select(o => Convert.ToInt32(o["NumberOfLogicalProcessors"])).FirstOrDefault();

        /// <inheritdoc />
        public string ProcessorId =>
            SystemQueries.QueryWmi("Win32_Processor").Select(o => Convert.ToString(o["ProcessorId"])).FirstOrDefault();

        /// <inheritdoc />
        public string ProcessorName =>
            SystemQueries.QueryWmi("Win32_Processor").Select(o => Convert.ToString(o["Name"])).FirstOrDefault();

        /// <inheritdoc />
        public string ProcessorType =>
            SystemQueries.QueryWmi("Win32_Processor").Select(o => Convert.ToString(o["Description"])).FirstOrDefault();

        /// <inheritdoc />
        public string ProcessorArchitecture =>
            SystemQueries.QueryWmi("Win32_Processor").Select(o => Convert.ToString(o["Architecture"])).FirstOrDefault();

        /// <inheritdoc />
        public string[] ProcessorFeatures => new string[0];

        /// <inheritdoc />
        public string[] EthernetCards => NetworkInterface.GetAllNetworkInterfaces()
            .Where(iface => Regex.IsMatch(iface.Description, @"ethernet|wifi|wireless|802\.1*", RegexOptions.IgnoreCase))
            .Select(iface => iface.GetType().GetProperty("AdapterName")?.GetValue(iface, null) as string ?? iface.Description)
            .ToArray();

        /// <inheritdoc />
        public string[] DiskSerialNumbers => SystemQueries.QueryWmi("Win32_DiskDrive")
            .Select(rt => Convert.ToString(rt["SerialNumber"]).Trim()).ToArray();

        /// <inheritdoc />
        public string MotherboardSerialNumber =>
            SystemQueries.QueryWmi("Win32_BaseBoard").Select(o => Convert.ToString(o["SerialNumber"])).FirstOrDefault();

        /// <inheritdoc />
        public string BiosSerialNumber =>
            SystemQueries.QueryWmi("Win32_BIOS").Select(o => Convert.ToString(o["SerialNumber"])).FirstOrDefault();

        /// <inheritdoc />
        public IDictionary<string, object> DisplayProperties =>
            new Dictionary<string, object>
            {
                { "Operating System", OperatingSystem },
                { "System Name", SystemName },
                { "System Unique Id (UUID)", SystemUuid },
                { "Manufacturer", SystemManufacturer },
                { "Product", SystemProductName },
                { "Physical Memory", TotalPhysicalMemory },
                { "Memory Usage", CurrentMemoryUsage },
                { "Processor Count", ProcessorCount },
                { "Logical Processor Count", LogicalProcessorCount },
                { "Processor Id", ProcessorId },
                { "Processor Type", ProcessorType },
                { "Processor Architecture", ProcessorArchitecture },
                { "Ethernet Cards", string.Join(",", EthernetCards) },
                { "Disk Serial Numbers", string.Join(",", DiskSerialNumbers) },
                { "Motherboard Serial Number", MotherboardSerialNumber },
                { "BIOS Serial Number", BiosSerialNumber }
            };
    }
}
