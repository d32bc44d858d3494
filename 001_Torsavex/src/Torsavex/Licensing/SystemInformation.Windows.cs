/*
 * Answers hardware and operating system questions on Windows by running wmic commands and parsing
 * their name=value output. Query builds and runs one command and hands each non-empty trimmed name
 * and value to a callback. GetProperties collects matching values across all instances, while
 * GetPropertyDictionary keeps one value per name. The array and dictionary properties are fetched
 * once and cached in their fields, and most scalar properties read one named key from those cached
 * dictionaries, giving an empty string, empty array or zero when the key is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Threading;

namespace Torsavex.Licensing
{
    [SupportedOSPlatform("Windows")]
    internal sealed class SystemInformation: Torsavex.Licensing.ISystemInformation
    {
        private string[] _DiskSerialNumbers;
        private Dictionary<string, object> _OSProperties;
        private Dictionary<string, object> _CSProperties;
        private Dictionary<string, object> _BIOSProperties;
        private string[] _EthernetCards;
        private Dictionary<string, object> _DisplayProperties;
        private Dictionary<string, object> _ProcessorProperties;

        /// <summary>
        /// Strips surrounding whitespace, then leading quote, '&lt;' and '(' characters and
        /// trailing quote, '&gt;' and ')' characters, so "&lt;(x)&gt;" followed by a carriage
        /// return becomes x, and null yields an empty string. Trim also removes the carriage return
        /// left behind because output is split on newlines only.
        /// </summary>
        private static string TrimValue(string value)
        {
            return String.IsNullOrEmpty(value) ? String.Empty : value.Trim().TrimStart('"', '<', '(').TrimEnd('"', '>', ')');
        }

        public string OperatingSystem
        {
            get
            {
                // Both Name and Caption are requested, and whichever value appears first in the
                // parsed output is returned, or an empty string if neither came back; this runs a
                // fresh query on every read.
                var results = ManagementUtility.GetProperties("Win32_OperatingSystem", "Name", "Caption");
                return results.Length > 0 ? results[0] : String.Empty;
            }
        }

        public string SystemName
        {
            // Like the scalar properties below, this reads one key from a cached dictionary and
            // casts it, so a missing key gives an empty string instead of an exception.
            get { return this.OSProperties.TryGetValue("CSName", out object value) ? ((string)value) : String.Empty; }
        }

        public string SystemUuid
        {
            get { return this.CSProperties.TryGetValue("UUID", out object value) ? ((string)value) : String.Empty; }
        }

        public string SystemManufacturer
        {
            get { return this.OSProperties.TryGetValue("RegisteredOrganization", out object value) ? ((string)value) : String.Empty; }
        }

        public string SystemProductName
        {
            get { return this.OSProperties.TryGetValue("Version", out object value) ? ((string)value) : String.Empty; }
        }

        public long TotalPhysicalMemory
        {
            // Convert.ToInt64 parses the string stored by Query, so a non-numeric value would make
            // Convert throw, while an absent key yields 0.
            get { return this.OSProperties.TryGetValue("TotalPhysicalMemory", out object value) ? Convert.ToInt64(value) : 0; }
        }

        public long CurrentMemoryUsage
        {
            get
            {
                // The Process handle is disposed after WorkingSet64 is read, and
                // Environment.WorkingSet is used if no process object comes back.
                using (System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess())
                    return currentProcess != null ? currentProcess.WorkingSet64 : Environment.WorkingSet;
            }
        }

        public int ProcessorCount
        {
            get { return this.OSProperties.TryGetValue("NumberOfCores", out object value) ? Convert.ToInt32(value) : 0; }
        }

        public int LogicalProcessorCount
        {
            get { return this.OSProperties.TryGetValue("NumberOfLogicalProcessors", out object value) ? Convert.ToInt32(value) : 0; }
        }

        public string ProcessorId
        {
            get { return this.ProcessorProperties.TryGetValue("ProcessorId", out object value) ? ((string)value) : String.Empty; }
        }

        public string ProcessorName
        {
            get { return this.ProcessorProperties.TryGetValue("Name", out object value) ? ((string)value) : String.Empty; }
        }

        public string ProcessorType
        {
            get { return this.ProcessorProperties.TryGetValue("ProcessorType", out object value) ? ((string)value) : String.Empty; }
        }

        public string ProcessorArchitecture
        {
            get { return this.ProcessorProperties.TryGetValue("Architecture", out object value) ? ((string)value) : String.Empty; }
        }

        public string[] ProcessorFeatures
        {
            // The single stored string is wrapped in a one-element array, and an absent key gives
            // an empty array.
            get { return this.ProcessorProperties.TryGetValue("IsProcessorFeaturePresent", out object value) ? new[] { (string)value } : new string[0]; }
        }

        public string[] EthernetCards
        {
            get
            {
                if (_EthernetCards == null)
                {
                    // Only the first stored fetch is kept: a concurrent caller may run the query
                    // too, but its result is dropped and every caller returns the stored array. An
                    // empty result is cached as well, so a failed query is not retried.
                    Interlocked.CompareExchange(ref _EthernetCards, FetchEthernetCardsOnPlatform(), null);
                }
                return _EthernetCards;
            }
        }

        public string[] DiskSerialNumbers
        {
            get
            {
                if (_DiskSerialNumbers == null)
                {
                    Interlocked.CompareExchange(ref _DiskSerialNumbers, FetchDiskSerialNumbersOnPlatform(), null);
                }
                return _DiskSerialNumbers;
            }
        }

        public string MotherboardSerialNumber
        {
            get { return this.BIOSProperties.TryGetValue("SerialNumber", out object value) ? ((string)value) : String.Empty; }
        }

        public string BiosSerialNumber
        {
            get
            {
                // Queried on every read rather than cached, returning the first serial number
                // found across BIOS instances or an empty string.
                var results = ManagementUtility.GetProperties("Win32_BIOS", "SerialNumber");
                return results.Length > 0 ? results[0] : String.Empty;
            }
        }

        /// <summary>
        /// Returns the serial numbers of all physical media when wmic reports any; otherwise it
        /// falls back to the volume serial number of the drive holding the temporary directory.
        /// </summary>
        private static string[] FetchDiskSerialNumbersOnPlatform()
        {
            string[] results = ManagementUtility.GetProperties("Win32_PhysicalMedia", "SerialNumber");
            if (results.Length > 0)
                return results;
            // For a temp path such as C:\Users\x\AppData\Local\Temp\ the root C:\ is trimmed to
            // C:, giving the class path Win32_logicaldisk.DeviceID="C:", which is queried for all
            // properties.
            var temporaryDirectory = System.IO.Path.GetPathRoot(System.IO.Path.GetTempPath()).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            var logicalDiskProperties = ManagementUtility.GetPropertyDictionary(String.Format(@"Win32_logicaldisk.DeviceID=""{0}""", temporaryDirectory));
            if (logicalDiskProperties.TryGetValue("VolumeSerialNumber", out object serialNumber))
            {
                string uuid = (string)serialNumber;
                if (String.IsNullOrEmpty(uuid) == false)
                    results = new[] { uuid };
            }
            // If neither source yields a value, the empty array from the first query is returned.
            return results;
        }

        /// <summary>
        /// Cached in the same way as EthernetCards, holding every property wmic reports for the
        /// operating system, keyed by property name with string values.
        /// </summary>
        public IDictionary<string, object> OSProperties
        {
            get
            {
                if (_OSProperties == null)
                {
                    Interlocked.CompareExchange(ref _OSProperties, FetchOSPropertiesOnPlatform(), null);
                }
                return _OSProperties;
            }
        }
        private static Dictionary<string, object> FetchOSPropertiesOnPlatform()
        {
            return ManagementUtility.GetPropertyDictionary("Win32_OperatingSystem");
        }

        public IDictionary<string, object> CSProperties
        {
            get
            {
                if (_CSProperties == null)
                {
                    Interlocked.CompareExchange(ref _CSProperties, FetchCSPropertiesOnPlatform(), null);
                }
                return _CSProperties;
            }
        }

        private static Dictionary<string, object> FetchCSPropertiesOnPlatform()
        {
            return ManagementUtility.GetPropertyDictionary("Win32_ComputerSystem");
        }

        public IDictionary<string, object> BIOSProperties
        {
            get
            {
                if (_BIOSProperties == null)
                {
                    Interlocked.CompareExchange(ref _BIOSProperties, FetchBIOSPropertiesOnPlatform(), null);
                }
                return _BIOSProperties;
            }
        }

        private static Dictionary<string, object> FetchBIOSPropertiesOnPlatform()
        {
            return ManagementUtility.GetPropertyDictionary("Win32_BIOS");
        }

        private static string[] FetchEthernetCardsOnPlatform()
        {
            var m = new List<string>();
            try
            {
                // Yields one MAC address per adapter configuration that reports one, since Query
                // skips empty values.
                return ManagementUtility.GetProperties("Win32_NetworkAdapterConfiguration", "MACAddress");
            }
            catch (Exception)
            {
            }
            return m.ToArray();
        }

        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                if (_DisplayProperties == null)
                {
                    Interlocked.CompareExchange(ref _DisplayProperties, FetchDisplayPropertiesOnPlatform(), null);
                }
                return _DisplayProperties;
            }
        }

        private static Dictionary<string, object> FetchDisplayPropertiesOnPlatform()
        {
            return ManagementUtility.GetPropertyDictionary("Win32_desktopmonitor");
        }

        public IDictionary<string, object> ProcessorProperties
        {
            get
            {
                if (_ProcessorProperties == null)
                {
                    Interlocked.CompareExchange(ref _ProcessorProperties, FetchProcessorPropertiesOnPlatform(), null);
                }
                return _ProcessorProperties;
            }
        }

        private static Dictionary<string, object> FetchProcessorPropertiesOnPlatform()
        {
            return ManagementUtility.GetPropertyDictionary("Win32_Processor");
        }

        private class ManagementUtility
        {
            /// <summary>
            /// Names from the callback are checked against the requested list with case-sensitive
            /// matching. Every matching value is kept in output order, so a class with several
            /// instances, such as multiple disks, contributes one entry per instance.
            /// </summary>
            public static string[] GetProperties(string className, params string[] propertyNames)
            {
                var results = new List<string>();
                Query(className, propertyNames, (name, value) =>
                {
                    if (propertyNames.Contains(name))
                        results.Add((string)value);
                });
                return results.ToArray();
            }

            public static Dictionary<string, object> GetPropertyDictionary(string className, params string[] propertyNames)
            {
                var properties = new Dictionary<string, object>();
                // With no names passed, all properties are requested. If several instances report
                // the same name, the later value overwrites the earlier one.
                Query(className, propertyNames, (name, value) => properties[name] = value);
                return properties;
            }

            private static void Query(string className, string[] propertyNames, Action<string, object> onProperty)
            {
                // An empty or missing list becomes the wmic wildcard, so every property is
                // returned.
                if (propertyNames == null || propertyNames.Length == 0)
                    propertyNames = new[] { "*" };
                // For example, class Win32_BIOS with SerialNumber gives: wmic path Win32_BIOS get
                // SerialNumber /value.
                string command = String.Format("wmic path {0} get {1} /value", className, String.Join(",", propertyNames));
                try
                {
                    string[] lines = CommandRunner.Execute(command, 10000).Split('\n', StringSplitOptions.None);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // The name is everything before the first '=' and the value everything
                        // after it, so values that contain '=' stay intact, while lines without
                        // '=' fail the match and are skipped.
                        Match match = Regex.Match(lines[i], @"^([^=]+)=(.*)$");
                        if (match.Success)
                        {
                            string name = TrimValue(match.Groups[1].Value);
                            string value = TrimValue(match.Groups[2].Value);
                            // Properties whose name or value trims to empty are never passed to
                            // the callback.
                            if (String.IsNullOrEmpty(name) == false && String.IsNullOrEmpty(value) == false)
                                onProperty(name, value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including one from running the command, is traced and
                    // swallowed, leaving callers with whatever results were gathered before it,
                    // often none.
                    System.Diagnostics.Trace.WriteLine("System information query failed.", ex.ToString());
                }
            }
        }
    }
}
