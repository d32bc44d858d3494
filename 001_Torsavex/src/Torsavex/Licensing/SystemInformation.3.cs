/*
 * Reports machine details gathered through WMI queries run by ManagementObjectSearcher. Most
 * getters read HardwareValues, which on first access runs one query per key through
 * QueryManagementValues and caches the trimmed, joined text. Memory figures come from
 * MemoryValues, which QueryManagementProperties fills with per-property strings merged across all
 * returned objects. The first call to any HardwareValues-based getter pays for every hardware
 * query at once. Getters fall back to null, an empty array, 0 or Environment and
 * RuntimeInformation values when a key is absent. Failed queries are stored as null, so a failure
 * and an absent value look the same to callers.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace Torsavex.Licensing
{
    internal sealed class SystemInformation : ISystemInformation
    {
        private Dictionary<string, string> hardwareValues;
        private Dictionary<string, object> memoryValues;
        private Dictionary<string, object> auxiliaryValues1;
        private Dictionary<string, object> auxiliaryValues2;
        private Dictionary<string, object> auxiliaryValues3;
        private Dictionary<string, object> auxiliaryValues4;
        public string OperatingSystem
        {
            get
            {
                // The OS description string itself is the lookup key; a HardwareValues entry under
                // that exact text wins, otherwise the description is returned. This lookup still
                // triggers the full HardwareValues load.
                if (this.HardwareValues is { } values && values.TryGetValue(RuntimeInformation.OSDescription, out string value))
                {
                    return value;
                }
                return RuntimeInformation.OSDescription;
            }
        }

        /// <remarks>
        /// Alias for <see cref="P:Torsavex.Licensing.ISystemInformation.MotherboardSerialNumber" />.
        /// </remarks>
        public string SystemName => this.MotherboardSerialNumber;
        public string SystemUuid
        {
            get
            {
                // Not cached: the query runs on every access. A failed query gives null, and any
                // other result is upper-cased with the invariant culture.
                string text = SystemInformation.QueryManagementValues(kqbemory.uivysowt(8108));
                if (text == null)
                {
                    return null;
                }
                return text.ToUpperInvariant();
            }
        }

        /// <remarks>
        /// Alias for <see cref="P:Torsavex.Licensing.ISystemInformation.BiosSerialNumber" />.
        /// </remarks>
        public string SystemManufacturer => this.BiosSerialNumber;

        /// <remarks>
        /// Alias for <see cref="P:Torsavex.Licensing.ISystemInformation.ProcessorId" />.
        /// </remarks>
        public string SystemProductName => this.ProcessorId;

        public long TotalPhysicalMemory
        {
            get
            {
                // Returns 0 when the entry is missing. When the stored value is an
                // IEnumerable<object>, every item is converted with Convert.ToInt64 and added up;
                // any other shape gives 0, and an item that cannot be converted throws.
                if (!this.MemoryValues.TryGetValue(kqbemory.uivysowt(8172), out var value))
                {
                    return 0L;
                }
                long num = 0L;
                if (value is IEnumerable<object> items)
                {
                    foreach (object item in items)
                    {
                        num += Convert.ToInt64(item);
                    }
                }
                return num;
            }
        }

        /// <summary>
        /// Private memory of the current process only, not a machine-wide figure.
        /// </summary>
        public long CurrentMemoryUsage => Process.GetCurrentProcess().PrivateMemorySize64;

        public int ProcessorCount
        {
            get
            {
                // Falls back to Environment.ProcessorCount when the key is missing, holds null, or
                // holds text that int.TryParse rejects; LogicalProcessorCount uses the same
                // fallback.
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(2742), out string value) && int.TryParse(value, out var result))
                {
                    return result;
                }
                return Environment.ProcessorCount;
            }
        }

        public int LogicalProcessorCount
        {
            get
            {
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(8176), out string value) && int.TryParse(value, out var result))
                {
                    return result;
                }
                return Environment.ProcessorCount;
            }
        }

        public string ProcessorId
        {
            get
            {
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(7172), out string value))
                {
                    return value;
                }
                return null;
            }
        }

        public string ProcessorName
        {
            get
            {
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(2675), out string value))
                {
                    return value;
                }
                return null;
            }
        }

        public string ProcessorType
        {
            get
            {
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(8252), out string value))
                {
                    return value;
                }
                return null;
            }
        }

        public string ProcessorArchitecture
        {
            get
            {
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(8263), out string value))
                {
                    return value;
                }
                return null;
            }
        }

        public string[] ProcessorFeatures
        {
            get
            {
                // SetValue stores null when a query fails, so TryGetValue can succeed with a null
                // value. Split then throws and the catch returns null, whereas an absent key gives
                // an empty array.
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(2685), out string value))
                {
                    try
                    {
                        // Splitting on the same separator that QueryManagementValues joins with
                        // returns each joined part as one element.
                        return value.Split(new[] { kqbemory.uivysowt(5680) }, StringSplitOptions.None);
                    }
                    catch
                    {
                        return null;
                    }
                }
                return new string[0];
            }
        }

        public string[] EthernetCards
        {
            get
            {
                try
                {
                    string[] array = null;
                    if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(5659), out string value))
                    {
                        array = value.Split(new[] { kqbemory.uivysowt(5680) }, StringSplitOptions.None);
                    }
                    List<string> list = new List<string>();
                    if (array != null)
                    {
                        string[] array2 = array;
                        foreach (string text in array2)
                        {
                            // Each entry is split on another separator and read as name/value
                            // pairs. An entry with an odd number of parts is skipped entirely, so
                            // four parts give up to two items and three parts give none. Pairs
                            // with an empty side are dropped, and the rest are joined with a third
                            // separator.
                            string[] array3 = text.Trim().Split(new[] { kqbemory.uivysowt(5662) }, StringSplitOptions.None);
                            if (array3.Length % kqbemorz.uivysowx(2) == 0)
                            {
                                for (int j = kqbemorz.uivysowx(0); j < array3.Length; j += kqbemorz.uivysowx(2))
                                {
                                    string text2 = array3[j].Trim();
                                    string text3 = array3[j + kqbemorz.uivysowx(1)].Trim();
                                    if (text2.Length != 0 && text3.Length != 0)
                                    {
                                        string item = text2 + kqbemory.uivysowt(4921) + text3;
                                        list.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    return list.ToArray();
                }
                catch
                {
                    return null;
                }
            }
        }

        public string[] DiskSerialNumbers
        {
            get
            {
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(2703), out string value))
                {
                    // No catch here: a null stored value makes Split throw NullReferenceException
                    // out of this getter.
                    return value.Split(new[] { kqbemory.uivysowt(5680) }, StringSplitOptions.None);
                }
                return new string[0];
            }
        }

        public string MotherboardSerialNumber
        {
            get
            {
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(1508), out string value))
                {
                    // A null stored value makes Trim throw out of this getter; BiosSerialNumber
                    // behaves the same way.
                    return value.Trim();
                }
                return null;
            }
        }

        public string BiosSerialNumber
        {
            get
            {
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(8299), out string value))
                {
                    return value.Trim();
                }
                return null;
            }
        }

        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                Dictionary<string, object> dictionary2 = null;
                // The stored text is parsed as a JSON object. Malformed JSON throws from
                // JsonConvert, and JSON null yields a null dictionary, so the method returns the
                // empty result.
                if (this.HardwareValues is { } values && values.TryGetValue(kqbemory.uivysowt(1943), out string value))
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        dictionary2 = JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
                    }
                    else
                    {
                        dictionary2 = new Dictionary<string, object>();
                    }
                }
                if (dictionary2 == null)
                {
                    return dictionary;
                }
                // Entries are copied into a new dictionary, so callers never share the parsed
                // object.
                lock (dictionary2)
                {
                    foreach (KeyValuePair<string, object> item in dictionary2)
                    {
                        dictionary[item.Key] = item.Value;
                    }
                    return dictionary;
                }
            }
        }

        private Dictionary<string, string> HardwareValues
        {
            get
            {
                if (hardwareValues != null)
                {
                    return hardwareValues;
                }
                // Built once and cached, even when every query failed and every value is null;
                // failures are therefore not retried for the lifetime of the instance.
                hardwareValues = SystemInformation.CreateHardwareValues();
                lock (hardwareValues)
                {
                    // Each line pairs a lookup key with a WMI query text, and all twelve queries
                    // run on this first access.
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(7172), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8321)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(8263), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8333)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(2685), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8355)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(2675), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8370)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(8252), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8386)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(2742), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8399)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(8176), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8414)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(2703), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8430)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(5659), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8441)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(1508), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8467)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(8299), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8481)));
                    SystemInformation.SetValue(hardwareValues, kqbemory.uivysowt(1943), SystemInformation.QueryManagementValues(kqbemory.uivysowt(8492)));
                    return hardwareValues;
                }
            }
        }

        private static Dictionary<string, string> CreateHardwareValues()
        {
            return new Dictionary<string, string>();
        }

        private static void SetValue(Dictionary<string, string> values, string key, string value)
        {
            // Overwrites any existing entry; null stays null rather than becoming empty.
            values[key] = ((value != null) ? value.Trim() : null);
        }

        private static string QueryManagementValues(string query)
        {
            try
            {
                using ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(query);
                // Flattens every property of every returned object into one list. Array values are
                // joined first, nulls are dropped, the rest are trimmed, and empty results are
                // removed before the final join. A query that matches nothing yields an empty
                // string, while an exception yields null.
                return string.Join(kqbemory.uivysowt(5680), managementObjectSearcher.Get().Cast<ManagementObject>()
                                                            .SelectMany((ManagementObject q) => q.Properties.Cast<PropertyData>())
                                                            .Select(delegate (PropertyData p)
                                                            {
                                                                object value = p.Value;
                                                                if (value == null)
                                                                {
                                                                    return null;
                                                                }
                                                                if (value is Array)
                                                                {
                                                                    return string.Join(kqbemory.uivysowt(5680), ((Array)value).OfType<object>().ToArray());
                                                                }
                                                                return value.ToString();
                                                            })
                                                            .Where((string v) => v != null)
                                                            .Select((string v) => v.Trim())
                                                            .Where((string v) => v.Length > 0).ToArray());
            }
            catch
            {
                return null;
            }
        }

        private Dictionary<string, object> MemoryValues
        {
            get
            {
                if (memoryValues != null)
                {
                    return memoryValues;
                }
                memoryValues = SystemInformation.CreateMemoryValues();
                lock (memoryValues)
                {
                    // Both query texts serve as dictionary keys, so each one's result is stored
                    // under its own query string.
                    SystemInformation.AddQueryResults(memoryValues, kqbemory.uivysowt(8240), kqbemory.uivysowt(8011));
                    return memoryValues;
                }
            }
        }

        private static Dictionary<string, object> CreateMemoryValues()
        {
            return new Dictionary<string, object>();
        }

        private static void AddQueryResults(Dictionary<string, object> values, params string[] queries)
        {
            foreach (string text in queries)
            {
                // A failed query stores null under its key, and a repeated query overwrites the
                // earlier entry.
                values[text] = SystemInformation.QueryManagementProperties(text);
            }
        }

        /// <summary>
        /// Each auxiliary dictionary is created empty on first access and reused afterwards.
        /// </summary>
        private Dictionary<string, object> AuxiliaryValues1 => auxiliaryValues1 ?? (auxiliaryValues1 = new Dictionary<string, object>());

        private Dictionary<string, object> AuxiliaryValues2 => auxiliaryValues2 ?? (auxiliaryValues2 = new Dictionary<string, object>());

        private Dictionary<string, object> AuxiliaryValues3 => auxiliaryValues3 ?? (auxiliaryValues3 = new Dictionary<string, object>());

        private Dictionary<string, object> AuxiliaryValues4 => auxiliaryValues4 ?? (auxiliaryValues4 = new Dictionary<string, object>());

        private static Dictionary<string, object> QueryManagementProperties(string query)
        {
            try
            {
                using ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(query);
                // For each returned object it keeps only non-null, non-array properties with
                // non-empty text and maps each name to its string. It then merges entries across
                // objects by name, joining values with the separator. For example, property P with
                // value 8 on one object and 16 on another becomes one entry for P holding both,
                // joined. Any exception returns null.
                return managementObjectSearcher.Get().Cast<ManagementBaseObject>().Select((mo) => mo.Properties.Cast<PropertyData>().Where(delegate (PropertyData v)
                {
                    object value2 = v.Value;
                    return value2 != null && !(value2 is Array) && v.Value.ToString().Length != 0;
                }).ToDictionary((PropertyData h) => h.Name, delegate (PropertyData l)
                {
                    object value = l.Value;
                    if (value == null)
                    {
                        return null;
                    }
                    if (value is Array)
                    {
                        return string.Join(kqbemory.uivysowt(5680), ((Array)value).OfType<object>().ToArray());
                    }
                    return value.ToString();
                })).SelectMany((d) => d).GroupBy((d) => d.Key, (k, g) => new
                {
                    Key = k,
                    Value = string.Join(kqbemory.uivysowt(5680), from v in g
                                                                 select v.Value)
                }).ToDictionary(x => x.Key, x => x.Value as object);
            }
            catch
            {
                return null;
            }
        }

        private static void ParseValues(Dictionary<string, object> values, string text)
        {
            if (text == null)
            {
                return;
            }
            // Splits the text into parts and skips empty ones; a null text leaves values
            // unchanged.
            string[] array = text.Split(new[] { kqbemory.uivysowt(5207) }, StringSplitOptions.None);
            foreach (string part in array)
            {
                if (string.IsNullOrEmpty(part))
                {
                    continue;
                }
                if (part.Contains(kqbemory.uivysowt(5618)))
                {
                    string[] array2 = part.Split(new[] { kqbemory.uivysowt(5862) }, StringSplitOptions.None);
                    // A marked part is used only if it splits into exactly two halves that both
                    // contain the marker and both meet the minimum length. Each half then loses
                    // its leading characters through Substring before being stored as key and
                    // value.
                    if (array2 != null && array2.Length == kqbemorz.uivysowx(2) && !string.IsNullOrEmpty(array2[kqbemorz.uivysowx(0)]) && array2[kqbemorz.uivysowx(0)].Contains(kqbemory.uivysowt(5618)) && array2[kqbemorz.uivysowx(1)].Contains(kqbemory.uivysowt(5618)) && array2[kqbemorz.uivysowx(0)].Length >= kqbemorz.uivysowx(3) && array2[kqbemorz.uivysowx(1)].Length >= kqbemorz.uivysowx(3))
                    {
                        values[array2[kqbemorz.uivysowx(0)].Substring(kqbemorz.uivysowx(1))] = array2[kqbemorz.uivysowx(1)].Substring(kqbemorz.uivysowx(1));
                    }
                }
                else
                {
                    // An unmarked part is stored only when it splits into exactly two pieces; a
                    // later duplicate key overwrites the earlier one.
                    string[] array3 = part.Split(new[] { kqbemory.uivysowt(5862) }, StringSplitOptions.None);
                    if (array3.Length == kqbemorz.uivysowx(2))
                    {
                        values[array3[kqbemorz.uivysowx(0)]] = array3[kqbemorz.uivysowx(1)];
                    }
                }
            }
        }
    }
}
