/*
 * Reads operating system, computer, processor, memory, disk, BIOS and display identity values
 * through the _ManagementData helpers, passing them WMI class and property names. Each
 * single-string property takes the first element of the string array from
 * _ManagementDataCollector, and returns string.Empty when that array is empty. The numeric
 * properties walk the rows from _ManagementDataReader and turn any exception into 0. The class
 * keeps no state, so every property read runs its query again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.IO;

namespace Torsavex.Licensing
{
	internal sealed class _SystemInformation : ISystemInformation
	{
        /// <summary>
        /// One shared instance is enough because the class has no fields.
        /// </summary>
        public static readonly ISystemInformation Default = new _SystemInformation();

        public string OperatingSystem
        {
			get
			{
				// Only the first returned value is used. Any further values are ignored, and an
				// empty array yields string.Empty rather than null.
				var list = _ManagementData._ManagementDataCollector("Win32_OperatingSystem", "Caption");

				if(list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
        }

        public string SystemName
        {
			get
			{
				var list = _ManagementData._ManagementDataCollector("Win32_ComputerSystem", "Name");

				if (list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
		}

        public string SystemManufacturer
        {
			get
			{
				var list = _ManagementData._ManagementDataCollector("Win32_ComputerSystem", "Manufacturer");

				if (list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
		}

        public string SystemProductName
        {
			get
			{
				var list = _ManagementData._ManagementDataCollector("Win32_ComputerSystem", "Model");

				if (list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
		}
        public long TotalPhysicalMemory
        {
            get
            {
                try
                {
                    // Sums TotalPhysicalMemory over every row. For example, rows holding 4 GiB and
                    // 8 GiB give 12 GiB.
                    var dataCollector = _ManagementData._ManagementDataReader("Win32_ComputerSystem");

                    long l = 0;

                    foreach (var item in dataCollector)
                    {
                        // An exception here or during enumeration discards the partial sum and
                        // makes the getter return 0.
                        l += Convert.ToInt64(item["TotalPhysicalMemory"]);
                    }

                    return l;
                }
                catch (Exception)
                {
                }

                return 0;
            }
        }
        public long CurrentMemoryUsage
        {
            get
            {
                var p = Process.GetCurrentProcess();

                // Reports the current process working set. Environment.WorkingSet is used only if
                // the process reference is null.
                return p?.WorkingSet64 ?? Environment.WorkingSet;
            }
        }
        public int ProcessorCount
        {
            get
            {
                try
                {
                    // The loop returns from its first iteration, so only the first processor row's
                    // NumberOfCores is reported. The result is 0 when there are no rows or when
                    // reading or conversion throws.
                    foreach (var item in _ManagementData._ManagementDataReader("Win32_Processor"))
                    {
                        return Convert.ToInt32(item["NumberOfCores"]);
                    }
                }
                catch (Exception)
                {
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
                    // Same first-row-only pattern as ProcessorCount, reading
                    // NumberOfLogicalProcessors instead.
                    foreach (var item in _ManagementData._ManagementDataReader("Win32_Processor"))
                    {
                        return Convert.ToInt32(item["NumberOfLogicalProcessors"]);
                    }
                }
                catch (Exception)
                {
                }

                return 0;
            }
        }

        public string ProcessorId
        {
			get
			{
				var list = _ManagementData._ManagementDataCollector("Win32_Processor", "ProcessorId");

				if (list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
		}

        public string ProcessorName
        {
			get
			{
				var list = _ManagementData._ManagementDataCollector("Win32_Processor", "Name");

				if (list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
		}

        public string ProcessorType
        {
			get
			{
				var list = _ManagementData._ManagementDataCollector("Win32_Processor", "Caption");

				if (list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
		}

        public string ProcessorArchitecture
        {
			get
			{
				// Returns the first raw Architecture value as text without mapping it to a name.
				var list = _ManagementData._ManagementDataCollector("Win32_Processor", "Architecture");

				if (list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
		}

        public string[] ProcessorFeatures
        {
            get
            {
				// Unlike the single-value processor properties, this returns every row's value,
				// which may be an empty array.
				return _ManagementData._ManagementDataCollector("Win32_Processor", "Version");
            }
        }

        public string[] EthernetCards
        {
            get
            {
				return _ManagementData._ManagementDataCollector("Win32_NetworkAdapter", "Caption");
            }
        }

        public string[] DiskSerialNumbers
        {
            get
            {
                // When any Antecedent values come back, they are returned as they are and the
                // fallback below is skipped.
                var list = _ManagementData._ManagementDataCollector("Win32_LogicalDiskToPartition", "Antecedent");

                if(list.Length != 0)
                {
                    return list;
                }

                var r = Path.GetTempPath();

                if(r != null)
                {
                    r = Path.GetPathRoot(r).TrimEnd(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                }

                var result = new List<string>();
                string drive = null;
                string disk = null;

                // Rows with a null or empty Antecedent are skipped. If a row's Dependent or
                // Antecedent matches the temp drive ignoring case, only that row's Antecedent is
                // returned. Otherwise every non-empty Antecedent is collected.
                foreach (var item in _ManagementData._ManagementDataReader("Win32_LogicalDiskToPartition"))
                {
                    var temp = item["Antecedent"] as string;

                    if(string.IsNullOrEmpty(temp))
                    {
						continue;
                    }

                    drive = item["Dependent"] as string;
					disk = item["Antecedent"] as string;

                    if(string.Equals(drive,r,StringComparison.OrdinalIgnoreCase) || string.Equals(disk,r,StringComparison.OrdinalIgnoreCase))
                    {
                        return new string[] { temp };
                    }

					result.Add(temp);
                }

                return result.ToArray();
			}
        }

        public string MotherboardSerialNumber
        {
			get
			{
				// Reads IdentifyingNumber with the same first-value-or-empty rule as the other
				// single-string properties.
				var list = _ManagementData._ManagementDataCollector("Win32_ComputerSystemProduct", "IdentifyingNumber");

				if (list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
		}

        public string BiosSerialNumber
        {
			get
			{
				var list = _ManagementData._ManagementDataCollector("Win32_BIOS", "SerialNumber");

				if (list.Length > 0)
				{
					return list[0];
				}

				return string.Empty;
			}
		}

        public IDictionary<string, object> DisplayProperties
        {
            get
            {
				// Returns the first display configuration row itself. When there are no rows, a
				// new empty dictionary is returned instead of null.
				foreach (var item in _ManagementData._ManagementDataReader("Win32_DisplayConfiguration"))
				{
                    return item;
				}

                return new Dictionary<string, object>();
            }
        }
    }
}
