/*
 * Collects hardware and operating-system facts for licensing by running WQL queries through this
 * class's WMI helpers. Most properties read from per-instance dictionaries (computer system,
 * product, processor, base board, display), each filled by one query on first access and reused
 * afterwards. The operating system and BIOS serial properties instead run their query again on
 * every read. A missing or empty WMI value becomes an absent key, and each getter turns that into
 * an empty string, zero or empty array rather than throwing. Lazy fields are published with
 * Interlocked.CompareExchange, so concurrent first readers may each run a query, but all of them
 * return the first stored result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Torsavex.Licensing
{
    internal sealed partial class SystemInformation : ISystemInformation
    {
        public string OperatingSystem
        {
            get
            {
                // Both Version and Caption are requested, and ExecuteWql returns values in the
                // order their lines appear in the command output, so the first of whichever values
                // were present is returned.
                var results = ExecuteWql(Properties.Resources.Wql_Operating_System, "Version", "Caption");
                if (results.Length == 0)
                {
                    return String.Empty;
                }

                return results[0];
            }
        }

        public string SystemName
        {
            get
            {
                object result;
                // ExecuteWqlCore stores only non-empty trimmed strings, so the cast sees a string,
                // and an absent key means WMI gave no value or an empty one.
                if (!SystemInformationCache.TryGetValue(Properties.Resources.WmiCache_ComputerSystem_Name, out result))
                {
                    return String.Empty;
                }

                return (String)result;
            }
        }

        public string SystemUuid
        {
            get
            {
                object result;
                // This reads the computer-system-product dictionary, not the computer-system
                // dictionary that the neighbouring properties use.
                if (!ComputerSystemProductCache.TryGetValue(Properties.Resources.WmiCache_ComputerSystemProduct_Name, out result))
                {
                    return String.Empty;
                }

                return (String)result;
            }
        }

        public string SystemManufacturer
        {
            get
            {
                object result;
                if (!SystemInformationCache.TryGetValue(Properties.Resources.WmiCache_ComputerSystem_Manufacturer, out result))
                {
                    return String.Empty;
                }

                return (String)result;
            }
        }

        public string SystemProductName
        {
            get
            {
                object result;
                if (!SystemInformationCache.TryGetValue(Properties.Resources.WmiCache_ComputerSystem_Model, out result))
                {
                    return String.Empty;
                }

                return (String)result;
            }
        }

        public long TotalPhysicalMemory
        {
            get
            {
                object result;
                if (!SystemInformationCache.TryGetValue(Properties.Resources.WmiCache_ComputerSystem_TotalPhysicalMemory, out result))
                {
                    return 0L;
                }

                // The cached value is text, so Convert parses it; for example, a stored
                // "17179869184" yields 17179869184L, while text that is not a number makes Convert
                // throw.
                return Convert.ToInt64(result);
            }
        }

        public long CurrentMemoryUsage
        {
            get
            {
                // This reports the current process working set and falls back to
                // Environment.WorkingSet if no process object comes back; it is not cached, so it
                // changes between reads.
                var proc = Process.GetCurrentProcess();
                if (proc == null)
                {
                    return Environment.WorkingSet;
                }

                return proc.WorkingSet64;
            }
        }

        public int ProcessorCount
        {
            get
            {
                object result;
                // The same text-to-number conversion as TotalPhysicalMemory applies, with 0 when
                // the key is absent.
                if (!SystemInformationCache.TryGetValue(Properties.Resources.WmiCache_ComputerSystem_NumberOfProcessors, out result))
                {
                    return 0;
                }

                return Convert.ToInt32(result);
            }
        }

        public int LogicalProcessorCount
        {
            get
            {
                object result;
                if (!SystemInformationCache.TryGetValue(Properties.Resources.WmiCache_ComputerSystem_NumberOfLogicalProcessors, out result))
                {
                    return 0;
                }

                return Convert.ToInt32(result);
            }
        }

        public string ProcessorId
        {
            get
            {
                object result;
                // When the query returns several processors, ExecuteWqlWithCache keeps the last
                // value written for each key, so the processor properties describe a single
                // instance.
                if (!ProcessorCache.TryGetValue(Properties.Resources.WmiProcessorCache_ProcessorId, out result))
                {
                    return String.Empty;
                }

                return (String)result;
            }
        }

        public string ProcessorName
        {
            get
            {
                object result;
                if (!ProcessorCache.TryGetValue(Properties.Resources.WmiProcessorCache_ProcessorName, out result))
                {
                    return String.Empty;
                }

                return (String)result;
            }
        }

        public string ProcessorType
        {
            get
            {
                object result;
                if (!ProcessorCache.TryGetValue(Properties.Resources.WmiProcessorCache_ProcessorType, out result))
                {
                    return String.Empty;
                }

                return (String)result;
            }
        }

        public string ProcessorArchitecture
        {
            get
            {
                object result;
                if (!ProcessorCache.TryGetValue(Properties.Resources.WmiProcessorCache_ProcessorArchitecture, out result))
                {
                    return String.Empty;
                }

                return (String)result;
            }
        }

        public string[] ProcessorFeatures
        {
            get
            {
                object result;
                if (!ProcessorCache.TryGetValue(Properties.Resources.WmiProcessorCache_ProcessorFeatures, out result))
                {
                    return new string[0];
                }

                // The cache holds at most one string per key, so the array is either empty or has
                // exactly one element holding that whole value.
                return new string[] { (String)result };
            }
        }

        private string[] ethernetCards;
        public string[] EthernetCards
        {
            get
            {
                if (this.ethernetCards is null)
                {
                    // CompareExchange stores the result only while the field is still null, and a
                    // thread that loses the race discards its own array; since the query never
                    // returns null, an empty array is kept too and is not queried again.
                    Interlocked.CompareExchange(ref this.ethernetCards, QueryEthernetInformation(), null);
                }

                return this.ethernetCards;
            }
        }

        private string[] diskSerialNumbers;
        public string[] DiskSerialNumbers
        {
            get
            {
                if (diskSerialNumbers is null)
                {
                    // This uses the same lazy publication as EthernetCards, so an empty result is
                    // also cached.
                    Interlocked.CompareExchange(ref diskSerialNumbers, QueryDiskSerialNumbers(), null);
                }

                return diskSerialNumbers;
            }
        }

        public string MotherboardSerialNumber
        {
            get
            {
                object result;
                if (!this.BaseBoardCache.TryGetValue(Properties.Resources.WmiCache_BaseBoardSerialNumber_Name, out result))
                {
                    return String.Empty;
                }

                return (String)result;
            }
        }

        public string BiosSerialNumber
        {
            get
            {
                // nameof yields the text "BiosSerialNumber", which is both the selected property
                // and the key ExecuteWql keeps, so only output lines with that exact key
                // contribute.
                var results = ExecuteWql(Properties.Resources.Wql_Bios_Serial_Number, nameof(BiosSerialNumber));
                if (results.Length == 0)
                {
                    return String.Empty;
                }

                return results[0];
            }
        }

        /// <summary>
        /// Returns every physical-media serial that was found, and only when there is none falls
        /// back to the disk behind the temp directory; if that also gives nothing, the empty array
        /// from the first query is returned.
        /// </summary>
        private static string[] QueryDiskSerialNumbers()
        {
            var results = ExecuteWql(Properties.Resources.Wql_PhysicalMedia, Properties.Resources.Wql_PhysicalMedia_SerialNumber);
            if (results.Length == 0)
            {
                // Example: a temp path of C:\Temp\ has root C:\, which trims to C:, the form
                // placed into the partition query.
                var drive = Path.GetPathRoot(Path.GetTempPath()).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

                object result;
                // No property list is passed, so ExecuteWqlCore selects its resource default
                // property, and the serial key is then looked up in the resulting dictionary.
                if (ExecuteWqlWithCache(String.Format(Properties.Resources.WqlFormat_Partion_Access_Path, drive)).TryGetValue(Properties.Resources.WmiCache_DiskDriveSerialNumber_Name, out result))
                {
                    var diskSerialNumber = (String)result;
                    if (!String.IsNullOrEmpty(diskSerialNumber))
                    {
                        results = new[] { diskSerialNumber };
                    }
                }
            }

            return results;
        }

        public IDictionary<string, object> SystemInformationCache
        {
            get
            {
                if (this.systemInformationCache is null)
                {
                    // ExecuteWqlWithCache always returns a dictionary, possibly empty, so once it
                    // is stored the computer-system query is not repeated, even after a failure.
                    Interlocked.CompareExchange(ref this.systemInformationCache, QuerySystemInformationCache(), null);
                }

                return this.systemInformationCache;
            }
        }
        private Dictionary<string, object> systemInformationCache;

        private static Dictionary<string, object> QuerySystemInformationCache()
        {
            return ExecuteWqlWithCache(Properties.Resources.Wql_ComputerSystem);
        }

        public IDictionary<string, object> ComputerSystemProductCache
        {
            get
            {
                if (this.computerSystemProductCache is null)
                {
                    // The product query is filled and published lazily in the same way as
                    // SystemInformationCache.
                    Interlocked.CompareExchange(ref this.computerSystemProductCache, QueryComputerSystemProductCache(), null);
                }

                return this.computerSystemProductCache;
            }
        }
        private Dictionary<string, object> computerSystemProductCache;

        private static Dictionary<string, object> QueryComputerSystemProductCache()
        {
            return ExecuteWqlWithCache(Properties.Resources.Wql_ComputerSystemProduct);
        }

        public IDictionary<string, object> ProcessorCache
        {
            get
            {
                if (this.processorCache is null)
                {
                    // The processor query is filled lazily in the same way, so its properties all
                    // share one query result.
                    Interlocked.CompareExchange(ref this.processorCache, QueryProcessorCache(), null);
                }

                return this.processorCache;
            }
        }
        private Dictionary<string, object> processorCache;

        private static Dictionary<string, object> QueryProcessorCache()
        {
            return ExecuteWqlWithCache(Properties.Resources.Wql_Processor);
        }

        public IDictionary<string, object> BaseBoardCache
        {
            get
            {
                if (this.baseBoardCache is null)
                {
                    // The base-board dictionary is filled lazily in the same way on first read of
                    // MotherboardSerialNumber or this property.
                    Interlocked.CompareExchange(ref this.baseBoardCache, QueryBaseBoard(), null);
                }

                return this.baseBoardCache;
            }
        }
        private Dictionary<string, object> baseBoardCache;

        private static Dictionary<string, object> QueryBaseBoard()
        {
            return SystemInformation.ExecuteWqlWithCache(Properties.Resources.Wql_BaseBoard);
        }

        private static string[] QueryEthernetInformation()
        {
            var list = new List<string>();
            try
            {
                // Returns one MAC value per output line whose key matches and whose value is
                // non-empty; if an exception reaches this catch, the empty list gives an empty
                // array instead.
                var results = ExecuteWql(Properties.Resources.Wql_NetworkAdapter, Properties.Resources.Wql_NetworkAdapter_MACAddress);
                return results;
            }
            catch (Exception)
            {
            }

            return list.ToArray();
        }

        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                if (this.displayProperties is null)
                {
                    // The display query is filled lazily in the same way as the other
                    // dictionaries.
                    Interlocked.CompareExchange(ref this.displayProperties, QueryDisplayProperties(), null);
                }

                return this.displayProperties;
            }
        }
        private Dictionary<string, object> displayProperties;

        private static Dictionary<string, object> QueryDisplayProperties()
        {
            return ExecuteWqlWithCache(Properties.Resources.Wql_DisplayProperties);
        }
    }
}
