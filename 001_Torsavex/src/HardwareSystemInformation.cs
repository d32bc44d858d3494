using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using Torsavex.Licensing;

/// <summary>
/// Default system information provider
/// </summary>
internal sealed class HardwareSystemInformation : ISystemInformation
{
    /// <summary>
    /// Default instance
    /// </summary>
    public static readonly ISystemInformation Instance = new HardwareSystemInformation();

    /// <summary>
    /// The name of the operating system.
    /// </summary>
    public string OperatingSystem
    {
        get
        {
            // Both Caption and OSArchitecture are requested, but only the first returned value is
            // used; with two properties asked for, the order of the returned array decides whether
            // this is the caption or the architecture.
            var a = WmiQuery.QueryProperties("Win32_OperatingSystem", new[] { "Caption", "OSArchitecture" });
            // An empty result, such as a query that returns no instances, gives an empty string
            // rather than an exception.
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the name of the system.
    /// </summary>
    /// <value>
    /// The name of the system.
    /// </value>
    public string SystemName
    {
        get
        {
            var a = WmiQuery.QueryProperties("Win32_OperatingSystem", new[] { "Caption" });
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the manufacturer of the computer.
    /// </summary>
    /// <value>
    /// The system manufacturer.
    /// </value>
    public string SystemManufacturer
    {
        get
        {
            var a = WmiQuery.QueryProperties("Win32_ComputerSystem", new[] { "Manufacturer" });
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the product name.
    /// </summary>
    /// <value>
    /// The name of the system product.
    /// </value>
    public string SystemProductName
    {
        get
        {
            var a = WmiQuery.QueryProperties("Win32_ComputerSystem", new[] { "Model" });
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the total physical memory.
    /// </summary>
    /// <value>
    /// The total physical memory.
    /// </value>
    public long TotalPhysicalMemory
    {
        get
        {
            try
            {
                // Sums the Capacity of every installed memory module, so two 8 GB modules give
                // 17179869184 bytes.
                var a = WmiQuery.QueryAllProperties("Win32_PhysicalMemory");

                var b = 0L;
                foreach (var c in a)
                {
                    // Convert.ToInt64 turns a null Capacity into zero, so a module that reports no
                    // capacity adds nothing to the sum.
                    b += Convert.ToInt64(c["Capacity"]);
                }

                return b;
            }
            catch (Exception)
            {

            }

            // Any failure in the query or the conversion is swallowed, so callers see 0 rather
            // than an error.
            return 0;
        }
    }

    /// <summary>
    /// Gets the current memory usage.
    /// </summary>
    /// <value>
    /// The current memory usage.
    /// </value>
    public long CurrentMemoryUsage
    {
        get
        {
            // Get the current process.
            var a = Process.GetCurrentProcess();
            // If no process object comes back, the working set falls back to
            // Environment.WorkingSet.
            if (a == null)
            {
                return Environment.WorkingSet;
            }

            return a.WorkingSet64;
        }
    }

    /// <summary>
    /// Gets the processor count.
    /// </summary>
    /// <value>
    /// The processor count.
    /// </value>
    public int ProcessorCount
    {
        get
        {
            try
            {
                var a = WmiQuery.QueryAllProperties("Win32_ComputerSystem");
                foreach (var b in a)
                {
                    // Only the first instance is read; the loop exits on its first pass.
                    return Convert.ToInt32(b["NumberOfProcessors"]);
                }
            }
            catch (Exception)
            {

            }

            // Reached when the query returns no instances or throws, so 0 means unknown rather
            // than no processors.
            return 0;
        }
    }

    /// <summary>
    /// Gets the logical processor count.
    /// </summary>
    /// <value>
    /// The logical processor count.
    /// </value>
    public int LogicalProcessorCount
    {
        get
        {
            try
            {
                var a = WmiQuery.QueryAllProperties("Win32_ComputerSystem");
                foreach (var b in a)
                {
                    // Only the first Win32_ComputerSystem instance counts, as with ProcessorCount.
                    return Convert.ToInt32(b["NumberOfLogicalProcessors"]);
                }
            }
            catch (Exception)
            {

            }

            return 0;
        }
    }

    /// <summary>
    /// Gets the processor id.
    /// </summary>
    /// <value>
    /// The processor id.
    /// </value>
    public string ProcessorId
    {
        get
        {
            // On a machine with several processors, only the first value returned is used.
            var a = WmiQuery.QueryProperties("Win32_Processor", new[] { "ProcessorId" });
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the name of the processor.
    /// </summary>
    /// <value>
    /// The name of the processor.
    /// </value>
    public string ProcessorName
    {
        get
        {
            var a = WmiQuery.QueryProperties("Win32_Processor", new[] { "Name" });
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the type of the processor.
    /// </summary>
    /// <value>
    /// The type of the processor.
    /// </value>
    public string ProcessorType
    {
        get
        {
            var a = WmiQuery.QueryProperties("Win32_Processor", new[] { "ProcessorType" });
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the processor AddressWidth.
    /// </summary>
    /// <value>
    /// The processor AddressWidth.
    /// </value>
    public string ProcessorArchitecture
    {
        get
        {
            // AddressWidth is returned as text, for example "64", not as an architecture name.
            var a = WmiQuery.QueryProperties("Win32_Processor", new[] { "AddressWidth" });
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the processor features.
    /// </summary>
    /// <value>
    /// The processor features.
    /// </value>
    public string[] ProcessorFeatures
    {
        get
        {
            // This returns HotFixId values from Win32_QuickFixEngineering, one per installed
            // update, not processor data.
            return WmiQuery.QueryProperties("WIN32_QuickFixEngineering", new[] { "HotFixId" });
        }
    }

    /// <summary>
    /// Gets the ethernet cards.
    /// </summary>
    /// <value>
    /// The ethernet cards.
    /// </value>
    public string[] EthernetCards
    {
        get
        {
            // One entry per adapter configuration is returned, which can include configurations
            // with no MAC address.
            return WmiQuery.QueryProperties("Win32_NetworkAdapterConfiguration", new[] { "MacAddress" });
        }
    }

    /// <summary>
    /// Gets the disk serial numbers.
    /// </summary>
    /// <value>
    /// The disk serial numbers.
    /// </value>
    public string[] DiskSerialNumbers
    {
        get
        {
            return WmiQuery.QueryProperties("Win32_DiskDrive", new[] { "SerialNumber" });
        }
    }

    /// <summary>
    /// Gets the motherboard serial number.
    /// </summary>
    /// <value>
    /// The motherboard serial number.
    /// </value>
    public string MotherboardSerialNumber
    {
        get
        {
            var a = WmiQuery.QueryProperties("Win32_BaseBoard", new[] { "SerialNumber" });
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the bios serial number.
    /// </summary>
    /// <value>
    /// The bios serial number.
    /// </value>
    public string BiosSerialNumber
    {
        get
        {
            var a = WmiQuery.QueryProperties("Win32_BIOS", new[] { "SerialNumber" });
            if (a.Length < 1)
            {
                return string.Empty;
            }

            return a[0];
        }
    }

    /// <summary>
    /// Gets the display properties.
    /// </summary>
    /// <value>
    /// The display properties.
    /// </value>
    public IDictionary<string, object> DisplayProperties
    {
        get
        {
            // Only the first monitor's properties are returned; with no monitors, a new empty
            // dictionary is returned instead of null.
            var a = WmiQuery.QueryAllProperties("Win32_DesktopMonitor");
            foreach (var b in a)
            {
                return b;
            }

            return new Dictionary<string, object>();
        }
    }
}
