using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Security;


namespace HardwareId
{
    /// <summary>
    /// Default implementation for <see cref="IHardwareInfo"/>
    /// </summary>
    internal sealed class HardwareInfo : IHardwareInfo
    {
        /// <summary>
        /// Specifies global instance of <see cref="IHardwareInfo"/> that can be used anywhere.
        /// </summary>
        public static readonly IHardwareInfo Instance = new HardwareInfo();

        /// <summary>
        ///  Retrieves CPU (Central Processing Unit) Processor Id
        /// </summary>
        /// <returns>Processor Id</returns>
        public string CpuId
        {
            get
            {
                var infos = WmiScanner.Scan(Q.CPU, new string[] { Q.PROCESSORID, Q.NAME });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the HDD (Hard Disk) serial number.
        /// </summary>
        /// <returns>HDD serial number</returns>
        public string HardDriveSerialNumber
        {
            get
            {
                var infos = WmiScanner.Scan(Q.PHYSICALDISK, new string[] { Q.SERIALNUMBER });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the motherboard serial number
        /// </summary>
        /// <returns>The motherboard serial number</returns>
        public string MotherboardSerialNumber
        {
            get
            {
                var infos = WmiScanner.Scan(Q.BASEBOARD, new string[] { Q.SERIALNUMBER });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the BIOS serial number
        /// </summary>
        public string BiosSerialNumber
        {
            get
            {
                var infos = WmiScanner.Scan(Q.BIOS, new string[] { Q.SERIALNUMBER });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the BIOS version
        /// </summary>
        public string BiosVersion
        {
            get
            {
                var infos = WmiScanner.Scan(Q.BIOS, new string[] { Q.VERSION });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the sum of the capacities of all memory modules, or 0 if the query fails.
        /// </summary>
        public long TotalPhysicalMemory
        {
            get
            {
                try
                {
                    var modules = WmiScanner.ScanAll(Q.PHYSICALMEMORY);
                    long total = 0L;
                    foreach (var module in modules)
                    {
                        total += Convert.ToInt64(module[Q.CAPACITY]);
                    }
                    return total;
                }
                catch (Exception)
                {
                }
                return 0L;
            }
        }

        /// <summary>
        /// Retrieves the working set of the current process.
        /// </summary>
        public long WorkingSet
        {
            get
            {
                var process = Process.GetCurrentProcess();
                if (process == null)
                    return Environment.WorkingSet;
                return process.WorkingSet64;
            }
        }

        /// <summary>
        /// Retrieves the number of processors, or 0 if the query fails.
        /// </summary>
        public int ProcessorCount
        {
            get
            {
                try
                {
                    foreach (var info in WmiScanner.ScanAll(Q.COMPUTERSYSTEM))
                    {
                        return Convert.ToInt32(info[Q.NUMBEROFPROCESSORS]);
                    }
                }
                catch (Exception)
                {
                }
                return 0;
            }
        }

        /// <summary>
        /// Retrieves the number of processor cores, or 0 if the query fails.
        /// </summary>
        public int CoreCount
        {
            get
            {
                try
                {
                    foreach (var info in WmiScanner.ScanAll(Q.CPU))
                    {
                        return Convert.ToInt32(info[Q.NUMBEROFCORES]);
                    }
                }
                catch (Exception)
                {
                }
                return 0;
            }
        }

        /// <summary>
        /// Retrieves the Registered Owner for the operating system
        /// </summary>
        /// <returns> The registered Owner for this operating system </returns>
        public string WindowsRegisteredOwner
        {
            get
            {
                var infos = WmiScanner.Scan(Q.OPERATINGSYSTEM, new string[] { Q.REGISTEREDUSER });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the operating system version
        /// </summary>
        public string WindowsVersion
        {
            get
            {
                var infos = WmiScanner.Scan(Q.OPERATINGSYSTEM, new string[] { Q.VERSION });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the operating system name
        /// </summary>
        public string OperatingSystemName
        {
            get
            {
                var infos = WmiScanner.Scan(Q.OPERATINGSYSTEM, new string[] { Q.CAPTION });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the computer manufacturer
        /// </summary>
        public string ComputerManufacturer
        {
            get
            {
                var infos = WmiScanner.Scan(Q.COMPUTERSYSTEM, new string[] { Q.MANUFACTURER });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the WindowsSerialNumber.
        /// </summary>
        /// <returns>WindowsSerialNumber</returns>
        public string[] WindowsSerialNumbers
        {
            get
            {
                return WmiScanner.Scan(Q.OPERATINGSYSTEM, new string[] { Q.SERIALNUMBER });
            }
        }
        /// <summary>
        /// Retrieves the MacAddressses.
        /// </summary>
        /// <returns>MacAddresses</returns>
        public string[] MacAddresses
        {
            get
            {
                return WmiScanner.Scan(Q.NETWORKADAPTERCONFIGURATION, new string[] { Q.MACADDRESS });
            }
        }
        /// <summary>
        /// Retrieves a list of Physical Drives in the system.
        /// <remarks>If the disk drive query returns nothing, the drive holding the system temp path is returned when found, otherwise all drives found.</remarks>
        /// </summary>
        /// <returns></returns>
        public string[] PhysicalDrives
        {
            get
            {
                string[] result = WmiScanner.Scan(Q.DISKDRIVE, new string[] { Q.DEVICEID });
                if (result.Length != 0)
                    return result;
                string systemDrive = Path.GetTempPath();
                if (systemDrive != null)
                {
                    systemDrive = Path.GetPathRoot(systemDrive).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                }
                List<string> physicalDrives = new List<string>();
                foreach (Dictionary<String, Object> queryObj in WmiScanner.ScanAll(Q.LOGICALDISKTOPARTITION))
                {
                    string physicalDisk = queryObj[Q.ANTECEDENT] as string;
                    if (string.IsNullOrEmpty(physicalDisk)) continue;
                    string driveLetter = queryObj[Q.DEPENDENT] as string;
                    string volumeName = queryObj[Q.VOLUMENAME] as string;
                    if (String.Equals(driveLetter, systemDrive, StringComparison.OrdinalIgnoreCase)
                        || String.Equals(volumeName, systemDrive, StringComparison.OrdinalIgnoreCase))
                        return new string[] { physicalDisk };
                    physicalDrives.Add(physicalDisk);
                }
                return physicalDrives.ToArray();
            }
        }
        /// <summary>
        /// Retrieves the UUID of the computer
        /// </summary>
        /// <returns></returns>
        public string ComputerUUID
        {
            get
            {
                var infos = WmiScanner.Scan(Q.COMPUTERSYSTEMPRODUCT, new string[] { Q.UUID });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the computer model
        /// </summary>
        public string ComputerModel
        {
            get
            {
                var infos = WmiScanner.Scan(Q.COMPUTERSYSTEM, new string[] { Q.MODEL });
                if (!infos.Any())
                    return string.Empty;
                return infos[0];
            }
        }

        /// <summary>
        /// Retrieves the first dictionary from the scan query <see cref="Q.COMPUTERSYSTEM"/> properties, returns an empty dictionary if no results are found.
        /// </summary>
        public IDictionary<string, object> ComputerSystemInfo
        {
            get
            {
                foreach (var info in WmiScanner.ScanAll(Q.COMPUTERSYSTEM))
                {
                    return info;
                }
                return new Dictionary<string, object>();
            }
        }

        public HardwareInfo() { }
    }
}
