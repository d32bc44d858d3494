/*
 * Gathers hardware and operating-system details through WMI queries, for use as
 * machine-identifying and display values. Each WMI class is read into a case-insensitive
 * dictionary of property name to value. The processor, baseboard, BIOS and operating-system
 * dictionaries are filled on first use and cached, while the memory dictionary is rebuilt on every
 * access so free-memory figures stay current. Query failures are swallowed and leave empty
 * dictionaries, so public properties fall back to empty strings, zero or empty arrays. Some values
 * chain: SystemUuid falls back to ProcessorId, and the BIOS serial may be built from the
 * manufacturer, product name and SystemUuid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Management;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class SystemInformation : ISystemInformation
    {
        #region Fields

        /// <summary>
        /// Filled lazily by EnvironmentDictionary with OS version, service pack and pointer width.
        /// </summary>
        private Dictionary<string, string> _environmentDictionary;
        /// <summary>
        /// Overwritten on every MemoryDictionary access, so it holds only the latest snapshot.
        /// </summary>
        private Dictionary<string, object> _memoryDictionary;
        private Dictionary<string, object> _processorPropertyDictionary;
        private Dictionary<string, object> _baseboard;
        private Dictionary<string, object> _bios;
        private Dictionary<string, object> _systemPropertyDictionary;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the trimmed VolumeSerialNumber of the first logical disk whose volume name is
        /// 'Install'. If there is no such disk, the value is blank or the query fails, the result
        /// is an empty string.
        /// </summary>
        public string OperatingSystem
        {
            get
            {
                try
                {
                    using (var searcher = new ManagementObjectSearcher("select * from win32_logicaldisk where VolumeName = 'Install'"))
                    using (var collection = searcher.Get())
                    using (var enumerator = collection.GetEnumerator())
                    {
                        if (enumerator.MoveNext())
                        {
                            var str = enumerator.Current["VolumeSerialNumber"].ToString().Trim();
                            if (!string.IsNullOrEmpty(str))
                            {
                                return str;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                return string.Empty;
            }
        }

        public string SystemName
        {
            get
            {
                string result;
                try
                {
                    // Environment.MachineName can throw when the name cannot be read; that case
                    // gives an empty string.
                    result = Environment.MachineName;
                }
                catch (Exception)
                {
                    result = string.Empty;
                }

                return result;
            }
        }

        [SuppressMessage("Design", "CC0021:Use nameof")]
        public string SystemUuid
        {
            get
            {
                SystemPropertyDictionary.TryGetValue("UUID", out var result);
                if (result is string str && !string.IsNullOrEmpty(str))
                {
                    return str;
                }

                SystemPropertyDictionary.TryGetValue("IdentifyingNumber", out result);
                if (result is string str2 && !string.IsNullOrEmpty(str2))
                {
                    return str2;
                }

                SystemPropertyDictionary.TryGetValue("SerialNumber", out result);
                if (result is string str3 && !string.IsNullOrEmpty(str3))
                {
                    return str3;
                }

                return ProcessorId;
            }
        }

        public string SystemManufacturer
        {
            // Convert.ToString turns a stored null into an empty string, and a missing key also
            // gives an empty string.
            get { return SystemPropertyDictionary.TryGetValue("Manufacturer", out var result) ? Convert.ToString(result) : string.Empty; }
        }

        public string SystemProductName
        {
            get { return SystemPropertyDictionary.TryGetValue("Name", out var result) ? Convert.ToString(result) : string.Empty; }
        }

        public long TotalPhysicalMemory
        {
            // A missing key passes null to Convert.ToInt64, which gives 0. The value is in
            // kilobytes, as the division by 1024 in DisplayProperties assumes.
            get { return Convert.ToInt64(SystemPropertyDictionary.TryGetValue("TotalVisibleMemorySize", out var result) ? result : null); }
        }

        public long CurrentMemoryUsage
        {
            get
            {
                // The free amount is read from a freshly built memory dictionary; a missing value
                // counts as 0, so the result then equals the total.
                var freeMem = Convert.ToInt64(MemoryDictionary.TryGetValue("FreePhysicalMemory", out var free) ? free : null);
                var result = TotalPhysicalMemory - freeMem;

                return result;
            }
        }

        public int ProcessorCount
        {
            // Comes from the runtime, unlike LogicalProcessorCount, which comes from WMI.
            get { return Environment.ProcessorCount; }
        }

        public int LogicalProcessorCount
        {
            // Read from the first processor instance only; a missing value gives 0.
            get { return Convert.ToInt32(ProcessorPropertyDictionary.TryGetValue("NumberOfLogicalProcessors", out var result) ? result : null); }
        }

        public string ProcessorId
        {
            get { return ProcessorPropertyDictionary.TryGetValue("ProcessorId", out var result) ? Convert.ToString(result) : string.Empty; }
        }

        public string ProcessorName
        {
            get { return ProcessorPropertyDictionary.TryGetValue("Name", out var result) ? Convert.ToString(result) : string.Empty; }
        }

        public string ProcessorType
        {
            get { return ProcessorPropertyDictionary.TryGetValue("Description", out var result) ? Convert.ToString(result) : string.Empty; }
        }

        public string ProcessorArchitecture
        {
            // Returns the processor's Version property.
            get { return ProcessorPropertyDictionary.TryGetValue("Version", out var result) ? Convert.ToString(result) : string.Empty; }
        }

        public string[] ProcessorFeatures
        {
            // A one-element array holding ProcessorArchitecture, which is an empty string when
            // unknown.
            get { return new[] { ProcessorArchitecture }; }
        }

        /// <summary>
        /// First lists the Index of each physical network adapter, then loads each adapter's
        /// configuration and keeps its MACAddress. Adapters without a string MAC are dropped, and
        /// if the listing fails the result is an empty array.
        /// </summary>
        public string[] EthernetCards
        {
            get
            {
                var indexes = new List<string>();

                try
                {
                    var query = new ManagementObjectSearcher("select Index from win32_networkadapter where PhysicalAdapter = true");
                    foreach (var item in query.Get())
                    {
                        indexes.Add(Convert.ToString(item["Index"]));
                    }
                }
                catch (Exception)
                {
                }

                return indexes.Select(GetNetworkAdapterConfiguration)
                              .Select(c => c.TryGetValue("MACAddress", out var mac) ? mac as string : null)
                              .Where(c => !(c is null))
                              .ToArray();
            }
        }

        /// <summary>
        /// Lists disk DeviceIDs, then queries each disk for its serial; blank serials are removed
        /// and repeated ones are collapsed by Distinct.
        /// </summary>
        public string[] DiskSerialNumbers
        {
            get
            {
                var deviceIds = new List<string>();

                try
                {
                    var query = new ManagementObjectSearcher("select DeviceID from Win32_DiskDrive");
                    foreach (var item in query.Get())
                    {
                        deviceIds.Add(Convert.ToString(item["DeviceID"]));
                    }
                }
                catch (Exception)
                {
                }

                return deviceIds.Select(GetDiskSerialNumber).Where(sn => !string.IsNullOrEmpty(sn)).Distinct().ToArray();
            }
        }

        public string MotherboardSerialNumber
        {
            get { return Baseboard.TryGetValue("SerialNumber", out var result) ? Convert.ToString(result) : string.Empty; }
        }

        /// <summary>
        /// Comes from the BIOS dictionary, where a null serial or one containing "OemSer" has been
        /// replaced by a composed value.
        /// </summary>
        public string BiosSerialNumber
        {
            get { return BIOS.TryGetValue("SerialNumber", out var result) ? Convert.ToString(result) : string.Empty; }
        }

        /// <summary>
        /// Merges processor, memory and operating-system properties into a fresh dictionary, where
        /// later sources overwrite earlier keys of the same spelling. Unlike its sources this
        /// dictionary is case-sensitive, so the same name in different case gives separate entries.
        /// </summary>
        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                var result = new Dictionary<string, object>();
                var memory = MemoryDictionary;

                foreach (var pKvp in ProcessorPropertyDictionary)
                {
                    result[pKvp.Key] = pKvp.Value;
                }

                var freeMem = Convert.ToInt64(memory.TryGetValue("FreePhysicalMemory", out var free) ? free : null);
                // The operating-system loop below also writes a property under exactly this name
                // when WMI returns it, and that raw value then replaces this formatted string. The
                // memory loop's uppercase keys do not collide with it.
                result["FreePhysicalMemory"] = freeMem.ToString("N0");

                foreach (var mKvp in memory)
                {
                    result[mKvp.Key] = mKvp.Value;
                }

                foreach (var sKvp in SystemPropertyDictionary)
                {
                    result[sKvp.Key] = sKvp.Value;
                }

                // The memory dictionary is case-insensitive, so this matches the uppercase key.
                // Kilobytes / 1024 gives megabytes, and / 1024 again gives gigabytes: 16,777,216
                // kB becomes "16,384" and "16.00" under a culture with those separators.
                if (memory.TryGetValue("TotalVisibleMemorySize", out var tmKey))
                {
                    var memInMegs = Convert.ToInt64(tmKey) / 1024;

                    result["TotalPhysicalMemory"] = memInMegs.ToString("N0");
                    result["TotalPhysicalMemoryGB"] = (memInMegs / 1024d).ToString("N2");
                }

                return result;
            }
        }

        private Dictionary<string, string> EnvironmentDictionary
        {
            // Built once on first access and reused.
            get { return _environmentDictionary ?? (_environmentDictionary = CreateEnvironmentDictionary()); }
        }

        private Dictionary<string, object> MemoryDictionary
        {
            // Nothing is cached: each access runs every memory query again.
            get { return _memoryDictionary = CreateMemoryDictionary(); }
        }

        #endregion

        #region Methods

        private static Dictionary<string, string> CreateEnvironmentDictionary()
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // AddValue skips null or empty values, so an empty service pack adds no entry.
            AddValue(result, "OSVersion", Environment.OSVersion.Version.ToString());
            AddValue(result, "ServicePack", Environment.OSVersion.ServicePack);
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one.
            AddValue(result, "AddressWidth", IntPtr.Size.ToString());

            return result;
        }

        private static void AddValue(Dictionary<string, string> dict, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                dict[key] = value;
            }
        }

        private static string GetDiskSerialNumber(string deviceId)
        {
            var result = string.Empty;

            try
            {
                // Backslashes are doubled and single quotes escaped so the ID can sit inside a
                // quoted WQL string; \\.\PHYSICALDRIVE0 becomes \\\\.\\PHYSICALDRIVE0.
                var escapedId = (deviceId ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                var query = new ManagementObjectSearcher($"select * from Win32_DiskDrive where DeviceID='{escapedId}'");
                var collection = query.Get();

                using (var enumerator = collection.GetEnumerator())
                {
                    if (enumerator.MoveNext())
                    {
                        // A null SerialNumber throws here, and the catch leaves the result empty.
                        result = enumerator.Current["SerialNumber"].ToString().Trim();
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Runs one WMI query per property against the first operating-system instance; properties
        /// that fail are left out. The keys keep the uppercase spelling used here.
        /// </summary>
        private static Dictionary<string, object> CreateMemoryDictionary()
        {
            var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            AddProperties(result, "CPULOADPERCENTAGE");
            AddProperties(result, "DATAEXECUTIONPREVENTION_SUPPORTPOLICY");
            AddProperties(result, "ELAPSEDTIME");
            AddProperties(result, "FREEPAGINGFILESPACE");
            AddProperties(result, "FREEPHYSICALMEMORY");
            AddProperties(result, "FREESPACEINPAGINGFILES");
            AddProperties(result, "FREEVIRTUALMEMORY");
            AddProperties(result, "INSTALLDATE");
            AddProperties(result, "LASTBOOTUPTIME");
            AddProperties(result, "LOCALDATETIME");
            AddProperties(result, "REGISTEREDUSER");
            AddProperties(result, "SERIALNUMBER");
            AddProperties(result, "SERVICEPACKMAJORVERSION");
            AddProperties(result, "SERVICEPACKMINORVERSION");
            AddProperties(result, "SIZESTOREDINPAGINGFILES");
            AddProperties(result, "STATUS");
            AddProperties(result, "TOTALVIRTUALMEMORYSIZE");
            AddProperties(result, "TOTALVISIBLEMEMORYSIZE");
            AddProperties(result, "UPTIME");

            return result;
        }

        /// <summary>
        /// Each property has its own try, so one failing name does not stop the rest.
        /// </summary>
        private static void AddProperties(Dictionary<string, object> dict, params string[] props)
        {
            foreach (var prop in props)
            {
                try
                {
                    // Only the named property is selected, so the returned object carries just
                    // that one value.
                    var query = new ManagementObjectSearcher("select " + prop + " from win32_operatingsystem");
                    var collection = query.Get();

                    using (var enumerator = collection.GetEnumerator())
                    {
                        if (enumerator.MoveNext())
                        {
                            dict[prop] = enumerator.Current[prop];
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Caches the properties of the first win32_processor instance only. A failed query caches
        /// an empty dictionary, so it is not tried again.
        /// </summary>
        private Dictionary<string, object> ProcessorPropertyDictionary
        {
            get
            {
                if (_processorPropertyDictionary != null)
                {
                    return _processorPropertyDictionary;
                }

                var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                try
                {
                    var query = new ManagementObjectSearcher("select * from win32_processor");
                    var collection = query.Get();

                    using (var enumerator = collection.GetEnumerator())
                    {
                        if (enumerator.MoveNext())
                        {
                            foreach (var property in enumerator.Current.Properties)
                            {
                                result[property.Name] = property.Value;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                return _processorPropertyDictionary = result;
            }
        }

        private Dictionary<string, object> Baseboard
        {
            get
            {
                if (_baseboard != null)
                {
                    return _baseboard;
                }

                var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                try
                {
                    var query = new ManagementObjectSearcher("select * from win32_baseboard");
                    var collection = query.Get();

                    using (var enumerator = collection.GetEnumerator())
                    {
                        if (enumerator.MoveNext())
                        {
                            foreach (var property in enumerator.Current.Properties)
                            {
                                result[property.Name] = property.Value;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                return _baseboard = result;
            }
        }

        /// <summary>
        /// Follows the same caching as the processor dictionary, for the first win32_bios instance,
        /// and rebuilds the serial number when the reported one is null or contains "OemSer".
        /// </summary>
        private Dictionary<string, object> BIOS
        {
            get
            {
                if (_bios != null)
                {
                    return _bios;
                }

                var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                try
                {
                    var query = new ManagementObjectSearcher("select * from win32_bios");
                    var collection = query.Get();

                    using (var enumerator = collection.GetEnumerator())
                    {
                        if (enumerator.MoveNext())
                        {
                            foreach (var property in enumerator.Current.Properties)
                            {
                                result[property.Name] = property.Value;
                            }
                        }
                    }

                    if (result.TryGetValue("SERIALNUMBER", out var value))
                    {
                        if (value is null || value.ToString().Contains("OemSer"))
                        {
                            // Each text is encoded with the system default code page, converted to
                            // UTF-8, decoded again and trimmed.
                            var manufacturer = Encoding.UTF8.GetString(Encoding.Convert(Encoding.Default, Encoding.UTF8, Encoding.Default.GetBytes(SystemManufacturer))).Trim();
                            var model = Encoding.UTF8.GetString(Encoding.Convert(Encoding.Default, Encoding.UTF8, Encoding.Default.GetBytes(SystemProductName))).Trim();
                            var biosInfo = Encoding.UTF8.GetString(Encoding.Convert(Encoding.Default, Encoding.UTF8, Encoding.Default.GetBytes(result.TryGetValue("Description", out var tmDesc) ? tmDesc.ToString() : string.Empty))).Trim();
                            // Keeps the first eight characters of ReleaseDate, the yyyymmdd part
                            // of a WMI datetime such as 20200115000000.000000+000. A shorter value
                            // throws, and the catch then leaves the original serial in place.
                            var biosDate = result.TryGetValue("ReleaseDate", out var tmDate) ? tmDate.ToString().Substring(0, 8) : string.Empty;

                            // Composed as manufacturer\model\description-date-uuid. Reading
                            // SystemUuid may in turn load the processor dictionary.
                            result["SERIALNUMBER"] = string.Format("{0}\\{1}\\{2}-{3}-{4}", manufacturer, model, biosInfo, biosDate, SystemUuid);
                        }
                    }
                }
                catch (Exception)
                {
                }

                return _bios = result;
            }
        }

        /// <summary>
        /// Caches the properties of the first win32_operatingsystem instance; SystemUuid,
        /// SystemManufacturer, SystemProductName and TotalPhysicalMemory all look up here.
        /// </summary>
        private Dictionary<string, object> SystemPropertyDictionary
        {
            get
            {
                if (_systemPropertyDictionary != null)
                {
                    return _systemPropertyDictionary;
                }

                var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                try
                {
                    var query = new ManagementObjectSearcher("select * from win32_operatingsystem");
                    var collection = query.Get();

                    using (var enumerator = collection.GetEnumerator())
                    {
                        if (enumerator.MoveNext())
                        {
                            var current = enumerator.Current;
                            foreach (var property in current.Properties)
                            {
                                result[property.Name] = property.Value;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                return _systemPropertyDictionary = result;
            }
        }

        private static Dictionary<string, object> GetNetworkAdapterConfiguration(string index)
        {
            var result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            try
            {
                // Uses the same escaping as GetDiskSerialNumber, and the index is compared as a
                // quoted string.
                var escapedIndex = (index ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
                var query = new ManagementObjectSearcher("select * from win32_networkadapterconfiguration where Index = '" + escapedIndex + "'");
                var collection = query.Get();

                using (var enumerator = collection.GetEnumerator())
                {
                    if (enumerator.MoveNext())
                    {
                        foreach (var property in enumerator.Current.Properties)
                        {
                            result[property.Name] = property.Value;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        #endregion
    }
}
