/*
 * Gathers operating-system and hardware details on a Linux host by passing command strings to
 * kqvrbswk.ehpcjdvf and parsing the text it returns. Six dictionaries are filled lazily, each on
 * the first read of its private accessor, and then reused for the life of the instance. Most
 * public properties only look keys up in those dictionaries, while the host name, architecture,
 * network and disk properties call ehpcjdvf again on every read. Output is split on newlines and
 * matched one line at a time with a regular expression, and exceptions are swallowed so callers
 * get empty strings, zero or empty arrays. The TRACE define keeps the Trace.WriteLine call in
 * ReadCommandValues compiled in.
 */
#define TRACE

using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Management;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

using Torsavex.Licensing;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Has no state besides the six lazily filled stores, so a new instance gathers everything
    /// again on first use.
    /// </summary>
    internal sealed class kqvrbtae : ISystemInformation
    {
        /// <summary>
        /// Each store stays null until its accessor first runs and is never reset afterwards, so
        /// values are read once per instance.
        /// </summary>
        private Dictionary<string, string> cacheStore;
        private Dictionary<string, object> cache1Store;
        private Dictionary<string, object> cache2Store;
        private Dictionary<string, object> cache3Store;
        private Dictionary<string, object> cache4Store;
        private Dictionary<string, object> cache5Store;

        /// <summary>
        /// Name of operating system
        /// </summary>
        public string OperatingSystem {
            get {
                string VersionString;
                // Lookups go in a fixed order: the first key found wins, and the architecture
                // entry is returned only when a service-pack entry also exists, joined to it by a
                // single space.
                if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"OperatingSystem", 59565), out VersionString))
                    return VersionString;
                if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"OperatingSystemVersion", 58044), out VersionString))
                    return VersionString;
                if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"OSArchitecture", 58176), out VersionString))
                {
                    string ServicePack;
                    if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"OperatingSystemServicePack", 63329), out ServicePack))
                        return VersionString + kqvrbtji.mlcgwrkg(@" ", 61305) + ServicePack;
                }
                // Reached when none of the keys are present, including when every command behind
                // the cache failed.
                return string.Empty;
            }
        }

        /// <summary>
        /// The name of the system
        /// </summary>
        public string SystemName {
            get {
                try {
                    // Trim strips the trailing newline from the returned text; any exception,
                    // including a null result making Trim throw, falls through to the empty
                    // string.
                    return kqvrbswk.ehpcjdvf(kqvrbtji.mlcgwrkg(@"hostname", 58873), 10000).Trim();
                } catch (Exception _) {
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The system universally unique identifier number
        /// </summary>
        public string SystemUuid {
            get {
                object Value;
                // cache2 is filled by ReadCommandOutput, which stores an entry only when both its
                // name and its value are non-empty, so a missing key just yields the empty string.
                if (cache2.TryGetValue(kqvrbtji.mlcgwrkg(@"UUID", 62164), out Value))
                    return Convert.ToString(Value);
                return string.Empty;
            }
        }

        /// <summary>
        /// The system manufacturer
        /// </summary>
        public string SystemManufacturer {
            get {
                object Value;
                if (cache2.TryGetValue(kqvrbtji.mlcgwrkg(@"Manufacturer", 58333), out Value))
                    return Convert.ToString(Value);
                return string.Empty;
            }
        }

        /// <summary>
        /// The system product name
        /// </summary>
        public string SystemProductName {
            get {
                object Value;
                if (cache2.TryGetValue(kqvrbtji.mlcgwrkg(@"ProductName", 57415), out Value))
                    return Convert.ToString(Value);
                return string.Empty;
            }
        }

        /// <summary>
        /// The total physical memory size of the system in bytes
        /// </summary>
        public long TotalPhysicalMemory {
            get {
                long Value;
                string ValueString;
                // The stored text must parse as a whole number; it is then multiplied by 1024, so
                // a stored 2048 becomes 2097152. Text that does not parse gives 0.
                if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"TotalPhysicalMemory", 57949), out ValueString))
                    if (long.TryParse(ValueString, out Value))
                        return Value * 1024;
                return 0;
            }
        }

        /// <summary>
        /// The total available physical memory to use by the system in bytes
        /// </summary>
        public long CurrentMemoryUsage {
            get {
                long Value;
                string ValueString;
                if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"CurrentMemoryUsage", 57952), out ValueString))
                    if (long.TryParse(ValueString, out Value))
                        return Value * 1024;
                return 0;
            }
        }

        /// <summary>
        /// The number of logical processors of the system this product is running on
        /// </summary>
        public int ProcessorCount {
            get {
                int Value;
                string ValueString;
                // The string cache is tried first. If the key is missing or not an integer, cache5
                // is used, where Convert.ToInt32 throws out of the getter if the value is not
                // numeric.
                if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"LogicalProcessorCount", 59940), out ValueString))
                    if (int.TryParse(ValueString, out Value))
                        return Value;
                if (cache5.TryGetValue(kqvrbtji.mlcgwrkg(@"ProcessorCount", 60572), out object Value2))
                    return Convert.ToInt32(Value2);
                return 0;
            }
        }

        /// <summary>
        /// The number of logical processors of the system this product is running on
        /// </summary>
        public int LogicalProcessorCount {
            get {
                // Simply forwards to ProcessorCount, so both properties always agree.
                return ProcessorCount;
            }
        }

        /// <summary>
        /// The identifier of the system processor
        /// </summary>
        public string ProcessorId {
            get {
                object Value;
                if (cache5.TryGetValue(kqvrbtji.mlcgwrkg(@"ProcessorId", 58776), out Value))
                    return Convert.ToString(Value);
                return string.Empty;
            }
        }

        /// <summary>
        /// The hradware name or description the system processor
        /// </summary>
        public string ProcessorName {
            get {
                string Value;
                if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"ProcessorName", 58055), out Value))
                    return Value;
                return string.Empty;
            }
        }

        /// <summary>
        /// The brand of the processor to use in creating a license key
        /// </summary>
        public string ProcessorType {
            get {
                string Value;
                if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"ProcessorType", 60954), out Value))
                    return Value;
                return string.Empty;
            }
        }

        /// <summary>
        /// The architecture of the processor
        /// </summary>
        public string ProcessorArchitecture {
            get {
                try {
                    // Runs on every read, with no caching. Failures and a null result both end in
                    // the empty string.
                    return kqvrbswk.ehpcjdvf(kqvrbtji.mlcgwrkg(@"arch", 57977), 10000).Trim();
                } catch (Exception _) {
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Features of the system processor
        /// </summary>
        public string[] ProcessorFeatures {
            get {
                string Value;
                if (cache.TryGetValue(kqvrbtji.mlcgwrkg(@"ProcessorFeatures", 60168), out Value))
                    return Value.Split(new char[] { ' ' });
                return new string[0];
            }
        }

        /// <summary>
        /// Serial numbers of all ethernet cards
        /// </summary>
        public string[] EthernetCards {
            get {
                List<string> List = new List<string>();
                try {
                    // Regex.Match returns only the first match in the whole output, and group 2 is
                    // MAC because the unnamed alternation is group 1.
                    Match Matches = Regex.Match(kqvrbswk.ehpcjdvf(kqvrbtji.mlcgwrkg(@"ifconfig", 60394), 10000), kqvrbtji.mlcgwrkg(@"(ether|HWaddr)\s(?<MAC>.+)", 58763));
                    if (Matches.Success) {
                        Group Group = Matches.Groups[kqvrbtji.mlcgwrkg(@"MAC", 58305)];
                        if (null != Group)
                            foreach (Capture Capture in Group.Captures)
                                List.Add(Capture.Value);
                    }
                } catch (Exception _) {
                }
                // Any exception leaves the list with whatever was added before it, so a partial
                // array can be returned.
                return List.ToArray();
            }
        }

        /// <summary>
        /// Serial numbers of all physical hard disks
        /// </summary>
        public string[] DiskSerialNumbers {
            get {
                List<string> List = new List<string>();
                try {
                    string cmd_output = kqvrbswk.ehpcjdvf(kqvrbtji.mlcgwrkg(@"/usr/sbin/hdparm -I /dev/vda /dev/sda /dev/nvme0n1 /dev/xvda 2>/dev/null", 59211), 10000);
                    if (!string.IsNullOrEmpty(cmd_output)) {
                        // Each line is matched on its own, so the serial pattern never spans
                        // lines.
                        var Lines = cmd_output.Split(new char[] { '\n' });
                        for (int idx = 0; idx < Lines.Length; idx++) {
                            Match Matches = Regex.Match(Lines[idx], kqvrbtji.mlcgwrkg(@"Serial Number:\s*(\S+)", 62730));
                            if (Matches.Success) {
                                Group Group = Matches.Groups[kqvrbtji.mlcgwrkg(@"MotherboardSerialNumber", 59643)];
                                if (null != Group)
                                    foreach (Capture Capture in Group.Captures)
                                    {
                                        string serial_string = Capture.Value;
                                        List.Add(serial_string);
                                    }
                                    
                            }
                        }
                    }
                } catch (Exception _) {
                }
                // Empty when there is no output or an exception is thrown before any serial is
                // added.
                return List.ToArray();
            }
        }
       
        public string MotherboardSerialNumber {
            get {
                object Value;
                // Reads cache4, which holds the values ReadCommandOutput kept from that command's
                // lines.
                if (cache4.TryGetValue(kqvrbtji.mlcgwrkg(@"MotherboardSerialNumber", 59643), out Value))
                    return Convert.ToString(Value);
                return string.Empty;
            }
        }

        /// <summary>
        /// The BIOS serial number
        /// </summary>
        public string BiosSerialNumber {
            get {
                object Value;
                if (cache3.TryGetValue(kqvrbtji.mlcgwrkg(@"BIOSSerialNumber", 62961), out Value))
                    return Convert.ToString(Value);
                return string.Empty;
            }
        }

        /// <summary>
        /// Other system parameters that uniquely define the system
        /// </summary>
        public IDictionary<string, object> DisplayProperties {
            get {
                object Value;
                // A fresh empty dictionary is returned on each miss, so changes a caller makes to
                // it are not kept.
                if (cache1.TryGetValue(kqvrbtji.mlcgwrkg(@"Display", 58750), out Value))
                    if (Value is IDictionary<string, object>)
                        return (IDictionary<string, object>)Value;
                return new Dictionary<string, object>();
            }
        }

        
        /// <summary>
        /// CompareExchange stores the loaded dictionary only if the field is still null. When two
        /// threads race, both may load, but every caller gets back the single dictionary that was
        /// stored first.
        /// </summary>
        private Dictionary<string, string> cache { get { if (null==cacheStore) Interlocked.CompareExchange(ref cacheStore, LoadSystemValues(), null); return cacheStore; } }
        private static Dictionary<string, string> LoadSystemValues() {
            var Dictionary = new Dictionary<string, string>();
            // Later commands overwrite keys set by earlier ones, so the order of these four calls
            // decides which value is kept when names repeat.
            ReadCommandValues(Dictionary, kqvrbtji.mlcgwrkg(@"cat /proc/version", 62793), kqvrbtji.mlcgwrkg(@"(?<Name>[^:]+):\s*(?<Version>.+)", 58786));
            ReadCommandValues(Dictionary, kqvrbtji.mlcgwrkg(@"cat /etc/*-release", 58957), kqvrbtji.mlcgwrkg(@"(?<Name>[\w_]+)\=(?<Version>.+)", 63524));
            ReadCommandValues(Dictionary, kqvrbtji.mlcgwrkg(@"lscpu", 59250), kqvrbtji.mlcgwrkg(@"(?<Name>[^:]+):\s*(?<Version>.+)", 60476));
            ReadCommandValues(Dictionary, kqvrbtji.mlcgwrkg(@"cat /proc/meminfo", 61004), kqvrbtji.mlcgwrkg(@"(?<Name>[^:]+):\s*(?<Version>.+)", 58786));
            return Dictionary;
        }
        /// <summary>
        /// With the patterns used here, group 1 is Name and group 2 is Version, because no pattern
        /// has unnamed groups. For example, the line KEY="value" under the release pattern stores
        /// KEY → value once CleanValue strips the quotes.
        /// </summary>
        private static void ReadCommandValues(Dictionary<string, string> Output, string CommandText, string Pattern) {
            int i=0;
            Match Matches;

            try {
                var cmd_output = kqvrbswk.ehpcjdvf(CommandText, 10000);
                if (!string.IsNullOrEmpty(cmd_output))
                {
                    var Lines = cmd_output.Split(new char[] { '\n' });
                    for (; i < Lines.Length; i++)
                    {
                        Matches = Regex.Match(Lines[i], Pattern);
                        if (Matches.Success)
                        {
                            var Name = CleanValue(Matches.Groups[1].Value);
                            var Version = CleanValue(Matches.Groups[2].Value);
                            // Lines with an empty name or value after cleaning are skipped rather
                            // than stored as blanks.
                            if (!string.IsNullOrEmpty(Name))
                                if (!string.IsNullOrEmpty(Version))
                                    Output[Name] = Version;
                        }
                    }
                }
            } catch (Exception ex) {
                // Only this reader logs its failure. Entries added before the exception stay in
                // Output.
                Trace.WriteLine(kqvrbtji.mlcgwrkg(@"System Information", 58370), ex.ToString());
            }
        }
        private static string CleanValue(string Value) {
            if (string.IsNullOrEmpty(Value))
                return string.Empty;
            // Whitespace is trimmed first, then every leading quote, '<' or '(' and every trailing
            // quote, '>' or ')' is removed, so " <(x)> " becomes "x".
            return Value.Trim().TrimStart(new char[] { '"', '<', '(' }).TrimEnd(new char[] { '"', '>', ')' });
        }

        
        /// <summary>
        /// Same publish-once pattern as the string cache, applied to the PCI device map.
        /// </summary>
        private Dictionary<string, object> cache1 { get { if (null==cache1Store) Interlocked.CompareExchange(ref cache1Store, LoadPciDevices(), null); return cache1Store; } }
        private static Dictionary<string, object> LoadPciDevices() {
            var Dictionary = new Dictionary<string, object>();
            // The first argument is the command name and the rest follow it; ReadPciDevices joins
            // them all with spaces into a single command text.
            ReadPciDevices(Dictionary, kqvrbtji.mlcgwrkg(@"lspci", 58991), kqvrbtji.mlcgwrkg(@"class", 63636), kqvrbtji.mlcgwrkg(@"device", 62946), kqvrbtji.mlcgwrkg(@"slot", 59228), kqvrbtji.mlcgwrkg(@"vendor", 57702));
            return Dictionary;
        }
        private static void ReadPciDevices(Dictionary<string, object> Output, params string[] Filter) {
            try {
                // The joined text is placed before " -m -vmm" and the result is parsed as XML, so
                // output that is not well-formed XML throws and is swallowed, leaving Output
                // empty.
                string cmd_output = kqvrbswk.ehpcjdvf(string.Format(kqvrbtji.mlcgwrkg(@"{0}  -m -vmm", 63665), string.Join(kqvrbtji.mlcgwrkg(@" ", 57718), Filter)), 10000);
                if (!string.IsNullOrEmpty(cmd_output)) {
                    foreach (var Element in System.Xml.Linq.XDocument.Parse(cmd_output).Descendants(kqvrbtji.mlcgwrkg(@"device", 59096))) {
                        // Devices without a slot attribute are skipped, because the slot value is
                        // the dictionary key.
                        var ID = Element.Attribute(kqvrbtji.mlcgwrkg(@"slot", 59150))?.Value;
                        if (!string.IsNullOrEmpty(ID)) {
                            var Data = new Dictionary<string, object>();
                            foreach (var SubItem in Element.Elements()) {
                                var Name = SubItem.Name.LocalName;
                                // Nested device elements are left out, so only the other child
                                // elements become name/value pairs.
                                if (Name != kqvrbtji.mlcgwrkg(@"device", 59096))
                                    Data[Name] = SubItem.Value;
                            }
                            object CachedDevice;
                            // When the slot is already present, its earlier values are copied over
                            // the new ones, so on a clash the first value read for a name wins.
                            if (Output.TryGetValue(ID, out CachedDevice)) {
                                var Container = CachedDevice as Dictionary<string, object>;
                                if (null != Container)
                                    foreach (var Item in Container)
                                        Data[Item.Key] = Item.Value;
                            }
                            Output[ID] = Data;
                        }
                    }
                }
            } catch (Exception _) {
            }
        }

        /// <summary>
        /// Each accessor loads from one fixed command text through LoadCommandValues and keeps the
        /// result for the life of the instance.
        /// </summary>
        private Dictionary<string, object> cache2 { get { if (null==cache2Store) Interlocked.CompareExchange(ref cache2Store, LoadCommandValues(kqvrbtji.mlcgwrkg(@"dmidecode -t 1 | grep Serial | sed -e 's/Serial Number: //g' | xargs", 63590)), null); return cache2Store; } }
        private Dictionary<string, object> cache3 { get { if (null==cache3Store) Interlocked.CompareExchange(ref cache3Store, LoadCommandValues(kqvrbtji.mlcgwrkg(@"dmidecode -t 2 | grep Serial | sed -e 's/Serial Number: //g' | xargs", 62533)), null); return cache3Store; } }
        private Dictionary<string, object> cache4 { get { if (null==cache4Store) Interlocked.CompareExchange(ref cache4Store, LoadCommandValues(kqvrbtji.mlcgwrkg(@"cat /sys/class/dmi/id/sys_vendor /sys/class/dmi/id/product_name /sys/class/dmi/id/product_serial 2>/dev/null", 63355)), null); return cache4Store; } }
        private Dictionary<string, object> cache5 { get { if (null==cache5Store) Interlocked.CompareExchange(ref cache5Store, LoadCommandValues(kqvrbtji.mlcgwrkg(@"cat /proc/cpuinfo | sed -n '/^Serial *: */s///p' | head -1", 58398)), null); return cache5Store; } }

        private static Dictionary<string, object> LoadCommandValues(string CommandText) {
            var Dictionary = new Dictionary<string, object>();
            ReadCommandOutput(Dictionary, CommandText);
            return Dictionary;
        }
        private static void ReadCommandOutput(Dictionary<string, object> Output, string CommandText) {
            int i=0;
            Match Matches;
            try {
                // Formatting with a lone placeholder passes the command text through unchanged.
                string cmd_output = kqvrbswk.ehpcjdvf(string.Format(kqvrbtji.mlcgwrkg(@"{0}", 62973), CommandText), 10000);
                if (!string.IsNullOrEmpty(cmd_output)) {
                    string[] Lines = cmd_output.Split(new char[] { '\n' });
                    for (; i < Lines.Length; i++) {
                        Matches = Regex.Match(Lines[i], kqvrbtji.mlcgwrkg(@"(?<Value>[^:]+)", 63285));
                        if (Matches.Success) {
                            var Name = CleanValue(Matches.Groups[1].Value);
                            var Version = CleanValue(Matches.Groups[2].Value);
                            if (!string.IsNullOrEmpty(Name))
                                if (!string.IsNullOrEmpty(Version)) {
                                    // A repeated name stops the whole loop, so every line after
                                    // the first duplicate is ignored.
                                    if (Output.ContainsKey(Name))
                                        break;
                                    Output[Name] = Version;
                                }
                        }
                    }
                }
            } catch (Exception _) {
            }
        }

        /// <summary>
        /// Initializes an instance of the licensing system provider
        /// </summary>
        public kqvrbtae() {
        }
    }
}
