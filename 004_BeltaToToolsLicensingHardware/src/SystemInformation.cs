/*
 * Supplies machine details to the licensing library by querying WMI classes through
 * System.Management each time a property is read. The operating system, computer name, processor
 * and BIOS properties return a value from the first object the query yields, or null when it
 * yields none. The network card property collects every matching MAC address. Several members
 * return fixed null or zero, so anything reading those fields gets no data.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Torsavex.Licensing;

namespace BeltaTo.Tools.Licensing.Hardware
{
    public class SystemInformation : ISystemInformation
    {
        public string OperatingSystem
        {
            get
            {
                var firstOSQuery = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
                var searcher = new ManagementObjectSearcher(firstOSQuery);
                var os = searcher.Get();
                // The loop body returns at once, so only the first operating system instance is
                // read, and its Name is returned unparsed.
                foreach (var o in os) return (string) o["Name"];
                return null;
            }
        }

        public string SystemName
        {
            get
            {
                var firstMobo = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
                var searcher = new ManagementObjectSearcher(firstMobo);
                var moboSets = searcher.Get();
                // Win32_ComputerSystem's Name is the computer's name, not a motherboard value.
                foreach (var mobo in moboSets) return (string) mobo["Name"];
                return null;
            }
        }

        /// <summary>
        /// These members query nothing and return the same fixed value on every machine.
        /// </summary>
        public string SystemManufacturer => null;

        public string SystemProductName => null;

        public long TotalPhysicalMemory => 0;

        public long CurrentMemoryUsage => 0;

        public int ProcessorCount => 0;

        public int LogicalProcessorCount => 0;

        public string ProcessorId
        {
            get
            {
                var firstCPU = new ObjectQuery("SELECT * FROM Win32_Processor");
                var searcher = new ManagementObjectSearcher(firstCPU);
                var cpus = searcher.Get();
                // Each processor getter runs its own query, and only the first processor the query
                // returns is used.
                foreach (var cpu in cpus) return (string) cpu["ProcessorId"];
                return null;
            }
        }

        public string ProcessorName
        {
            get
            {
                var firstCPU = new ObjectQuery("SELECT * FROM Win32_Processor");
                var searcher = new ManagementObjectSearcher(firstCPU);
                var cpus = searcher.Get();
                foreach (var cpu in cpus) return (string) cpu["Name"];
                return null;
            }
        }

        public string ProcessorType
        {
            get
            {
                var firstCPU = new ObjectQuery("SELECT * FROM Win32_Processor");
                var searcher = new ManagementObjectSearcher(firstCPU);
                var cpus = searcher.Get();
                // ProcessorType and Architecture come back as numbers, so they are converted with
                // ToString rather than cast. For example, an Architecture of 9 becomes "9".
                foreach (var cpu in cpus) return cpu["ProcessorType"]?.ToString();
                return null;
            }
        }

        public string ProcessorArchitecture
        {
            get
            {
                var firstCPU = new ObjectQuery("SELECT * FROM Win32_Processor");
                var searcher = new ManagementObjectSearcher(firstCPU);
                var cpus = searcher.Get();
                foreach (var cpu in cpus) return cpu["Architecture"]?.ToString();
                return null;
            }
        }

        public string[] ProcessorFeatures => null;

        public string[] EthernetCards
        {
            get
            {
                var adapterQuery = new ObjectQuery(
                    "SELECT * FROM Win32_NetworkAdapter where (MACAddress is not NULL) and (PNPDeviceId like \"%PCI%\")");
                var searcher = new ManagementObjectSearcher(adapterQuery);
                var cards = new List<string>();
                var adapters = searcher.Get();
                foreach (var card in adapters)
                    cards.Add((string) card["MACAddress"]);
                return cards.ToArray();
            }
        }

        public string[] DiskSerialNumbers => null;

        public string MotherboardSerialNumber => null;

        public string BiosSerialNumber
        {
            get
            {
                var firstBios = new ObjectQuery("SELECT * FROM Win32_BIOS");
                var searcher = new ManagementObjectSearcher(firstBios);
                var bioses = searcher.Get();
                // Returns the first BIOS object's serial number as reported, or null when the
                // query yields none.
                foreach (var bios in bioses) return (string) bios["SerialNumber"];
                return null;
            }
        }

        public IDictionary<string, object> DisplayProperties => null;
    }
}
