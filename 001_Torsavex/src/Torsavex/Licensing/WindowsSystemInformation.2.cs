/*
 * Answers the ISystemInformation hardware and OS questions on Windows by running WMI class queries
 * through SystemInformationService, which is used in two shapes: one takes a class and property
 * names and returns strings, the other takes a class and returns one property dictionary per row.
 * Each property issues its query anew whenever it is read, and this class keeps no state besides
 * Singleton. The single-string members return the first value or an empty string, the WMI-based
 * counts return 0 on failure, and DiskSerialNumbers narrows the disks to the one holding the temp
 * directory when it can.
 */
#pragma warning disable CS8600 // Converting null literal or possible null value to non-nullable type.
#pragma warning disable CS8602 // Dereference of a possibly null reference.
#pragma warning disable CS8603 // Possible null reference return.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;

namespace Torsavex.Licensing
{
    [SupportedOSPlatform("Windows")]
    internal sealed class WindowsSystemInformation : ISystemInformation
    {
        /// <summary>
        /// Shared instance; the class has no instance fields, so this one object carries no
        /// per-caller state.
        /// </summary>
        public static readonly ISystemInformation Singleton = new WindowsSystemInformation();

        public string OperatingSystem
        {
            get
            {
                // Two properties are requested, but only element 0 of the returned array is used,
                // and an empty array yields an empty string. The other single-string members below
                // follow the same first-or-empty rule.
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_OperatingSystem", new string[] { "Caption", "Version" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public string SystemName
        {
            get
            {
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_ComputerSystem", new string[] { "Name" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public string SystemUuid
        {
            get
            {
                // SystemUuid, SystemManufacturer and SystemProductName each query
                // Win32_ComputerSystemProduct separately, so reading all three runs three queries.
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_ComputerSystemProduct", new string[] { "UUID" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public string SystemManufacturer
        {
            get
            {
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_ComputerSystemProduct", new string[] { "Vendor" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public string SystemProductName
        {
            get
            {
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_ComputerSystemProduct", new string[] { "Name" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public long TotalPhysicalMemory
        {
            get
            {
                try
                {
                    // The Capacity of every returned row is summed; for example, two rows of
                    // 8589934592 give 17179869184. A null Capacity converts to 0, and any
                    // exception from the query, the key lookup or the conversion drops the partial
                    // sum and falls through to return 0.
                    IEnumerable<IDictionary<string, object>> info = SystemInformationService.GetWindowsSystemInformation("Win32_PhysicalMemory");

                    long totalPhysicalMemory = 0;
                    foreach (IDictionary<string, object> module in info)
                    {
                        totalPhysicalMemory += Convert.ToInt64(module["Capacity"]);
                    }

                    return totalPhysicalMemory;
                }
                catch (Exception)
                {
                    // A problem occurred when trying to determine the system's total physical memory.  Simply return 0.
                }

                return 0;
            }
        }

        public long CurrentMemoryUsage
        {
            get
            {
                // Working set in bytes of this process; if no Process object is obtained,
                // Environment.WorkingSet, which reports the same figure for the current process,
                // is used instead.
                Process currentProcess = Process.GetCurrentProcess();

                if (currentProcess == null)
                {
                    return Environment.WorkingSet;
                }

                return currentProcess.WorkingSet64;
            }
        }

        public int ProcessorCount
        {
            get
            {
                try
                {
                    // Only the first Win32_Processor row is read, so with several rows this
                    // reports the first one's NumberOfCores. Unlike
                    // WindowsOperatingSystem.ProcNumbOfCores, it does not skip a zero value or
                    // fall back, and it returns 0 when no row exists or anything throws.
                    IEnumerable<IDictionary<string, object>> info = SystemInformationService.GetWindowsSystemInformation("Win32_Processor");

                    foreach (IDictionary<string, object> processor in info)
                    {
                        return Convert.ToInt32(processor["NumberOfCores"]);
                    }
                }
                catch (Exception)
                {
                    // A problem occurred when trying to determine the system's processor count.  Simply return 0.
                }

                return 0;
            }
        }

        public int LogicalProcessorCount
        {
            get
            {
                try
                {
                    // Same first-row rule as ProcessorCount, reading NumberOfLogicalProcessors
                    // instead; no rows or an exception gives 0.
                    IEnumerable<IDictionary<string, object>> info = SystemInformationService.GetWindowsSystemInformation("Win32_Processor");

                    foreach (IDictionary<string, object> processor in info)
                    {
                        return Convert.ToInt32(processor["NumberOfLogicalProcessors"]);
                    }
                }
                catch (Exception)
                {
                    // A problem occurred when trying to determine the system's processor count.  Simply return 0.
                }

                return 0;
            }
        }

        public string ProcessorId
        {
            get
            {
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_Processor", new string[] { "ProcessorId" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public string ProcessorName
        {
            get
            {
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_Processor", new string[] { "Name" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public string ProcessorType
        {
            get
            {
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_Processor", new string[] { "Caption" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public string ProcessorArchitecture
        {
            get
            {
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_Processor", new string[] { "ProcessorType" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public string[] ProcessorFeatures
        {
            get
            {
                // The whole array is returned, possibly empty, rather than only its first element
                // as ProcessorId does.
                return SystemInformationService.GetWindowsSystemInformation("Win32_Processor", new string[] { "ProcessorId" });
            }
        }

        public string[] EthernetCards
        {
            get
            {
                // The array is passed through as is, so callers may receive an empty array.
                return SystemInformationService.GetWindowsSystemInformation("Win32_NetworkAdapter", new string[] { "Caption" });
            }
        }

        public string[] DiskSerialNumbers
        {
            get
            {
                // Serial numbers from Win32_PhysicalMedia take priority and are returned untouched
                // whenever any exist; the drive-by-drive search below runs only when none come
                // back.
                string[] serialNumbers = SystemInformationService.GetWindowsSystemInformation("Win32_PhysicalMedia", new string[] { "SerialNumber" });

                if (serialNumbers.Length != 0)
                {
                    return serialNumbers;
                }

                string rootPath = Path.GetTempPath();

                if (rootPath != null)
                {
                    rootPath = Path.GetPathRoot(rootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                }

                List<string> filteredSerialNumbers = new List<string>();

                foreach (IDictionary<string, object> drive in SystemInformationService.GetWindowsSystemInformation("Win32_DiskDrive"))
                {
                    // The as casts give null for non-string values, and a row with a null or empty
                    // serial is skipped entirely, so it can neither match nor be listed.
                    string serialNumber = drive["SerialNumber"] as string;

                    if (string.IsNullOrEmpty(serialNumber))
                    {
                        continue;
                    }

                    // Both VolumeSerialNumber and DeviceID are compared with the trimmed root,
                    // ignoring case, and the first matching row ends the search with its serial
                    // alone.
                    string volumeSerialNumber = drive["VolumeSerialNumber"] as string;
                    string volumePath = drive["DeviceID"] as string;

                    if (string.Equals(volumeSerialNumber, rootPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // This disk drive holds our temporary directory -- use it alone for our system identification.
                        return new string[] { serialNumber };
                    }

                    if (string.Equals(volumePath, rootPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // This disk drive holds our temporary directory -- use it alone for our system identification.
                        return new string[] { serialNumber };
                    }

                    // Reached only by rows that did not match. If no row matches, every non-empty
                    // serial is returned in enumeration order, or an empty array if there are
                    // none.
                    filteredSerialNumbers.Add(serialNumber);
                }

                return filteredSerialNumbers.ToArray();
            }
        }

        public string MotherboardSerialNumber
        {
            get
            {
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_BaseBoard", new string[] { "SerialNumber" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public string BiosSerialNumber
        {
            get
            {
                string[] info = SystemInformationService.GetWindowsSystemInformation("Win32_BIOS", new string[] { "SerialNumber" });

                if (info.Length == 0)
                {
                    return string.Empty;
                }

                return info[0];
            }
        }

        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                // Only the first monitor row is returned, as the very dictionary the service
                // produced; with no rows, a new empty dictionary is returned instead.
                foreach (IDictionary<string, object> properties in SystemInformationService.GetWindowsSystemInformation("Win32_DesktopMonitor"))
                {
                    return properties;
                }

                return new Dictionary<string, object>();
            }
        }
    }
}
