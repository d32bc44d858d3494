/*
 * Gathers hardware and operating-system details for licensing by running text queries through
 * DefaultShellRunner and parsing their output into name/value pairs. The nested SystemQuery builds
 * each command from a source and property names, runs it, matches every output line against a
 * pattern and hands cleaned pairs to GetValues (a filtered list) or GetProperties (a dictionary).
 * Computer-system, processor, display, disk and network results are cached on first read with
 * Interlocked.CompareExchange. The operating-system, motherboard and BIOS properties run a fresh
 * query on every access. The TRACE define keeps the Trace.WriteLine call in RunQuery compiled into
 * this file whatever the build settings.
 */
#define TRACE

namespace Torsavex.Licensing
{
    ///<summary>
    ///The hardware for the executing system, including memory, disks, network cards, etc.
    ///</summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("Windows")]
    internal sealed class WindowsSystemInformation: Torsavex.Licensing.ISystemInformation
    {
        /// <summary>
        /// Normalises a raw token from query output: null or empty gives an empty string; otherwise
        /// whitespace is trimmed, then any run of leading quote, '&lt;' or '(' and any run of
        /// trailing quote, '&gt;' or ')' is removed. For example, '  "ABC123"  ' becomes 'ABC123'
        /// and '&lt;(x)&gt;' becomes 'x'. The characters need not pair up, so '"abc)' also becomes
        /// 'abc'.
        /// </summary>
        private static string CleanValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            return value.Trim().TrimStart(new char[]{'"','<','('}).TrimEnd(new char[]{'"','>',')'});
        }
        /// <summary>
        /// Lazily filled caches: null means not yet queried. Once set, a field is never reset, so
        /// later reads reuse the first result for the object's lifetime.
        /// </summary>
        private string[] diskSerialNumbers;
        private global::System.Collections.Generic.Dictionary<string,object> computerSystemProperties;
        private string[] ethernetCards;
        private global::System.Collections.Generic.Dictionary<string,object> displayProperties;
        private global::System.Collections.Generic.Dictionary<string,object> processorProperties;
        ///<summary>
        ///The host operating system name.
        ///</summary>
        public string OperatingSystem
        {
            get {
                // Not cached: each read runs a new command. The first value in output order wins,
                // so whichever of the two requested properties appears first in the output is
                // returned.
                string[] values = SystemQuery.GetValues(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 63043), new string[]{Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 58485), Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 57947)});
                if (values.Length == 0)
                {
                    return string.Empty;
                }
                return values[0];
            }
        }
        ///<summary>
        ///The host machine (eg: computer) name.
        ///</summary>
        public string SystemName
        {
            get {
                object value;
                // The dictionary holds only strings, because RunQuery passes cleaned strings, so
                // the cast matches what was stored. An absent or empty property was never added,
                // which gives string.Empty here.
                if (!this.ComputerSystemProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 58173), out value))
                {
                    return string.Empty;
                }
                return (string) value;
            }
        }
        ///<summary>
        ///The host manufacturer name.
        ///</summary>
        public string SystemManufacturer
        {
            get {
                object value;
                if (!this.ComputerSystemProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 62038), out value))
                {
                    return string.Empty;
                }
                return (string) value;
            }
        }
        ///<summary>
        ///The host product model.
        ///</summary>
        public string SystemProductName
        {
            get {
                object value;
                if (!this.ComputerSystemProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 59235), out value))
                {
                    return string.Empty;
                }
                return (string) value;
            }
        }
        ///<summary>
        ///The total physical memory visible to the operating system, in bytes.
        ///</summary>
        public long TotalPhysicalMemory
        {
            get {
                object value;
                if (this.ComputerSystemProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 60294), out value))
                {
                    // The stored value is a string, so Convert parses it. Text that is not a
                    // number throws FormatException instead of returning 0.
                    return global::System.Convert.ToInt64(value);
                }
                return 0L;
            }
        }
        ///<summary>
        ///The physical memory usage for the current process.
        ///</summary>
        public long CurrentMemoryUsage
        {
            get {
                // Reports the working set of the current process. Environment.WorkingSet is a
                // fallback that reads the same figure.
                global::System.Diagnostics.Process process = global::System.Diagnostics.Process.GetCurrentProcess();
                if (process == null)
                {
                    return global::System.Environment.WorkingSet;
                }
                return process.WorkingSet64;
            }
        }
        ///<summary>
        ///The physcial processor count.
        ///</summary>
        public int ProcessorCount
        {
            get {
                object value;
                if (this.ComputerSystemProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 60566), out value))
                {
                    return global::System.Convert.ToInt32(value);
                }
                return 0;
            }
        }
        ///<summary>
        ///The logical processor count.
        ///</summary>
        public int LogicalProcessorCount
        {
            get {
                object value;
                if (this.ComputerSystemProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 60859), out value))
                {
                    return global::System.Convert.ToInt32(value);
                }
                return 0;
            }
        }
        ///<summary>
        ///Processor serial number.
        ///</summary>
        public string ProcessorId
        {
            get {
                object value;
                if (!this.ProcessorProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 63346), out value))
                {
                    return string.Empty;
                }
                return (string) value;
            }
        }
        ///<summary>
        ///Processor name.
        ///</summary>
        public string ProcessorName
        {
            get {
                object value;
                if (!this.ProcessorProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 63234), out value))
                {
                    return string.Empty;
                }
                return (string) value;
            }
        }
        ///<summary>
        ///Processor type.
        ///</summary>
        public string ProcessorType
        {
            get {
                object value;
                if (!this.ProcessorProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 61381), out value))
                {
                    return string.Empty;
                }
                return (string) value;
            }
        }
        ///<summary>
        ///Processor architecture.
        ///</summary>
        public string ProcessorArchitecture
        {
            get {
                object value;
                if (!this.ProcessorProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 60452), out value))
                {
                    return string.Empty;
                }
                return (string) value;
            }
        }
        ///<summary>
        ///The installed processor features.
        ///</summary>
        public string[] ProcessorFeatures
        {
            get {
                object value;
                // Wraps the single stored value in a one-element array without splitting it, or
                // returns an empty array when the property was not reported.
                if (this.ProcessorProperties.TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 62008), out value))
                {
                    return new string[]{(string) value};
                }
                return new string[0];
            }
        }
        ///<summary>
        ///The installed network (ethernet) card's MAC addresses.
        ///</summary>
        public string[] EthernetCards
        {
            get {
                if (ethernetCards == null)
                {
                    // Several threads may run the query at once, but CompareExchange stores only
                    // the first result. Every caller then returns that same array, and the losing
                    // results are discarded.
                    global::System.Threading.Interlocked.CompareExchange(ref ethernetCards, QueryEthernetCards(), null);
                }
                return ethernetCards;
            }
        }
        ///<summary>
        ///Physical disk serial number.
        ///</summary>
        public string[] DiskSerialNumbers
        {
            get {
                if (diskSerialNumbers == null)
                {
                    global::System.Threading.Interlocked.CompareExchange(ref diskSerialNumbers, QueryDiskSerialNumbers(), null);
                }
                return diskSerialNumbers;
            }
        }
        ///<summary>
        ///Motherboard serial number.
        ///</summary>
        public string MotherboardSerialNumber
        {
            get {
                // Not cached: each read runs a new command and returns the first matching value,
                // or string.Empty when the query yields nothing or fails.
                string[] values = SystemQuery.GetValues(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 57590), new string[]{Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 60429)});
                if (values.Length == 0)
                {
                    return string.Empty;
                }
                return values[0];
            }
        }
        ///<summary>
        ///BIOS serial number.
        ///</summary>
        public string BiosSerialNumber
        {
            get {
                string[] values = SystemQuery.GetValues(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 61238), new string[]{Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 59512)});
                if (values.Length == 0)
                {
                    return string.Empty;
                }
                return values[0];
            }
        }
        ///<summary>
        ///CIM_VideoController properties.
        ///</summary>
        public global::System.Collections.Generic.IDictionary<string,object> DisplayProperties
        {
            get {
                if (displayProperties == null)
                {
                    global::System.Threading.Interlocked.CompareExchange(ref displayProperties, QueryDisplayProperties(), null);
                }
                return displayProperties;
            }
        }
        /// <summary>
        /// First asks for serial numbers across all disks. If that yields nothing, it falls back to
        /// a second query keyed by the drive that holds the temp directory. If both yield nothing,
        /// the empty array from the first query is returned.
        /// </summary>
        private static string[] QueryDiskSerialNumbers()
        {
            string[] serialNumbers = SystemQuery.GetValues(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 62055), new string[]{Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 58836)});
            if (serialNumbers.Length != 0)
            {
                return serialNumbers;
            }
            // Gets the drive root of the temp path with separators removed, so that it fits the
            // query template. For example, a temp path of 'C:\Users\a\AppData\Local\Temp\' gives
            // root 'C:\' and then 'C:'.
            string root = global::System.IO.Path.GetPathRoot(global::System.IO.Path.GetTempPath()).TrimEnd(new char[]{global::System.IO.Path.DirectorySeparatorChar,global::System.IO.Path.AltDirectorySeparatorChar});
            object value;
            // No property names are passed here, so RunQuery uses its default name list. The
            // serial is then looked up by its own key among whatever the query reports.
            if (SystemQuery.GetProperties(string.Format(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 59467), root)).TryGetValue(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 57432), out value))
            {
                string serialNumber = (string) value;
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    serialNumbers = new string[]{serialNumber};
                }
            }
            return serialNumbers;
        }
        ///<summary>
        ///The host computer system properties.
        ///</summary>
        public global::System.Collections.Generic.IDictionary<string,object> ComputerSystemProperties
        {
            get {
                if (computerSystemProperties == null)
                {
                    global::System.Threading.Interlocked.CompareExchange(ref computerSystemProperties, QueryComputerSystemProperties(), null);
                }
                return computerSystemProperties;
            }
        }
        private static global::System.Collections.Generic.Dictionary<string,object> QueryComputerSystemProperties()
        {
            // Passing an empty name array makes RunQuery substitute its default name list.
            // GetProperties keeps every pair the output yields, so the dictionary holds all
            // reported properties of the source, or is empty on failure.
            return SystemQuery.GetProperties(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 63120), new string[0]);
        }
        private static string[] QueryEthernetCards()
        {
            global::System.Collections.Generic.List<string> cards = new global::System.Collections.Generic.List<string>();
            try {
                // GetValues already catches command and parsing failures inside RunQuery and
                // returns whatever it collected. This handler only covers exceptions raised
                // outside that, such as while building the query strings.
                return SystemQuery.GetValues(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 58068), new string[]{Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 57614)});
            }
            catch (global::System.Exception) {
            }
            return cards.ToArray();
        }
        private static global::System.Collections.Generic.Dictionary<string,object> QueryDisplayProperties()
        {
            return SystemQuery.GetProperties(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 60601), new string[0]);
        }
        ///<summary>
        ///The host processor properties.
        ///</summary>
        public global::System.Collections.Generic.IDictionary<string,object> ProcessorProperties
        {
            get {
                if (processorProperties == null)
                {
                    global::System.Threading.Interlocked.CompareExchange(ref processorProperties, QueryProcessorProperties(), null);
                }
                return processorProperties;
            }
        }
        private static global::System.Collections.Generic.Dictionary<string,object> QueryProcessorProperties()
        {
            return SystemQuery.GetProperties(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 61988), new string[0]);
        }
        public WindowsSystemInformation()
        {
        }
        /// <summary>
        /// Runs one query per call and turns its line-based output into name/value pairs. Nothing
        /// is shared between calls.
        /// </summary>
        private class SystemQuery
        {
            /// <summary>
            /// Collects the values whose names appear in the caller's propertyNames, in output
            /// order and with duplicates kept. The check uses the caller's array, not RunQuery's
            /// default list, so an empty propertyNames yields no values.
            /// </summary>
            public static string[] GetValues(string source, params string[] propertyNames)
            {
                global::System.Collections.Generic.List<string> values = new global::System.Collections.Generic.List<string>();
                RunQuery(source, propertyNames, (name, value) =>
                {
                    if (global::System.Linq.Enumerable.Contains(propertyNames, name))
                    {
                        values.Add((string) value);
                    }
                });
                return values.ToArray();
            }
            /// <summary>
            /// Keeps every pair RunQuery reports, without filtering on propertyNames. A name seen
            /// twice keeps its last value.
            /// </summary>
            public static global::System.Collections.Generic.Dictionary<string,object> GetProperties(string source, params string[] propertyNames)
            {
                global::System.Collections.Generic.Dictionary<string,object> properties = new global::System.Collections.Generic.Dictionary<string, object>();
                RunQuery(source, propertyNames, (name, value) =>
                {
                    properties[name] = value;
                });
                return properties;
            }
            /// <summary>
            /// Builds the command from a format template, the source and the comma-joined property
            /// names, runs it with a limit of 10000, and reports each matching line. Any exception
            /// is written to the trace output and swallowed. Callbacks made before the failure
            /// stand, so callers receive partial or empty results and never an exception from here.
            /// </summary>
            private static void RunQuery(string source, string[] propertyNames, global::System.Action<string,object> onProperty)
            {
                if (propertyNames == null || propertyNames.Length == 0)
                {
                    propertyNames = new string[]{Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 58328)};
                }
                string command = string.Format(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 60206), source, string.Join(',', propertyNames));
                try {
                    // Splitting on '\n' alone leaves any '\r' at the end of a line, and
                    // CleanValue's Trim later removes it. Blank lines are dropped by
                    // RemoveEmptyEntries.
                    string[] lines = DefaultShellRunner.Run(command, 10000).Split('\n', global::System.StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // Group 1 of the pattern is taken as the property name and group 2 as its
                        // value. Lines that do not match are ignored.
                        global::System.Text.RegularExpressions.Match match = global::System.Text.RegularExpressions.Regex.Match(lines[i], Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 61091));
                        if (match.Success)
                        {
                            string name = CleanValue(match.Groups[1].Value);
                            string value = CleanValue(match.Groups[2].Value);
                            // Pairs whose name or value is empty after cleaning are skipped. An
                            // unset property is therefore absent from results rather than present
                            // as an empty string.
                            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value))
                            {
                                onProperty(name, value);
                            }
                        }
                    }
                }
                catch (global::System.Exception ex) {
                    global::System.Diagnostics.Trace.WriteLine(Torsavex.Licensing.StringDecryptor.cpuhcaaz("", 60472), ex.ToString());
                }
            }
        }
    }
}
