using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Torsavex.Licensing.Json;
using Torsavex.Licensing.Utils;

namespace Torsavex.Licensing;

[System.Runtime.Versioning.SupportedOSPlatform("MacOS")]
internal sealed class SystemInformation_MacOs : ISystemInformation
{
    private Dictionary<string, string> _operatingSystemInformation;
    /// <summary>
    /// Lazily filled caches, each stored at most once by its property's Interlocked.CompareExchange
    /// and null until first read; the OS information dictionary is shared by most properties in
    /// this class.
    /// </summary>
    private string[] _diskSerialNumbers;
    private string[] _ethernetCards;
    private Dictionary<string, object> _displayProperties;

    /// <summary>
    /// Returns the value gathered for kern.ostype, or an empty string when the key is absent, for
    /// example because every gathering command failed.
    /// </summary>
    public string OperatingSystem =>
        OperatingSystemInformation.TryGetValue("kern.ostype", out var result) ? result : string.Empty;

    /// <summary>
    /// Not cached: each read runs scutil again, and any exception from the runner is swallowed so
    /// the result is an empty string.
    /// </summary>
    public string SystemName
    {
        get
        {
            try
            {
                return CliCommandRunner.RunCommand("scutil --get ComputerName", 10000).Trim();
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }
    }

    public string SystemUuid =>
        OperatingSystemInformation.TryGetValue("kern.uuid", out var str) ? str : string.Empty;

    /// <summary>
    /// Looks up this literal key in the merged dictionary; it is empty unless one of the gathered
    /// sources supplied exactly that name.
    /// </summary>
    public string SystemManufacturer =>
        OperatingSystemInformation.TryGetValue("sytemManufacturer", out var str) ? str : string.Empty;

    /// <summary>
    /// The brand string wins when present; hw.model is consulted only if that key is missing, with
    /// both lookups sharing the same out variable.
    /// </summary>
    public string SystemProductName =>
        OperatingSystemInformation.TryGetValue("machdep.cpu.brand_string", out var str) ||
        OperatingSystemInformation.TryGetValue("hw.model", out str)
            ? str
            : string.Empty;


    /// <summary>
    /// A missing key and non-numeric text both give 0.
    /// </summary>
    public long TotalPhysicalMemory
    {
        get
        {
            if (OperatingSystemInformation.TryGetValue("hw.memsize", out var data) &&
                long.TryParse(data, out var result))
                return result;
            return 0;
        }
    }

    /// <summary>
    /// Converts pages to bytes at 4096 bytes per page, e.g. 250000 pages gives 1024000000; a
    /// missing or unparsable count gives 0.
    /// </summary>
    public long CurrentMemoryUsage
    {
        get
        {
            if (OperatingSystemInformation.TryGetValue("vm.page_pageable_internal_count", out var data) &&
                long.TryParse(data, out var result))
                return result * 4096; // byte conversion
            return 0;
        }
    }

    /// <summary>
    /// Unlike the memory properties, the fallback here is 1, not 0.
    /// </summary>
    public int ProcessorCount
    {
        get
        {
            if (OperatingSystemInformation.TryGetValue("hw.physicalcpu_max", out var data) &&
                int.TryParse(data, out var result))
                return result;
            return 1;
        }
    }

    public int LogicalProcessorCount
    {
        get
        {
            if (OperatingSystemInformation.TryGetValue("hw.logicalcpu_max", out var data) &&
                int.TryParse(data, out var result))
                return result;
            return 1;
        }
    }

    /// <summary>
    /// First key found wins; the second is tried only when the first is absent.
    /// </summary>
    public string ProcessorId =>
        OperatingSystemInformation.TryGetValue("hw.l1icachesize", out var result) ||
        OperatingSystemInformation.TryGetValue("machdep.cpu.microcode_version", out result)
            ? result
            : string.Empty;

    public string ProcessorName =>
        OperatingSystemInformation.TryGetValue("machdep.cpu.brand_string", out var result) ? result : string.Empty;

    public string ProcessorType =>
        OperatingSystemInformation.TryGetValue("hw.cputype", out var result) ||
        OperatingSystemInformation.TryGetValue("machdep.cpu.family", out result)
            ? result
            : string.Empty;

    /// <summary>
    /// Runs uname -m on every read; the output is trimmed to drop the trailing newline.
    /// </summary>
    public string ProcessorArchitecture
    {
        get
        {
            try
            {
                return CliCommandRunner.RunCommand("uname -m", 10000).Trim();
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }
    }


    /// <summary>
    /// Splits on single spaces, so repeated spaces produce empty entries; an absent key gives an
    /// empty array.
    /// </summary>
    public string[] ProcessorFeatures =>
        OperatingSystemInformation.TryGetValue("machdep.cpu.features", out var data)
            ? data.Split(' ')
            : Array.Empty<string>();


    /// <summary>
    /// If two threads race, both may run GetEthernetCards, but CompareExchange stores only the
    /// first result and both return that stored array.
    /// </summary>
    public string[] EthernetCards
    {
        get
        {
            if (_ethernetCards == null)
                Interlocked.CompareExchange(ref _ethernetCards, GetEthernetCards(), null);
            return _ethernetCards;
        }
    }

    public string[] DiskSerialNumbers
    {
        get
        {
            if (_diskSerialNumbers == null)
                Interlocked.CompareExchange(ref _diskSerialNumbers, GetDiskSerialNumbers(), null);
            return _diskSerialNumbers;
        }
    }

    public string MotherboardSerialNumber =>
        OperatingSystemInformation.TryGetValue("kern.uuid", out var result) ? result : string.Empty;

    public string BiosSerialNumber =>
        OperatingSystemInformation.TryGetValue("kern.osrevision", out var result) ? result : string.Empty;

    public IDictionary<string, object> DisplayProperties
    {
        get
        {
            if (_displayProperties == null)
                Interlocked.CompareExchange(ref _displayProperties, GetDisplayProperties(), null);
            return _displayProperties;
        }
    }


    /// <summary>
    /// Same race-tolerant lazy pattern; the first access to any property that reads this runs all
    /// three gathering commands.
    /// </summary>
    private Dictionary<string, string> OperatingSystemInformation
    {
        get
        {
            if (_operatingSystemInformation == null)
                Interlocked.CompareExchange(
                    ref _operatingSystemInformation, GetOperatingSystemInformation(), null);
            return _operatingSystemInformation;
        }
    }


    /// <summary>
    /// Order matters: each source writes properties[key] = value, so for equal keys system_profiler
    /// values overwrite ioreg values, which overwrite sysctl values.
    /// </summary>
    private static Dictionary<string, string> GetOperatingSystemInformation()
    {
        var data = new Dictionary<string, string>();
        // The greedy first group splits at the last colon followed by whitespace, e.g.
        // "hw.memsize: 17179869184" gives key hw.memsize and value 17179869184.
        GatherMacOsInformation(data, "/usr/sbin/sysctl -a", @"^(.*):\s(.*)$");
        // Matches ioreg lines such as |   "IOPlatformUUID" = "abc", giving key IOPlatformUUID and,
        // after CleanStr, value abc; keys must consist of word characters only.
        GatherMacOsInformation(data, "/usr/sbin/ioreg -r", @"[|\s]+""(\w+)"" = (.+)");
        GatherMacOsInformationFromOutPut(data, "SPHardwareDataType");
        return data;
    }

    private static void GatherMacOsInformation(
        Dictionary<string, string> properties, string command, string pattern)
    {
        try
        {
            var str = CliCommandRunner.RunCommand(command, 10000);
            // Splits on '\n' only; any trailing '\r' is removed later by the Trim in CleanStr.
            var strArray = str.Split('\n');
            var index = 0;
            while (index < strArray.Length)
            {
                var match = Regex.Match(strArray[index], pattern);
                if (match.Success)
                {
                    var key = CleanStr(match.Groups[1].Value);
                    var str1 = CleanStr(match.Groups[2].Value);
                    // Skipping empty keys or values keeps an earlier non-empty value for the same
                    // key from being erased.
                    if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(str1))
                        properties[key] = str1;
                }

                ++index;
            }
        }
        catch (Exception ex)
        {
            // Trace.WriteLine(string, string) treats its second argument as the category, so
            // ex.Message is written as the category of this line.
            System.Diagnostics.Trace.WriteLine("Error retrieving information from MacOS command.", ex.Message);
        }
    }

    private static void GatherMacOsInformationFromOutPut(
        Dictionary<string, string> properties, string command)
    {
        try
        {
            // The data type name doubles as the top-level plist key, and only the first dictionary
            // in its array is read.
            var plistNode = PropertyListParser.Parse(
                CliCommandRunner.RunCommand(string.Format("/usr/sbin/system_profiler -xml -detaillevel basic {0}", command), 10000)) as PlistDictionary;
            if (plistNode == null || plistNode[command] is not PlistArray plistArray)
                return;
            if (plistArray.Items.OfType<PlistDictionary>().FirstOrDefault() is not PlistDictionary plistDictionary)
                return;
            // Every entry except SPSerialNumberReporter is stored as text via Convert.ToString.
            foreach (var str in plistDictionary.Values)
                if (str.Key != "SPSerialNumberReporter")
                    properties[str.Key] = Convert.ToString(str.Value);
        }
        catch (Exception ex)
        {
            System.Diagnostics.Trace.WriteLine("Error retrieving information from MacOS command.", ex.Message);
        }
    }

    /// <summary>
    /// Trims whitespace, then strips any run of leading '"', '&lt;', '(' and trailing '"', '&gt;',
    /// ')', e.g. "&lt;abc&gt;" plus a trailing '\r' becomes abc; the two ends are trimmed
    /// independently, so (x&gt; also becomes x.
    /// </summary>
    private static string CleanStr(string str)
    {
        return string.IsNullOrEmpty(str) ? string.Empty : str.Trim().TrimStart('"', '<', '(').TrimEnd('"', '>', ')');
    }

    /// <summary>
    /// Walks the SPStorageDataType entries; each must carry a non-empty device_name and a
    /// media_name array, and the physical_drive strings of the dictionaries nested in that array
    /// are collected.
    /// </summary>
    private static string[] GetDiskSerialNumbers()
    {
        var source = new List<string>();
        try
        {
            var plistNode = PropertyListParser.Parse(
                CliCommandRunner.RunCommand("/usr/sbin/system_profiler -xml -detaillevel basic SPStorageDataType", 10000)) as PlistDictionary;
            if (plistNode != null && plistNode["SPStorageDataType"] is PlistArray plistArray)
            {
                foreach (var plistDictionary in plistArray.Items.OfType<PlistDictionary>())
                {
                    var name = plistDictionary["device_name"] as string;
                    var serialNumberArray = plistDictionary["media_name"] as PlistArray;
                    // Entries without a name are skipped even though the name is not otherwise
                    // used.
                    if (string.IsNullOrEmpty(name) || serialNumberArray == null)
                        continue;
                    foreach (var disk in serialNumberArray.Items.OfType<PlistDictionary>())
                    {
                        var serialNumber = disk["physical_drive"] as string;
                        if (string.IsNullOrEmpty(serialNumber))
                            continue;
                        source.Add(serialNumber);
                    }
                }

            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Trace.WriteLine("Error retrieving disk serial numbers", ex.Message);
        }

        // Returned after the catch, so serial numbers collected before an exception are kept.
        return source.ToArray();
    }

    private static string[] GetEthernetCards()
    {
        var source = new List<string>();
        try
        {
            // Only interface en0 is queried; the pattern needs six colon-separated groups of two
            // lowercase letters or digits, so uppercase hex would not match.
            var match = Regex.Match(CliCommandRunner.RunCommand("ifconfig en0", 10000),
                @"(ether\s)([a-z0-9]{2}:[a-z0-9]{2}:[a-z0-9]{2}:[a-z0-9]{2}:[a-z0-9]{2}:[a-z0-9]{2})");
            if (!match.Success)
                return source.ToArray();
            // Group "2" is the numbered group holding the address; a single Match records one
            // capture there, so at most one address is returned.
            var group = match.Groups["2"];
            if (group == null)
                return source.ToArray();
            foreach (Capture current in group.Captures)
                source.Add(current.Value);
        }
        catch (Exception ex)
        {
            System.Diagnostics.Trace.WriteLine("Error retrieving etherCards", ex.Message);
        }

        return source.ToArray();
    }

    /// <summary>
    /// Builds one entry per display keyed by its sppci_model, each holding every field of that
    /// display as text; displays without a model are skipped, and a repeated model name overwrites
    /// the earlier entry.
    /// </summary>
    private static Dictionary<string, object> GetDisplayProperties()
    {
        var displayProperties = new Dictionary<string, object>();
        try
        {
            var plistNode = PropertyListParser.Parse(
                    CliCommandRunner.RunCommand("/usr/sbin/system_profiler -xml -detaillevel basic SPDisplaysDataType", 10000)) as
                PlistDictionary;
            if (plistNode != null && plistNode["SPDisplaysDataType"] is PlistArray plistArray)
            {
                foreach (var plistDictionary in plistArray.Items.OfType<PlistDictionary>())
                {
                    if (plistDictionary["sppci_model"] is not string key || string.IsNullOrEmpty(key))
                        continue;
                    var dictionary = new Dictionary<string, string>();
                    foreach (var str in plistDictionary.Values)
                        dictionary[str.Key] = Convert.ToString(str.Value);
                    displayProperties[key] = dictionary;
                }
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Trace.WriteLine("Error retrieving information from MacOS command.", ex.Message);
        }

        // Returned after the catch, so displays gathered before an exception are kept.
        return displayProperties;
    }
}
