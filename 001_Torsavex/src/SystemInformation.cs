/*
 * Gathers operating-system and hardware details on Linux by running external commands through
 * ExternProcess and parsing their text or XML output into key/value dictionaries. The public
 * properties read single keys from six lazily built caches, each filled on first use by its
 * private getter and then reused. SystemName, ProcessorArchitecture, EthernetCards and
 * DiskSerialNumbers instead run a command on every read and keep nothing. Failures come back as an
 * empty string, 0, an empty array or an empty dictionary rather than as exceptions, so callers
 * need no particular call order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Torsavex.Licensing;

/// <summary>
/// Provides system information for Linux systems
/// </summary>
[SupportedOSPlatform("Linux")]
internal sealed class SystemInformation : ISystemInformation
{
    /// <summary>
    /// Cached parse results, one per data source; null means not yet loaded, and each is set once
    /// by its getter through Interlocked.CompareExchange and then kept for the life of the
    /// instance.
    /// </summary>
    Dictionary<string, string> _operatingSystem;
    Dictionary<string, object> _processor;
    Dictionary<string, object> _system;
    Dictionary<string, object> _baseBoard;
    Dictionary<string, object> _bios;
    Dictionary<string, object> _display;

    /// <summary>
    /// Gets the operating system name
    /// </summary>
    /// <value>The operating system name</value>
    public string OperatingSystem
    {
        get
        {
            string name;

            // PRETTY_NAME is preferred over NAME; if neither key was parsed the result is an empty
            // string.
            if (GetOperatingSystem.TryGetValue("PRETTY_NAME", out name))
            {
                return name;
            }

            if (GetOperatingSystem.TryGetValue("NAME", out name))
            {
                return name;
            }

            if (GetOperatingSystem.TryGetValue("PRETTY_NAME", out name))
            {
                string version;

                if (GetOperatingSystem.TryGetValue("VERSION_ID", out version))
                {
                    return name + " " + version;
                }
            }

            return String.Empty;
        }
    }

    public string SystemName
    {
        get
        {
            try
            {
                // Output is trimmed so a trailing newline from the command is not part of the
                // name; any exception, including from the process call, yields an empty string.
                return ExternProcess.Execute("", 10000).Trim();
            }
            catch (Exception)
            {
            }

            return String.Empty;
        }
    }

    public string SystemUuid
    {
        get
        {
            object value;

            // Keys are matched case-sensitively against the labels parsed by
            // GetHardwareProperties, so "UUID" must match the command's label exactly.
            if (GetSystem.TryGetValue("UUID", out value))
            {
                return Convert.ToString(value);
            }

            return String.Empty;
        }
    }

    public string SystemManufacturer
    {
        get
        {
            object value;

            if (GetSystem.TryGetValue("Manufacturer", out value))
            {
                return Convert.ToString(value);
            }

            return String.Empty;
        }
    }

    public string SystemProductName
    {
        get
        {
            object value;

            if (GetSystem.TryGetValue("Product", out value))
            {
                return Convert.ToString(value);
            }

            return String.Empty;
        }
    }

    public long TotalPhysicalMemory
    {
        get
        {
            long size;
            string totalValue;

            // get total physical memory
            if (GetOperatingSystem.TryGetValue("MemTotal", out totalValue))
            {
                // A non-numeric MemTotal falls through to 0 instead of throwing.
                if (long.TryParse(totalValue, out size))
                {
                    // value is in kB so multiply by 1024
                    return size * 1024;
                }
            }

            return 0;
        }
    }

    public long CurrentMemoryUsage
    {
        get
        {
            long size;
            string availableValue;

            // get available physical memory
            if (GetOperatingSystem.TryGetValue("MemAvailable", out availableValue))
            {
                // Usage is total minus available; for example MemTotal 8000000 and MemAvailable
                // 3000000 give 8192000000 - 3072000000 = 5120000000 bytes.
                if (long.TryParse(availableValue, out size))
                {
                    // value is in kB so multiply by 1024
                    return TotalPhysicalMemory - size * 1024;
                }
            }

            return 0;
        }
    }

    public int ProcessorCount
    {
        get
        {
            int coreCount;
            string count;

            // get total core count
            if (GetOperatingSystem.TryGetValue("CoreCount", out count))
            {
                if (int.TryParse(count, out coreCount))
                {
                    return coreCount;
                }
            }

            object value;

            if (GetProcessor.TryGetValue("Count", out value))
            {
                return Convert.ToInt32(value);
            }

            return 0;
        }
    }

    public int LogicalProcessorCount
    {
        get
        {
            // Returns the same figure as ProcessorCount; no separate logical count is read.
            return this.ProcessorCount;
        }
    }

    public string ProcessorId
    {
        get
        {
            object value;

            if (GetProcessor.TryGetValue("ProcessorID", out value))
            {
                return Convert.ToString(value);
            }

            return String.Empty;
        }
    }

    public string ProcessorName
    {
        get
        {
            string name;

            if (GetOperatingSystem.TryGetValue("model name", out name))
            {
                return name;
            }

            return String.Empty;
        }
    }

    public string ProcessorType
    {
        get
        {
            string architecture;

            if (GetOperatingSystem.TryGetValue("Type", out architecture))
            {
                return architecture;
            }

            return String.Empty;
        }
    }

    public string ProcessorArchitecture
    {
        get
        {
            try
            {
                return ExternProcess.Execute("", 10000).Trim();
            }
            catch (Exception)
            {
            }

            return String.Empty;
        }
    }

    public string[] ProcessorFeatures
    {
        get
        {
            string flags;

            if (GetOperatingSystem.TryGetValue("flags", out flags))
            {
                // Splitting on a single space keeps empty entries wherever the flags text has two
                // spaces in a row.
                return flags.Split(' ');
            }

            return new string[0];
        }
    }

    public string[] EthernetCards
    {
        get
        {
            List<string> ethernetCards = new List<string>();

            try
            {
                // Only the first Match is examined, not all matches; the pattern takes either a
                // word following "1: " or a word:digits token following ": ".
                Match match = new Regex(@"((?<=1: )\w+)|((?<=\: )\w+:\d+)").Match(ExternProcess.Execute("", 10000));

                if (match.Success)
                {
                    Group interfaces = match.Groups[""];

                    if (interfaces != null)
                    {
                        foreach (Capture networkInterface in interfaces.Captures)
                        {
                            ethernetCards.Add(networkInterface.Value);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception from the command or the regex leaves the list as filled so far,
            // usually empty.
            return ethernetCards.ToArray();
        }
    }

    public string[] DiskSerialNumbers
    {
        get
        {
            List<string> diskSerialNumbers = new List<string>();

            try
            {
                string value = ExternProcess.Execute("", 10000);

                if (!String.IsNullOrEmpty(value))
                {
                    // Each output line is searched separately, and at most the first match per
                    // line is added.
                    string[] lines = value.Split('\n');

                    int count = 0;

                    while (count < lines.Length)
                    {
                        // match serial number value
                        Match match = new Regex(@"\w+[0-9]+").Match(lines[count]);

                        if (match.Success)
                        {
                            Group serialNumber = match.Groups[""];

                            if (serialNumber != null)
                            {
                                foreach (Capture serialNumberValue in serialNumber.Captures)
                                {
                                    diskSerialNumbers.Add(serialNumberValue.Value);
                                }
                            }
                        }

                        count++;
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
            object value;

            if (GetBaseBoard.TryGetValue("SerialNumber", out value))
            {
                return Convert.ToString(value);
            }

            return String.Empty;
        }
    }

    public string BiosSerialNumber
    {
        get
        {
            object value;

            if (GetBios.TryGetValue("SerialNumber", out value))
            {
                return Convert.ToString(value);
            }

            return String.Empty;
        }
    }

    public IDictionary<string, object> DisplayProperties
    {
        get
        {
            object value;

            // The cached display dictionary is looked up by this key, and the value is returned
            // only when it is itself a string/object dictionary; otherwise a new empty dictionary
            // is built on each read and not cached.
            if (GetDisplay.TryGetValue("lscpu", out value))
            {
                if (value is IDictionary<string, object>)
                {
                    return (IDictionary<string, object>)value;
                }
            }

            return new Dictionary<string, object>();
        }
    }

    private Dictionary<string, string> GetOperatingSystem
    {
        get
        {
            // If two threads race here, both may run the commands, but CompareExchange stores only
            // the first result and every caller then reads that stored dictionary.
            if (_operatingSystem == null)
            {
                Interlocked.CompareExchange(ref _operatingSystem, GetOperatingSystemInternal(), null);
            }

            return _operatingSystem;
        }
    }

    private static Dictionary<string, string> GetOperatingSystemInternal()
    {
        Dictionary<string, string> operatingSystem = new Dictionary<string, string>();

        // The calls share one dictionary and later assignments overwrite earlier ones, so a key
        // produced by a later command replaces the same key from an earlier one.
        ParserFilePropertiesValue(operatingSystem, "", @"""(?:([\w.]+)(?:=))""");
        ParserFilePropertiesValue(operatingSystem, "", @"(.*)");
        ParserFilePropertiesValue(operatingSystem, "", @"(.*)");
        ParserFilePropertiesValue(operatingSystem, "", @"""(?:([\w.]+)(?:=))""");

        return operatingSystem;
    }

    static void ParserFilePropertiesValue(Dictionary<string, string> properties, string arguments, string patternLeft)
    {
        try
        {
            // The command's whole output is read at once and then parsed line by line; a failure
            // is traced and leaves whatever the dictionary already holds.
            string value = ExternProcess.Execute(arguments, 10000);

            if (!String.IsNullOrEmpty(value))
            {
                string[] lines = value.Split('\n');

                int count = 0;

                while (count < lines.Length)
                {
                    // 1. grab name ending with equals sign
                    // 2. grab value of name

                    Match match = new Regex(patternLeft).Match(lines[count]);

                    if (match.Success)
                    {
                        // Group 1 of the supplied pattern becomes the key and group 2 the value; a
                        // pattern without a second group gives an empty value, and such pairs are
                        // skipped by the check below.
                        string left = GetRegularValue(match.Groups[1].Value);
                        string right = GetRegularValue(match.Groups[2].Value);

                        if (!String.IsNullOrEmpty(left) && !String.IsNullOrEmpty(right))
                        {
                            properties[left] = right;
                        }
                    }

                    count++;
                }
            }
        }
        catch (Exception e)
        {
            // This Trace.WriteLine overload takes (message, category), so the method name is
            // written as the message and the exception text as the category.
            Trace.WriteLine($"[{nameof(ParserFilePropertiesValue)}]", e.ToString());
        }
    }

    static string GetRegularValue(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }

        // Whitespace is trimmed first, then any run of leading quote, '<' or '(' and trailing
        // quote, '>' or ')'; for example "  \"<OUT OF SPEC>\" " becomes "OUT OF SPEC".
        return value.Trim().TrimStart('"', '<', '(').TrimEnd('"', '>', ')');
    }

    private Dictionary<string, object> GetBaseBoard
    {
        get
        {
            if (_baseBoard == null)
            {
                // The same lazy, race-tolerant pattern as GetOperatingSystem; whichever thread
                // stores first wins.
                Interlocked.CompareExchange(ref _baseBoard, GetHardwareProperties(""), null);
            }

            return _baseBoard;
        }
    }

    private Dictionary<string, object> GetBios
    {
        get
        {
            if (_bios == null)
            {
                Interlocked.CompareExchange(ref _bios, GetHardwareProperties(""), null);
            }

            return _bios;
        }
    }

    private Dictionary<string, object> GetSystem
    {
        get
        {
            if (_system == null)
            {
                Interlocked.CompareExchange(ref _system, GetHardwareProperties(""), null);
            }

            return _system;
        }
    }

    private Dictionary<string, object> GetProcessor
    {
        get
        {
            if (_processor == null)
            {
                Interlocked.CompareExchange(ref _processor, GetHardwareProperties(""), null);
            }

            return _processor;
        }
    }

    private static Dictionary<string, object> GetHardwareProperties(string arguments)
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        // A failed or empty command still returns a valid, possibly empty, dictionary, so the
        // cached value is never null once set.
        GetHardwareProperties(properties, arguments);

        return properties;
    }

    private static void GetHardwareProperties(Dictionary<string, object> properties, string arguments)
    {
        try
        {
            // "-t --short" is put before the caller's arguments, and the output is split into
            // lines on '\n'.
            string value = ExternProcess.Execute(string.Format("-t --short {0}", arguments), 10000);

            if (!String.IsNullOrEmpty(value))
            {
                string[] lines = value.Split('\n');

                int count = 0;

                while (count < lines.Length)
                {
                    // 1. grab name ending with colon
                    // 2. grab value of name
                    Match match = new Regex(@"(.+):(.*)").Match(lines[count]);

                    if (match.Success)
                    {
                        string left = GetRegularValue(match.Groups[1].Value);
                        string right = GetRegularValue(match.Groups[2].Value);

                        if (!String.IsNullOrEmpty(left) && !String.IsNullOrEmpty(right))
                        {
                            // A repeated key marks the start of a second record, so parsing stops
                            // there and only the first record's values are kept.
                            if (properties.ContainsKey(left))
                            {
                                break;
                            }

                            properties[left] = right;
                        }
                    }

                    count++;
                }
            }
        }
        catch (Exception)
        {
        }
    }
    private Dictionary<string, object> GetDisplay
    {
        get
        {
            if (_display == null)
            {
                // Built once like the other caches; an XML parse failure still leaves an empty
                // dictionary stored here.
                Interlocked.CompareExchange(ref _display, GetDisplayProperties(), null);
            }

            return _display;
        }
    }

    private static Dictionary<string, object> GetDisplayProperties()
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        ParseDisplayProperties(properties, "", "", "", "", "");

        return properties;
    }

    private static void ParseDisplayProperties(Dictionary<string, object> properties, params string[] classes)
    {
        try
        {
            // The class names are joined and formatted into the argument string, and the output is
            // expected to be XML.
            string value = ExternProcess.Execute(string.Format("", string.Join("", classes)), 10000);

            if (!String.IsNullOrEmpty(value))
            {
                // XDocument.Parse throws on malformed output, and the catch below then keeps any
                // nodes already added.
                foreach (XElement node in XDocument.Parse(value).Descendants(""))
                {
                    XAttribute attribute = node.Attribute("");
                    string id = attribute == null ? null : attribute.Value;

                    // Nodes without the identifying attribute or with an empty value are ignored;
                    // the attribute value becomes the outer key.
                    if (!String.IsNullOrEmpty(id))
                    {
                        Dictionary<string, object> nodeProperties = new Dictionary<string, object>();

                        foreach (XElement element in node.Elements())
                        {
                            string name = element.Name.LocalName;

                            if (name != "")
                            {
                                // Each child element's local name maps to its text content; a
                                // repeated child name keeps the last value.
                                nodeProperties[name] = element.Value;
                            }
                        }

                        object existing;

                        if (properties.TryGetValue(id, out existing))
                        {
                            Dictionary<string, object> existingProperties = existing as Dictionary<string, object>;

                            if (existingProperties != null)
                            {
                                // When the same id appears again, values already stored for it
                                // overwrite the new node's values, so for conflicting names the
                                // earlier node wins, while names only in the newer node are added.
                                foreach (KeyValuePair<string, object> property in existingProperties)
                                {
                                    nodeProperties[property.Key] = property.Value;
                                }
                            }
                        }

                        properties[id] = nodeProperties;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
