/*
 * Collects Linux hardware and OS details by running shell commands and parsing their text or XML
 * output into dictionaries. Most public getters read from one of six lazily filled private caches.
 * Each cache is built on first access by a reader that runs commands and swallows failures, so a
 * getter falls back to an empty string, zero, or an empty collection. Text output is split into
 * lines and matched against regex pairs. One combined command returns XML whose nodes become
 * nested dictionaries keyed by node id. The host name, architecture, MAC address and disk serial
 * getters run a command on every call instead of using a cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents operating system and hardware information about the local system,
    /// acquired in a platform-specific way.
    /// </summary>
    [SupportedOSPlatform("Linux")]
    internal sealed partial class LinuxSystemInformation : ISystemInformation
    {
        /// <summary>
        /// These caches stay null until the matching private property is first read and are never
        /// replaced once set. An empty dictionary from a failed read is cached too, so a failed
        /// read is not retried.
        /// </summary>
        private Dictionary<string, string> cpuHardwareInfoCache;
        /// <summary>
        /// The CPU hardware cache holds strings from line-based parsing; these object-valued caches
        /// hold either strings or, for XML nodes, nested dictionaries.
        /// </summary>
        private Dictionary<string, object> systemHardwareInfoCache;
        private Dictionary<string, object> motherboardInfoCache;
        private Dictionary<string, object> biosInfoCache;
        private Dictionary<string, object> cpuPropertiesCache;
        private Dictionary<string, object> displayPropertiesCache;

        #region Platform properties

        /// <summary>
        /// Gets operating system platform.
        /// </summary>
        /// <value>The [pretty] name of operating system/platform, or the empty string if not available.</value>
        public string OperatingSystem
        {
            get
            {
                string value;
                // Three sources are tried in order: Model, then Hardware, then BogoMips joined
                // with Revision through the colon delimiter. For example, values X and Y give X,
                // the delimiter, then Y. Both of that last pair must be present, or the result is
                // empty.
                if(CpuHardwareInfo.TryGetValue(LinuxConstants.CpuHardwareFields.Model, out value))
                    return value;
                if(CpuHardwareInfo.TryGetValue(LinuxConstants.CpuHardwareFields.Hardware, out value))
                    return value;
                if (CpuHardwareInfo.TryGetValue(LinuxConstants.CpuHardwareFields.BogoMips, out value))
                    if (CpuHardwareInfo.TryGetValue(LinuxConstants.CpuHardwareFields.Revision, out var revision))
                        return value + LinuxConstants.Messages.ColonDelimiter + revision;
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the system name.
        /// </summary>
        /// <value>The system name, or the empty string if not available.</value>
        public string SystemName
        {
            get
            {
                try
                {
                    // Trim drops the trailing newline from the command output; any exception is
                    // swallowed and the empty string is returned below.
                    return LinuxShell.RunCommand(LinuxConstants.CommandLines.GetHostName,
                        10000).Trim();

                }
                catch (Exception)
                { }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the system manufacturer.
        /// </summary>
        /// <value>The system manufacturer, or the empty string if not available.</value>
        public string SystemManufacturer
        {
            get
            {
                // Values in this cache are objects, so Convert.ToString turns them into text, and
                // a missing key yields the empty string.
                return SystemHardwareInfo.TryGetValue(
                    LinuxConstants.SystemHardwareFields.Manufacturer,
                    out var value) ?
                    Convert.ToString(value) :
                    string.Empty;
            }
        }

        /// <summary>
        /// Gets the system product name.
        /// </summary>
        /// <value>The system product name, or the empty string if not available.</value>
        public string SystemProductName
        {
            get
            {
                return SystemHardwareInfo.TryGetValue(
                    LinuxConstants.SystemHardwareFields.ProductName,
                    out var value) ?
                    Convert.ToString(value) :
                    string.Empty;
            }
        }

        /// <summary>
        /// Gets total amount of physical RAM, in bytes.
        /// </summary>
        /// <value>The amount of physical RAM, or zero if not available.</value>
        public long TotalPhysicalMemory
        {
            get
            {
                long value;
                string sizeString;
                // The stored value is read as kilobytes and multiplied by 1024, so "16318412"
                // gives 16710053888 bytes. Text that long.TryParse rejects, such as a value with a
                // unit suffix, gives 0.
                return CpuHardwareInfo.TryGetValue(
                        LinuxConstants.CpuHardwareFields.MemTotal,
                        out sizeString)
                    && long.TryParse(sizeString, out value) ?
                    value * 1024L :
                    0L;
            }
        }

        /// <summary>
        /// Gets the currently used RAM by the system.
        /// </summary>
        /// <value>Used physical RAM, in bytes, or zero if not available.</value>
        public long CurrentMemoryUsage
        {
            get
            {
                long kilobytes;
                string kiloBytesString;
                // The same kilobyte-to-byte conversion is applied to the AnonHugePages field, so
                // "2048" gives 2097152.
                return CpuHardwareInfo.TryGetValue(
                        LinuxConstants.CpuHardwareFields.AnonHugePages,
                        out kiloBytesString)
                    && long.TryParse(kiloBytesString, out kilobytes) ?
                    kilobytes * 1024L :
                    0L;
            }
        }
        #endregion

        #region CPU hardware

        /// <summary>
        /// Gets the current number of physical CPU cores (not to be confused with logical processors/hardware threads).
        /// </summary>
        /// <value>Number of physical cores (CPU packages).</value>
        public int ProcessorCount
        {
            get
            {
                int value;
                string cpuCoreCount;
                // The cpu cores field from the line-parsed cache is preferred. If it is absent or
                // not an integer, the Processor property from the full CPU property cache is used,
                // and 0 is returned when neither is found.
                if (CpuHardwareInfo.TryGetValue
                    (LinuxConstants.CpuHardwareFields.CpuCores, out cpuCoreCount))
                    if (int.TryParse(cpuCoreCount, out value))
                        return value;

                object cpuProperty;
                if (CpuProperties.TryGetValue
                    (LinuxConstants.CpuHardwareFields.Processor, out cpuProperty))
                    return Convert.ToInt32(cpuProperty);
                return 0;
            }
        }

        /// <summary>
        /// Gets the number of logical processors.
        /// </summary>
        /// <value>Number of available logical processors (cores or hardware threads).</value>
        public int LogicalProcessorCount
        {
            get
            {
                // Both counts come from the same lookup chain, so they are always equal.
                return ProcessorCount;
            }
        }

        /// <summary>
        /// Gets the processor identifier.
        /// </summary>
        /// <value>The processor identifier, or the empty string if not available.</value>
        public string ProcessorId
        {
            get
            {
                return CpuProperties.TryGetValue
                    (LinuxConstants.CpuHardwareFields.CpuSerial,
                    out var value) ?
                    Convert.ToString(value) :
                    string.Empty;
            }
        }

        /// <summary>
        /// Gets the name of main processor.
        /// </summary>
        /// <value>The processor name, or the empty string if not available.</value>
        public string ProcessorName
        {
            get
            {
                // Values in the line-parsed cache are already strings, so no conversion is needed.
                return CpuHardwareInfo.TryGetValue(
                    LinuxConstants.CpuHardwareFields.ModelName,
                    out var value) ?
                    value :
                    string.Empty;
            }
        }

        /// <summary>
        /// Gets the type of main processor.
        /// </summary>
        /// <value>The type of processor, or the empty string if not available.</value>
        public string ProcessorType
        {
            get
            {
                return CpuHardwareInfo.TryGetValue(
                    LinuxConstants.CpuHardwareFields.ProcessorType,
                    out var value) ?
                    value :
                    string.Empty;
            }
        }

        /// <summary>
        /// Gets the architecture of the main processor.
        /// </summary>
        /// <value>The name of processor architecture, or the empty string if not available.</value>
        public string ProcessorArchitecture
        {
            get
            {
                try
                {
                    return LinuxShell.RunCommand(LinuxConstants.CommandLines.GetArchitecture,
                        10000).Trim();

                }
                catch (Exception)
                { }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the features of main processor.
        /// </summary>
        /// <value>The array of features, or empty array if none found or discovered.</value>
        public string[] ProcessorFeatures
        {
            get
            {
                string capacitiesString;
                // The flags value is split on single spaces, so "fpu vme de" yields three entries;
                // a missing field yields an empty array.
                return CpuHardwareInfo.TryGetValue(
                    LinuxConstants.CpuHardwareFields.Flags,
                    out capacitiesString) ?
                    capacitiesString.Split(' ') :
                    new string[0];
            }
        }
        #endregion

        #region PC hardware

        /// <summary>
        /// Gets ethernet card's MAC (media access control) hardware addresses.
        /// </summary>
        /// <value>The set of MAC addresses, or an empty enumeration if unable to query or no cards found.</value>
        public string[] EthernetCards
        {
            get
            {
                var ethernetCards = new List<string>();
                try
                {
                    var output = LinuxShell.RunCommand(LinuxConstants.CommandLines.GetPhysicalMacAddresses,
                        10000);
                    // Only the first regex match is used. Every address comes from the captures of
                    // the MAC group inside that one match, so a group repeated by a quantifier
                    // yields one capture per repetition.
                    var match = Regex.Match(output, LinuxConstants.RegexPatterns.MacAddress);
                    if(match.Success)
                    {
                        var group = match.Groups[LinuxConstants.RegexPatterns.MacGroup];
                        if (group != null) foreach (Capture capture in group.Captures) ethernetCards.Add(capture.Value);
                    }
                }
                catch(Exception)
                { }
                // An exception from the command or regex is swallowed, so the array can be empty
                // or hold only what was added before the failure.
                return ethernetCards.ToArray();
            }
        }

        /// <summary>
        /// Gets the serial numbers of physical disks.
        /// </summary>
        /// <value>The set of disk serial numbers, or an empty enumeration if unable to query or no disks found.</value>
        public string[] DiskSerialNumbers
        {
            get
            {
                var nonRemovableDisks = new List<string>();
                try
                {
                    var output = LinuxShell.RunCommand(LinuxConstants.CommandLines.GetNonRemovableDiskSerialNumbers,
                        10000);
                    if (!string.IsNullOrEmpty(output))
                    {
                        // Unlike EthernetCards, each output line is matched on its own, and its
                        // captures are added in output order.
                        var lines = output.Split('\n');
                        for (int line = 0; line < lines.Length; line++)
                        {
                            var serialNumber = Regex.Match(lines[line], LinuxConstants.RegexPatterns.SerialNumber);
                            if (serialNumber.Success)
                            {
                                var group = serialNumber.Groups[LinuxConstants.RegexPatterns.SerialNumberGroup];
                                if (group != null) foreach (Capture capture in group.Captures) nonRemovableDisks.Add(capture.Value);
                            }
                        }
                    }
                }
                catch (Exception)
                { }
                return nonRemovableDisks.ToArray();
            }
        }

        /// <summary>
        /// Gets a serial number of a motherboard.
        /// </summary>
        /// <value>The motherboard's serial number, or the empty string if not available.</value>
        public string MotherboardSerialNumber
        {
            get
            {
                return MotherboardInfo.TryGetValue(
                    LinuxConstants.MotherboardFields.ProductSerialId,
                    out var value) ?
                    Convert.ToString(value) :
                    string.Empty;
            }
        }

        /// <summary>
        /// Gets a serial number of a BIOS.
        /// </summary>
        /// <value>The BIOS' serial number, or the empty string if not available.</value>
        public string BiosSerialNumber
        {
            get
            {
                return BiosInfo.TryGetValue(
                    LinuxConstants.BiosFields.SerialNumber,
                    out var value) ?
                    Convert.ToString(value) :
                    string.Empty;
            }
        }

        /// <summary>
        /// Gets display properties.
        /// </summary>
        /// <value>The dictionary of properties' names and values, or an empty dictionary.</value>
        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                object properties;
                // The display cache is keyed by node id. The entry under the root object id must
                // be a nested dictionary built by ResultXMLToDictionary, and that cached instance
                // itself is returned; otherwise each call returns a fresh empty dictionary.
                return DisplayPropertiesCache.TryGetValue(
                        LinuxConstants.DisplayFields.RootObject,
                        out properties)
                    && properties is IDictionary<string, object> ?
                    (IDictionary<string, object>)properties :
                    new Dictionary<string, object>();
            }
        }
        #endregion

        #region Information extraction

        private Dictionary<string, string> CpuHardwareInfo
        {
            get
            {
                // Several threads may each call ReadCpuHardwareInfo here, but CompareExchange
                // stores only the first result, and every caller then returns that stored
                // dictionary.
                if (cpuHardwareInfoCache == null)
                    Interlocked.CompareExchange(ref cpuHardwareInfoCache,
                        ReadCpuHardwareInfo(),
                        null);
                return cpuHardwareInfoCache;
            }
        }

        /// <summary>
        /// Four commands fill one dictionary in a fixed order. ReadDictionaryOutOfCommand
        /// overwrites existing keys, so a key produced by a later command replaces the same key
        /// from an earlier one.
        /// </summary>
        private static Dictionary<string, string> ReadCpuHardwareInfo()
        {
            Dictionary<string, string> cpuInfo = new Dictionary<string, string>();

            ReadDictionaryOutOfCommand(cpuInfo,
                LinuxConstants.CommandLines.GetCpuInfo,
                LinuxConstants.RegexPatterns.PairDelimiter);

            ReadDictionaryOutOfCommand(cpuInfo,
                LinuxConstants.CommandLines.GetMemInfo,
                LinuxConstants.RegexPatterns.MemInfoPair);

            ReadDictionaryOutOfCommand(cpuInfo,
                LinuxConstants.CommandLines.GetOsInfo,
                LinuxConstants.RegexPatterns.OsInfoPair);

            ReadDictionaryOutOfCommand(cpuInfo,
                LinuxConstants.CommandLines.GetOsVersion,
                LinuxConstants.RegexPatterns.PairDelimiter);

            return cpuInfo;
        }

        /// <summary>
        /// The output is split on '\n' and each line is matched against the pattern, taking group 1
        /// as the key and group 2 as the value after normalizing both. Lines that do not match, or
        /// whose key or value normalizes to empty, are skipped. Exceptions are traced, and pairs
        /// already added stay in place.
        /// </summary>
        private static void ReadDictionaryOutOfCommand(Dictionary<string, string> info, string commandLine, string regexPattern)
        {
            try
            {
                var output = LinuxShell.RunCommand(commandLine, 10000);
                if (!string.IsNullOrEmpty(output))
                {
                    var lines = output.Split('\n');
                    for (var pair = 0; pair < lines.Length; pair++)
                    {
                        var match = Regex.Match(lines[pair], regexPattern);
                        if (!match.Success)
                            continue;

                        var key = NormalizeRegexResult(match.Groups[1].Value);
                        var value = NormalizeRegexResult(match.Groups[2].Value);

                        if(!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                            info[key] = value;
                    }
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(LinuxConstants.Messages.UnableToGetCpuInfoMessage, exception.ToString());
            }
        }

        /// <summary>
        /// Whitespace is trimmed first, then any run of leading '"', '&lt;', '(' and trailing '"',
        /// '&gt;', ')' is stripped, so ' "(Intel)" ' becomes Intel. Whitespace exposed by the
        /// stripping is kept, so '( x )' becomes ' x '.
        /// </summary>
        private static string NormalizeRegexResult(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            return value.Trim().TrimStart(new[] { '"', '<', '(' }).TrimEnd(new[] { '"', '>', ')' });
        }

        /// <summary>
        /// Uses the same lazy fill as CpuHardwareInfo, built from the property output of the system
        /// info command.
        /// </summary>
        private Dictionary<string, object> SystemHardwareInfo { get { if (systemHardwareInfoCache == null)
                    Interlocked.CompareExchange(ref systemHardwareInfoCache,
                        ReadOutDocument(LinuxConstants.CommandLines.GetSystemInfo),
                        null);
                return systemHardwareInfoCache; } 
        }

        /// <summary>
        /// All five command lines go out in one combined call. The XML reply is merged into a
        /// dictionary keyed by node id, which DisplayProperties then reads.
        /// </summary>
        private static Dictionary<string, object> ReadDisplayInfo()
        {
            Dictionary<string, object> displayInfo = new Dictionary<string, object>();
            ReadXDocumentFromCommandsOutput(displayInfo, new string[]
            {
                LinuxConstants.CommandLines.GetHostName,
                LinuxConstants.CommandLines.GetSystemManufacturer,
                LinuxConstants.CommandLines.GetSystemProductName,
                LinuxConstants.CommandLines.GetUUID,
                LinuxConstants.CommandLines.GetMemSize
            });
            return displayInfo;
        }

        private Dictionary<string, object> MotherboardInfo { get { if (motherboardInfoCache == null)
                    Interlocked.CompareExchange(ref motherboardInfoCache,
                        ReadOutDocument(LinuxConstants.CommandLines.GetMotherboardInfo),
                        null);
                return motherboardInfoCache; } 
        }
        private Dictionary<string, object> BiosInfo
        { get { if (biosInfoCache == null)
                    Interlocked.CompareExchange(ref biosInfoCache,
                        ReadOutDocument(LinuxConstants.CommandLines.GetBiosInfo),
                        null);
                return biosInfoCache; } 
        }

        /// <summary>
        /// Full CPU properties come from the property-pair parser, which keeps only the first block
        /// of keys.
        /// </summary>
        private Dictionary<string, object> CpuProperties
        {
            get
            {
                if (cpuPropertiesCache == null)
                    Interlocked.CompareExchange(ref cpuPropertiesCache,
                        ReadOutDocument(LinuxConstants.CommandLines.GetCpuInfoFull),
                        null);
                return cpuPropertiesCache;
            }
        }
        /// <summary>
        /// Each lazy cache gets a new dictionary from here, left empty when the command fails.
        /// </summary>
        private static Dictionary<string, object> ReadOutDocument(string commandLine)
        {
            Dictionary<string, object> systemHardwareInfo = new Dictionary<string, object>();
            ReadXDocumentFromCommandOutput(systemHardwareInfo, commandLine);
            return systemHardwareInfo;
        }

        private Dictionary<string, object> DisplayPropertiesCache
        {
            get
            {
                if (displayPropertiesCache == null)
                    Interlocked.CompareExchange(ref displayPropertiesCache,
                        ReadDisplayInfo(),
                        null);
                return displayPropertiesCache;
            }
        }

        /// <summary>
        /// The command lines are joined with commas and inserted into the device-information
        /// command template, and the whole reply is treated as XML. Any exception leaves the
        /// dictionary unchanged or partly filled.
        /// </summary>
        private static void ReadXDocumentFromCommandsOutput(Dictionary<string, object> information, params string[] commandLines)
        {
            // Attempt to collect information.
            try
            {
                var responseXmlString = LinuxShell.RunCommand(
                    string.Format(LinuxConstants.CommandFormats.ExtractInformationAboutDevices,
                    string.Join(',', commandLines)),
                    10000);

                if (!string.IsNullOrEmpty(responseXmlString))
                    ResultXMLToDictionary(information, responseXmlString);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Lines are parsed with the property-pair pattern, and pairs with an empty key or value
        /// are skipped. The first repeated key stops the loop, so only the first block is kept when
        /// the output lists several devices with the same fields, and existing entries are never
        /// overwritten.
        /// </summary>
        private static void ReadXDocumentFromCommandOutput(Dictionary<string, object> information, string commandLine)
        {
            try
            {
                var output = LinuxShell.RunCommand(
                    string.Format(LinuxConstants.CommandFormats.ExtractProperties, commandLine),
                    10000);
                if (!string.IsNullOrEmpty(output))
                {
                    var lines = output.Split('\n');
                    for (var pair = 0; pair < lines.Length; pair++)
                    {
                        var match = Regex.Match(lines[pair], LinuxConstants.RegexPatterns.PropertyPair);
                        if (!match.Success)
                            continue;

                        var key = NormalizeRegexResult(match.Groups[1].Value);
                        var value = NormalizeRegexResult(match.Groups[2].Value);

                        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
                            continue;

                        if (information.ContainsKey(key))
                            break;

                        information[key] = value;
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// For every descendant node element with a non-empty id attribute, its child elements'
        /// local names and text are collected into a dictionary. Nested node elements are left out
        /// of that dictionary but are still visited on their own by Descendants.
        /// </summary>
        private static void ResultXMLToDictionary(Dictionary<string, object> information, string resultXml)
        {
            try
            {
                // XDocument.Parse throws on malformed XML, and the catch below then leaves the
                // dictionary without entries from this reply.
                foreach (var element in XDocument.Parse(resultXml).Descendants(LinuxConstants.XmlNames.NodeElement))
                {
                    var elementIdAttribute = element.Attribute(LinuxConstants.XmlNames.NodeIdAttribute);
                    var elementId = elementIdAttribute == null ? null : elementIdAttribute.Value;
                    if (string.IsNullOrEmpty(elementId))
                        continue;

                    var properties = new Dictionary<string, object>();
                    foreach (var property in element.Elements())
                        if ((property.Name.LocalName != LinuxConstants.XmlNames.NodeElement))
                            properties[property.Name.LocalName] = property.Value;

                    object currentElementValue;
                    IDictionary<string, object> currentElementDictionaryValue;

                    // When the id was seen before, its earlier properties are copied over the new
                    // ones, so the first value wins. For example, id "display" with {a:1} and then
                    // {a:2, b:3} ends as {a:1, b:3}.
                    if (information.TryGetValue(elementId, out currentElementValue))
                    {
                        if((currentElementDictionaryValue = currentElementValue as IDictionary<string, object>) != null)
                            foreach (var property in currentElementDictionaryValue)
                                properties[property.Key] = property.Value;
                    }

                    information[elementId] = properties;
                }
            }
            catch (Exception)
            { }
        }
        #endregion
    }
}
