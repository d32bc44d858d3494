/*
 * Collects operating-system and hardware facts by running shell commands through CommandRunner and
 * parsing their text or XML output into dictionaries. Most public properties read from one of
 * several lazily built caches: a string map merged from four list-style commands, a map built from
 * a video-controller XML query, and object maps from a Win32_Processor select run with different
 * column lists. Each cache is filled on its first read and then kept for the life of the instance.
 * A few properties (host name, architecture, network addresses, disk serials) run their command
 * again on every read. Failed commands and absent keys mostly yield empty strings, empty arrays,
 * zero or an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    internal sealed class SystemInformation : ISystemInformation
    {
        /// <summary>
        /// Backing stores for the lazy properties further down; each stays null until its property
        /// is first read, and once set it is never replaced.
        /// </summary>
        Dictionary<string, string> _cachedSystemInformation;
        Dictionary<string, object> _cachedDisplayInformation;
        Dictionary<string, object> _cachedComputerSystemInformation;
        Dictionary<string, object> _cachedSerialInformation;
        Dictionary<string, object> _cachedBaseboardInformation;
        Dictionary<string, object> _cachedProcessorInformation;

        public string OperatingSystem
        {
            get
            {
                // Keys are tried in priority order, so a product name wins over the generic
                // name-plus-version pair, and "ntOSProductName" wins over "osProductName".
                string osName;
                if (_systemInformation.TryGetValue("ntOSProductName", out osName))
                    return osName;
                if (_systemInformation.TryGetValue("osProductName", out osName))
                    return osName;
                string osVersion;
                // Both parts must be present; with only one of them the property falls through to
                // the empty string.
                if (_systemInformation.TryGetValue("osName", out osName) && _systemInformation.TryGetValue("osVersion", out osVersion))
                    return $@"{osName} {osVersion}";

                return string.Empty;
            }
        }

        public string SystemName
        {
            get
            {
                try
                {
                    // Runs the command on every read; Trim strips the trailing newline of the
                    // command output, and any exception from the runner yields an empty string.
                    return CommandRunner.Execute("hostname", 10000).Trim();
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        public string SystemUuid
        {
            get
            {
                object processorArchitecture;
                if (_computerSystemInformation.TryGetValue("uuid", out processorArchitecture))
                    return Convert.ToString(processorArchitecture);
                return string.Empty;
            }
        }
        public string SystemManufacturer
        {
            get
            {
                object processorArchitecture;
                if (_computerSystemInformation.TryGetValue("manufacturer", out processorArchitecture))
                    return Convert.ToString(processorArchitecture);
                return string.Empty;
            }
        }
        public string SystemProductName
        {
            get
            {
                object processorArchitecture;
                if (_computerSystemInformation.TryGetValue("productName", out processorArchitecture))
                    return Convert.ToString(processorArchitecture);
                return string.Empty;
            }
        }

        public long TotalPhysicalMemory
        {
            get
            {
                long totalPhysicalMemory;
                string osUtilization;
                // The parsed figure is multiplied by 1024, treating it as a count of 1024-byte
                // units: "8388608" becomes 8589934592. A missing key or non-numeric text gives 0.
                if (_systemInformation.TryGetValue("totalVirtualMemorySize", out osUtilization) && long.TryParse(osUtilization, out totalPhysicalMemory))
                    return totalPhysicalMemory * 1024L;

                return 0L;
            }
        }

        public long CurrentMemoryUsage
        {
            get
            {
                long currentMemoryUsage;
                string osUtilization;
                // Used memory is derived as total minus free, with free also scaled by 1024. For a
                // total of 8589934592 and "4194304" free, the result is 8589934592 - 4294967296 =
                // 4294967296.
                if (_systemInformation.TryGetValue("freeVirtualMemory", out osUtilization) && long.TryParse(osUtilization, out currentMemoryUsage))
                    return TotalPhysicalMemory - currentMemoryUsage * 1024L;

                return 0L;
            }
        }

        public int ProcessorCount
        {
            get
            {
                int cpuCount;
                string osUtilization;
                // The string map is consulted first; only when that key is missing or unparsable
                // does it fall back to the processor query cache.
                if (_systemInformation.TryGetValue("activeProcessors", out osUtilization) && int.TryParse(osUtilization, out cpuCount))
                    return cpuCount;

                object processorCount;
                if (_processorInformation.TryGetValue("processorCount", out processorCount))
                    return Convert.ToInt32(processorCount);

                return 0;
            }
        }

        public int LogicalProcessorCount
        {
            get
            {
                // Returns the same figure as ProcessorCount, so the two properties never differ.
                return ProcessorCount;
            }
        }

        public string ProcessorId
        {
            get
            {
                object processorId;
                if (_processorInformation.TryGetValue("processorId", out processorId))
                    return Convert.ToString(processorId);
                return string.Empty;
            }
        }

        public string ProcessorName
        {
            get
            {
                string processorName;
                if (_systemInformation.TryGetValue("processorName", out processorName))
                    return processorName;
                return string.Empty;
            }
        }

        public string ProcessorType
        {
            get
            {
                string processorType;
                if (_systemInformation.TryGetValue("processorType", out processorType))
                    return processorType;
                return string.Empty;
            }
        }

        public string ProcessorArchitecture
        {
            get
            {
                try
                {
                    // Like SystemName, this runs a fresh command each time and is not cached.
                    return CommandRunner.Execute("uname -m", 10000).Trim();
                }
                catch (Exception)
                {
                }

                return string.Empty;
            }
        }
        public string[] ProcessorFeatures
        {
            get
            {
                string processFeatures;
                if (_systemInformation.TryGetValue("processorFeatures", out processFeatures))
                    return processFeatures.Split(' ');
                return new string[0];
            }
        }
        public string[] EthernetCards
        {
            get
            {
                var ethernetCards = new List<string>();

                try
                {
                    // The outer group repeats, matching either a MAC-shaped address or any one
                    // character, so a single match spans the whole output while the named group
                    // records every address it passed. Output containing "aa:bb:cc:dd:ee:ff" and
                    // "11-22-33-44-55-66" yields both, in order.
                    var mac = Regex.Match(CommandRunner.Execute("processorType", 10000), @"(?:(?<Mac>(?:[0-9A-Fa-f]{2}[:-]){5}[0-9A-Fa-f]{2})|[\s\S])+");
                    if (mac.Success)
                    {
                        var macCapture = mac.Groups["Mac"];
                        if (macCapture != null)
                        {
                            // Captures holds one entry per repetition where the Mac branch
                            // matched, which is why it is walked instead of reading the group's
                            // Value, which would keep only the last address.
                            foreach (Capture capture in macCapture.Captures)
                                ethernetCards.Add(capture.Value);
                        }
                    }
                }
                catch (Exception)
                {
                }

                return ethernetCards.ToArray();
            }
        }
        public string[] DiskSerialNumbers
        {
            get
            {
                var diskSerialNumbers = new List<string>();

                try
                {
                    var getDisks = CommandRunner.Execute("wmic diskdrive get SerialNumber /format:list", 10000);
                    if (!string.IsNullOrEmpty(getDisks))
                    {
                        // Lines are split on '\n' only; any '\r' left at line ends is absorbed by
                        // the pattern, since \S+ stops before it.
                        var lines = getDisks.Split('\n');
                        for (var index = 0; index < lines.Length; index++)
                        {
                            // Only the first run of non-space characters after the equals sign is
                            // kept, so a serial containing spaces is cut at the first space, and
                            // lines with an empty value do not match at all.
                            var disk = Regex.Match(lines[index], @"^\s*SerialNumber\s*=\s*(?<SerialNumber>\S+)");
                            if (disk.Success)
                            {
                                var diskCapture = disk.Groups["SerialNumber"];
                                if (diskCapture != null)
                                {
                                    foreach (Capture capture in diskCapture.Captures)
                                        diskSerialNumbers.Add(capture.Value);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                return diskSerialNumbers.ToArray();
            }
        }
        public string MotherboardSerialNumber
        {
            get
            {
                object serialNumber;
                if (_baseboardInformation.TryGetValue("serialNumber", out serialNumber))
                    return Convert.ToString(serialNumber);

                return string.Empty;
            }
        }
        public string BiosSerialNumber
        {
            get
            {
                object serialNumber;
                if (_serialInformation.TryGetValue("serialNumber", out serialNumber))
                    return Convert.ToString(serialNumber);

                return string.Empty;
            }
        }
        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                object displayProperties;
                // Returns the stored entry only when it is a dictionary; otherwise each read hands
                // back a new empty dictionary, so changes to that result are not kept.
                if (_displayInformation.TryGetValue("driverProperties", out displayProperties) && displayProperties is IDictionary<string, object>)
                    return (IDictionary<string, object>)displayProperties;

                return new Dictionary<string, object>();
            }
        }

        Dictionary<string, string> _systemInformation
        {
            get
            {
                // Double-checked lazy set: two threads may both run the initializer, but
                // CompareExchange stores only the first result and every caller then returns that
                // same stored instance.
                if (_cachedSystemInformation == null)
                    Interlocked.CompareExchange(ref _cachedSystemInformation, InitializeSystemInformation(), null);
                return _cachedSystemInformation;
            }
        }

        /// <summary>
        /// The four commands run in this order and write into one map, so a key reported by a later
        /// command overwrites the value from an earlier one.
        /// </summary>
        static Dictionary<string, string> InitializeSystemInformation()
        {
            var categories = new Dictionary<string, string>();
            FillSystemInformation(categories, "wmic os get /format:list", @"^\s*([^=]+?)\s*=\s*(.*?)\s*$");
            // This pattern splits at the first colon, so keys cannot hold a colon but values such
            // as times or paths keep theirs.
            FillSystemInformation(categories, "systeminfo /fo list", @"^\s*([^:]+?)\s*:\s*(.*?)\s*$");
            // This pattern takes the first non-space token as the key and the rest of the line as
            // the value, for output laid out as columns.
            FillSystemInformation(categories, "wmic cpu get Architecture,Caption,Description,DeviceID,Manufacturer,MaxClockSpeed,Name /format:list", @"^\s*(\S+)\s+(.+?)\s*$");
            FillSystemInformation(categories, "wmic computersystem get /format:list", @"^\s*([^=]+?)\s*=\s*(.*?)\s*$");
            return categories;
        }

        /// <summary>
        /// Parses each output line with the given pattern, where group 1 is the key and group 2 the
        /// value, and writes the pair into the shared map, replacing any earlier value for that
        /// key.
        /// </summary>
        static void FillSystemInformation(Dictionary<string, string> categories, string commandLine, string pattern)
        {
            try
            {
                var systemInformationText = CommandRunner.Execute(commandLine, 10000);
                if (!string.IsNullOrEmpty(systemInformationText))
                {
                    var symbols = systemInformationText.Split('\n');
                    for (var index = 0; index < symbols.Length; index++)
                    {
                        var m = Regex.Match(symbols[index], pattern);
                        if (m.Success)
                        {
                            var key = ClearQuotationMarks(m.Groups[1].Value);
                            var value = ClearQuotationMarks(m.Groups[2].Value);
                            // Lines whose key or value is empty after cleanup are dropped, so
                            // blank list entries never clear an earlier value.
                            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                                categories[key] = value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failing command is logged and skipped; pairs already added by it stay in the
                // map, and the following commands still run.
                Trace.WriteLine("System information query failed", ex.ToString());
            }
        }

        /// <summary>
        /// Trims whitespace, then any leading '"', '&lt;' or '(' and any trailing '"', '&gt;' or
        /// ')': "\"&lt;Intel&gt;\"" becomes Intel. Null or empty input gives the empty string.
        /// </summary>
        static string ClearQuotationMarks(string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            return str.Trim().TrimStart('"', '<', '(').TrimEnd('"', '>', ')');
        }

        Dictionary<string, object> _displayInformation
        {
            get
            {
                if (_cachedDisplayInformation == null)
                    Interlocked.CompareExchange(ref _cachedDisplayInformation, InitializeDisplayInformation(), null);
                return _cachedDisplayInformation;
            }
        }

        static Dictionary<string, object> InitializeDisplayInformation()
        {
            var categories = new Dictionary<string, object>();
            FillXmlProperties(categories, new[] { "Name", "DriverVersion", "VideoProcessor", "AdapterRAM", "VideoModeDescription" });
            return categories;
        }

        /// <summary>
        /// Requests the named columns as raw XML and stores one property map per INSTANCE element,
        /// keyed by its CLASSNAME attribute.
        /// </summary>
        static void FillXmlProperties(Dictionary<string, object> categories, params string[] names)
        {
            try
            {
                var xmlText = CommandRunner.Execute(string.Format("wmic path Win32_VideoController get {0} /format:rawxml", string.Join(",", names)), 10000);
                if (!string.IsNullOrEmpty(xmlText))
                {
                    foreach (var element in XDocument.Parse(xmlText).Descendants("INSTANCE"))
                    {
                        var nameAttribute = element.Attribute("CLASSNAME");
                        var name = nameAttribute == null ? null : nameAttribute.Value;
                        if (!string.IsNullOrEmpty(name))
                        {
                            var properties = new Dictionary<string, object>();
                            foreach (var child in element.Elements())
                            {
                                var propertyName = child.Name.LocalName;
                                // Nested INSTANCE children are skipped; every other child
                                // element's text becomes a property value under its local name.
                                if (propertyName != "INSTANCE")
                                    properties[propertyName] = child.Value;
                            }

                            object existing;
                            if (categories.TryGetValue(name, out existing))
                            {
                                // Values already stored under the same class name are copied over
                                // the new ones, so when several instances share a class name, the
                                // earliest one's values win for keys they both have.
                                var existingProperties = existing as Dictionary<string, object>;
                                if (existingProperties != null)
                                {
                                    foreach (var pair in existingProperties)
                                        properties[pair.Key] = pair.Value;
                                }
                            }

                            categories[name] = properties;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        Dictionary<string, object> _computerSystemInformation
        {
            get
            {
                if (_cachedComputerSystemInformation == null)
                    Interlocked.CompareExchange(ref _cachedComputerSystemInformation, InitializeProcessorInformation("UUID,Vendor,Name"), null);
                return _cachedComputerSystemInformation;
            }
        }
        Dictionary<string, object> _serialInformation
        {
            get
            {
                if (_cachedSerialInformation == null)
                    Interlocked.CompareExchange(ref _cachedSerialInformation, InitializeProcessorInformation("SerialNumber"), null);
                return _cachedSerialInformation;
            }
        }

        Dictionary<string, object> _baseboardInformation
        {
            get
            {
                if (_cachedBaseboardInformation == null)
                    Interlocked.CompareExchange(ref _cachedBaseboardInformation, InitializeProcessorInformation("Name,SerialNumber"), null);
                return _cachedBaseboardInformation;
            }
        }
        Dictionary<string, object> _processorInformation
        {
            get
            {
                if (_cachedProcessorInformation == null)
                    Interlocked.CompareExchange(ref _cachedProcessorInformation, InitializeProcessorInformation("ProcessorId,NumberOfLogicalProcessors"), null);
                return _cachedProcessorInformation;
            }
        }
        static Dictionary<string, object> InitializeProcessorInformation(string names)
        {
            var categories = new Dictionary<string, object>();
            FillProcessorInformation(categories, names);
            return categories;
        }

        static void FillProcessorInformation(Dictionary<string, object> categories, string names)
        {
            try
            {
                // The select text is built by inserting the comma-separated column list, for
                // example "Select ProcessorId,NumberOfLogicalProcessors From Win32_Processor".
                var systemInformationText = CommandRunner.Execute(string.Format("Select {0} From Win32_Processor", names), 10000);
                if (!string.IsNullOrEmpty(systemInformationText))
                {
                    var symbols = systemInformationText.Split('\n');
                    for (var index = 0; index < symbols.Length; index++)
                    {
                        var m = Regex.Match(symbols[index], @"^\s*([^=]+?)\s*=\s*(.*?)\s*$");
                        if (m.Success)
                        {
                            var key = ClearQuotationMarks(m.Groups[1].Value);
                            var value = ClearQuotationMarks(m.Groups[2].Value);
                            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                            {
                                // The first repeated key ends parsing, so on output listing
                                // several instances only the first instance's values are kept, and
                                // lines after that point are ignored.
                                if (categories.ContainsKey(key))
                                    return;
                                categories[key] = value;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
