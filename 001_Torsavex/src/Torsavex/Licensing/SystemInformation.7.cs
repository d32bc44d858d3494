using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides the system information for the current system.
    /// </summary>
    internal sealed class SystemInformation : ISystemInformation
    {
        // Private data members
        private Dictionary<string, string> CachedWmiInfo;

        /// <summary>
        /// Gets details about the operating system on which the instance of this class is currently running.
        /// </summary>
        public string OperatingSystem => CORE_GetOperatingSystem();

        /// <summary>
        /// Gets the computer system name associated with the instance of this class.
        /// </summary>
        public string SystemName => Environment.MachineName;

        /// <summary>
        /// Gets the UUID of the computer system associated with the instance of this class.
        /// </summary>
        public string SystemUuid => CORE_GetSystemUuid();

        /// <summary>
        /// Gets the computer system manufacturer associated with the instance of this class.
        /// </summary>
        public string SystemManufacturer => CORE_GetSystemManufacturer();

        /// <summary>
        /// Gets the name of the computer system product associated with the instance of this class.
        /// </summary>
        public string SystemProductName => CORE_GetSystemProductName();

        /// <summary>
        /// Gets the total amount of installed physical memory (RAM) in Megabytes.
        /// </summary>
        public long TotalPhysicalMemory => CORE_GetTotalPhysicalMemory();

        /// <summary>
        /// Gets the current amount of used RAM in Megabytes.
        /// </summary>
        public long CurrentMemoryUsage => CORE_GetCurrentMemoryUsage();

        /// <summary>
        /// Gets the number of processors on the current machine.
        /// </summary>
        public int ProcessorCount => CORE_GetProcessorCount();

        /// <summary>
        /// Gets the number of logical processors on the current machine.
        /// </summary>
        public int LogicalProcessorCount => Environment.ProcessorCount;

        /// <summary>
        /// Gets the processor identifier on the current machine.
        /// </summary>
        public string ProcessorId => CORE_GetProcessorId();

        /// <summary>
        /// Gets the processor name on the current machine.
        /// </summary>
        public string ProcessorName => CORE_GetProcessorName();

        /// <summary>
        /// Gets the processor model on the current machine.
        /// </summary>
        public string ProcessorType => CORE_GetProcessorType();

        /// <summary>
        /// Gets the processor architecture on the current machine.
        /// </summary>
        public string ProcessorArchitecture => CORE_GetProcessorArchitecture();

        /// <summary>
        /// Enumerates the processor features supported on the current computer.
        /// </summary>
        public string[] ProcessorFeatures => CORE_GetProcessorFeatures();

        /// <summary>
        /// Enumerates the network cards on the current computer.
        /// </summary>
        public string[] EthernetCards => CORE_GetEthernetCards();

        /// <summary>
        /// Enumerates the disk serial numbers on the current computer.
        /// </summary>
        public string[] DiskSerialNumbers => CORE_GetDiskSerialNumbers();

        /// <summary>
        /// Gets the serial number of the motherboard on the current computer.
        /// </summary>
        public string MotherboardSerialNumber => CORE_GetMotherboardSerialNumber();

        /// <summary>
        /// Gets the serial number of the bios on the current computer.
        /// </summary>
        public string BiosSerialNumber => CORE_GetBiosSerialNumber();

        /// <summary>
        /// Gets the various properties of the display device.
        /// </summary>
        public IDictionary<string, object> DisplayProperties => CORE_GetDisplayProperties();

        // Getter properties (for caching)
        private Dictionary<string, string> CachedWmiInfo_Get => LazyInitializer.EnsureInitialized(ref CachedWmiInfo, () =>
        {
            // Built once on first use by any getter through LazyInitializer. Every later call
            // reads the same snapshot, so memory figures never refresh. If building throws, the
            // cache stays empty and the next call runs every query again.
            Dictionary<string, string> cachedWmiInfo = new Dictionary<string, string>();

            // Populate OS info
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
            {
                ManagementObjectCollection moc = mos.Get();

                foreach (ManagementObject info in moc)
                {
                    // Dictionary.Add throws on a duplicate key. If a query returns more than one
                    // object, the second Add fails and the whole cache build fails.
                    cachedWmiInfo.Add("OS_NAME", (string)info["Name"]);
                    cachedWmiInfo.Add("OS_VERSION", (string)info["Version"]);
                    cachedWmiInfo.Add("OS_MANUFACTURER", (string)info["Manufacturer"]);
                    cachedWmiInfo.Add("OS_LOCALE", (string)info["Locale"]);
                    cachedWmiInfo.Add("OS_SERIAL", (string)info["SerialNumber"]);
                }
            }

            // Populate system info
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystemProduct"))
            {
                ManagementObjectCollection moc = mos.Get();

                foreach (ManagementObject info in moc)
                {
                    // SYSTEM_NAME falls back to "Unknown" when Name is null. SYSTEM_PRODUCTNAME
                    // reads the same property with no fallback, so it can be null.
                    cachedWmiInfo.Add("SYSTEM_NAME", (string)info["Name"] ?? "Unknown");
                    cachedWmiInfo.Add("SYSTEM_UUID", (string)info["UUID"]);
                    cachedWmiInfo.Add("SYSTEM_MANUFACTURER", (string)info["Vendor"]);
                    cachedWmiInfo.Add("SYSTEM_PRODUCTNAME", (string)info["Name"]);
                    cachedWmiInfo.Add("SYSTEM_VERSION", (string)info["Version"]);
                    cachedWmiInfo.Add("SYSTEM_SERIAL", (string)info["IdentifyingNumber"]);
                }
            }

            // Populate memory info
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory"))
            {
                ManagementObjectCollection moc = mos.Get();
                ulong totalMemory = 0;

                // Capacity is summed over every installed module, in bytes. Two 8 GiB modules give
                // 17179869184.
                foreach (ManagementObject info in moc)
                    totalMemory += Convert.ToUInt64(info["Capacity"]);

                // The total is stored as whole megabytes, with integer division. 17179869184 /
                // 1048576 = 16384.
                cachedWmiInfo.Add("RAM_TOTALPHYSICAL", $"{totalMemory / (1024 * 1024)}");
            }

            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_PerfFormattedData_PerfOS_Memory"))
            {
                ManagementObjectCollection moc = mos.Get();
                // First() throws if the counter class returns no rows. AvailableMBytes is already
                // in megabytes, so it is stored without scaling.
                ulong availableMemory = Convert.ToUInt64(moc.Cast<ManagementObject>().First().Properties["AvailableMBytes"].Value);

                cachedWmiInfo.Add("RAM_AVAILABLEPHYSICAL", $"{availableMemory}");
            }

            // Populate processor info
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_Processor"))
            {
                ManagementObjectCollection moc = mos.Get();

                foreach (ManagementObject info in moc)
                {
                    // The key is fixed, so with two processor sockets the second Add throws a
                    // duplicate-key error.
                    cachedWmiInfo.Add("PROCESSOR_ID", (string)info["ProcessorID"]);
                    cachedWmiInfo.Add("PROCESSOR_NAME", (string)info["Name"]);
                }
            }

            // Populate motherboard and bios info
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_BaseBoard"))
            {
                ManagementObjectCollection moc = mos.Get();

                // The motherboard and firmware serials come from separate queries. Each one adds a
                // key only when its query returns a row.
                foreach (ManagementObject info in moc)
                    cachedWmiInfo.Add("MOTHERBOARD_SERIALNUM", (string)info["SerialNumber"]);
            }

            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS"))
            {
                ManagementObjectCollection moc = mos.Get();

                foreach (ManagementObject info in moc)
                    cachedWmiInfo.Add("BIOS_SERIALNUM", (string)info["SerialNumber"]);
            }

            // Done
            return cachedWmiInfo;
        });

        // Core implementations
        private string CORE_GetOperatingSystem() => Environment.OSVersion.ToString();
        /// <summary>
        /// The TryGetValue accessors return null when a key is absent. A key can also be present
        /// with a null value, since the WMI properties are stored as-is.
        /// </summary>
        private string CORE_GetSystemUuid() => CachedWmiInfo_Get.TryGetValue("SYSTEM_UUID", out string result) ? result : null;
        private string CORE_GetSystemManufacturer() => CachedWmiInfo_Get.TryGetValue("SYSTEM_MANUFACTURER", out string result) ? result : null;
        private string CORE_GetSystemProductName() => CachedWmiInfo_Get.TryGetValue("SYSTEM_PRODUCTNAME", out string result) ? result : null;
        /// <summary>
        /// This returns -1 if the key is absent. long.Parse works because the value was written as
        /// decimal text from a ulong.
        /// </summary>
        private long CORE_GetTotalPhysicalMemory() => CachedWmiInfo_Get.TryGetValue("RAM_TOTALPHYSICAL", out string result) ? long.Parse(result) : -1;

        private long CORE_GetCurrentMemoryUsage()
        {
            // Used memory is the total minus available, both in megabytes. For 16384 total and
            // 6000 available, this returns 10384. It returns -1 only when the available key is
            // absent.
            return CachedWmiInfo_Get.TryGetValue("RAM_AVAILABLEPHYSICAL", out string result)
                ? TotalPhysicalMemory - long.Parse(result)
                : -1;
        }

        /// <summary>
        /// This returns the logical processor count, the same value as LogicalProcessorCount.
        /// </summary>
        private int CORE_GetProcessorCount() => Environment.ProcessorCount;
        private string CORE_GetProcessorId() => CachedWmiInfo_Get.TryGetValue("PROCESSOR_ID", out string result) ? result : null;
        private string CORE_GetProcessorName() => CachedWmiInfo_Get.TryGetValue("PROCESSOR_NAME", out string result) ? result : null;
        /// <summary>
        /// This reads SYSTEM_NAME, the product Name from Win32_ComputerSystemProduct, not a
        /// processor property.
        /// </summary>
        private string CORE_GetProcessorType() => CachedWmiInfo_Get.TryGetValue("SYSTEM_NAME", out string result) ? result : null;
        private string CORE_GetProcessorArchitecture() => null;
        private string[] CORE_GetProcessorFeatures() => null;

        private string[] CORE_GetEthernetCards()
        {
            List<string> results = new List<string>();

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Each entry has the form "name" (MAC). The part in brackets is left off when the
                // physical address is empty, as with loopback.
                results.Add($"\"{ni.Name}\"{(string.IsNullOrWhiteSpace(ni.GetPhysicalAddress().ToString()) ? "" : $" ({ni.GetPhysicalAddress()})")}");
            }

            // This returns null rather than an empty array when there are no interfaces. The same
            // applies to the disk list.
            return results.Count > 0 ? results.ToArray() : null;
        }

        private string[] CORE_GetDiskSerialNumbers()
        {
            List<string> results = new List<string>();

            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive"))
            {
                foreach (ManagementObject info in mos.Get())
                    results.Add($"{(string)info["Model"]} ({(string)info["SerialNumber"]})");
            }

            return results.Count > 0 ? results.ToArray() : null;
        }

        private string CORE_GetMotherboardSerialNumber() => CachedWmiInfo_Get.TryGetValue("MOTHERBOARD_SERIALNUM", out string result) ? result : null;
        private string CORE_GetBiosSerialNumber() => CachedWmiInfo_Get.TryGetValue("BIOS_SERIALNUM", out string result) ? result : null;

        private Dictionary<string, object> CORE_GetDisplayProperties()
        {
            Dictionary<string, object> results = new Dictionary<string, object>();
            List<string> devices = new List<string>();

            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_VideoConfiguration"))
            {
                foreach (ManagementObject info in mos.Get())
                    devices.Add((string)info["Description"]);
            }

            // The value is a string array, even though the dictionary is typed to object.
            results.Add("GPU_DEVICES", devices.ToArray());
            return results;
        }
    }
}
