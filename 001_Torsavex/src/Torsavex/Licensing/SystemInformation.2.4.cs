using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Gathers hardware and operating system details through separately cached property groups.
    /// Every getter result is cast straight from an object, so the boxed type returned must match
    /// the declared property type exactly, or an InvalidCastException is thrown.
    /// </summary>
    internal sealed class SystemInformation : ISystemInformation
    {
        /// <summary>
        /// Backing caches for the private display groups below. They are instance fields, so each
        /// SystemInformation instance holds its own copies.
        /// </summary>
        private Dictionary<string, string> displayInfo;
        private Dictionary<string, object> displayCollection;
        private Dictionary<string, object> displayDevice;
        private Dictionary<string, object> displayOs;
        private Dictionary<string, object> displayComputerSystem;
        private Dictionary<string, object> displayBios;

        /// <summary>
        /// Gets the name of the operating system, for example: "Microsoft Windows XP Professional".
        /// </summary>
        /// <value>The name of the operating system, for example: "Microsoft Windows XP Professional".</value>
        public string OperatingSystem
        {
            get
            {
                // The MethodBase passed here is resolved against the runtime type through
                // GetType().TypeHandle, not a fixed type.
                return (string)CodeVirtualizer.Execute(
                    4555793,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the name of the system.
        /// </summary>
        /// <value>The name of the system.</value>
        public string SystemName
        {
            get
            {
                // Unlike OperatingSystem, this call passes null instead of the current MethodBase.
                return (string)CodeVirtualizer.Execute(
                    4556284,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the system UUID.
        /// </summary>
        /// <value>The system UUID.</value>
        public string SystemUuid
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4556112,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the system manufacturer.
        /// </summary>
        /// <value>The system manufacturer.</value>
        public string SystemManufacturer
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4556084,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the product name of the motherboard.
        /// </summary>
        /// <value>The product name of the motherboard.</value>
        public string SystemProductName
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4554855,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the total physical memory, in MB.
        /// </summary>
        /// <value>The total physical memory, in MB.</value>
        public long TotalPhysicalMemory
        {
            get
            {
                // Unboxing needs a boxed long here; a boxed int would fail the cast even though
                // the value would fit.
                return (long)CodeVirtualizer.Execute(
                    4557419,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the current memory usage, in MB.
        /// </summary>
        /// <value>The current memory usage, in MB.</value>
        public long CurrentMemoryUsage
        {
            get
            {
                return (long)CodeVirtualizer.Execute(
                    4557653,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the CPU count.
        /// </summary>
        /// <value>The CPU count.</value>
        public int ProcessorCount
        {
            get
            {
                // Unboxing needs a boxed int; any other numeric type fails the cast.
                return (int)CodeVirtualizer.Execute(
                    4556979,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the logical CPU count.
        /// </summary>
        /// <value>The logical CPU count.</value>
        public int LogicalProcessorCount
        {
            get
            {
                return (int)CodeVirtualizer.Execute(
                    4557212,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the processor id.
        /// </summary>
        /// <value>The processor id.</value>
        public string ProcessorId
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4557168,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the processor name.
        /// </summary>
        /// <value>The processor name.</value>
        public string ProcessorName
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4558556,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the processor type.
        /// </summary>
        /// <value>The processor type.</value>
        public string ProcessorType
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4558520,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the architecture of the processor, for example: "Alpha", "PowerPC", "MIPS", "SHX", "ARM" or "Itanium-based systems".
        /// </summary>
        /// <value>The architecture of the processor, for example: "Alpha", "PowerPC", "MIPS", "SHX", "ARM" or "Itanium-based systems".</value>
        public string ProcessorArchitecture
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4557366,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the processor features that are supported, for example, "FPU Emulation Support" or "Floating-point Precision Errata".
        /// </summary>
        /// <value>The processor features that are supported, for example, "FPU Emulation Support" or "Floating-point Precision Errata".</value>
        public string[] ProcessorFeatures
        {
            get
            {
                // The result may be null or an empty array. Callers should handle both before
                // indexing.
                return (string[])CodeVirtualizer.Execute(
                    4558791,
                    null,
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the network interface MAC addresses.
        /// </summary>
        /// <value>The network interface MAC addresses.</value>
        public string[] EthernetCards
        {
            get
            {
                // Each entry is one MAC address string, so the array holds one element per
                // reported interface.
                return (string[])CodeVirtualizer.Execute(
                    4619327,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets disk serial numbers.
        /// </summary>
        /// <value>Disk serial numbers.</value>
        public string[] DiskSerialNumbers
        {
            get
            {
                return (string[])CodeVirtualizer.Execute(
                    4615161,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the motherboard serial number.
        /// </summary>
        /// <value>The motherboard serial number.</value>
        public string MotherboardSerialNumber
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4614578,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets the bios serial number.
        /// </summary>
        /// <value>The bios serial number.</value>
        public string BiosSerialNumber
        {
            get
            {
                return (string)CodeVirtualizer.Execute(
                    4614422,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        /// <summary>
        /// Gets a set of display properties.
        /// </summary>
        /// <value>A set of display properties.</value>
        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                // Exposed as IDictionary so callers see only the interface, though the display
                // groups underneath are Dictionary instances.
                return (IDictionary<string, object>)CodeVirtualizer.Execute(
                    4615841,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        private Dictionary<string, string> DisplayInfo
        {
            get
            {
                // Returns string-to-string pairs, unlike the other display groups, which hold
                // object values.
                return (Dictionary<string, string>)CodeVirtualizer.Execute(
                    4615697,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        /// <summary>
        /// Static, so it cannot touch the instance caches. It only builds and returns a new
        /// dictionary.
        /// </summary>
        private static Dictionary<string, string> BuildDisplayInfo()
        {
            // Static methods resolve their MethodBase against typeof(SystemInformation), because
            // there is no instance to call GetType() on.
            return (Dictionary<string, string>)CodeVirtualizer.Execute(
                4615285,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle),
                null,
                null);
        }

        private static void AddKeyValue(Dictionary<string, string> dict, string key, string value)
        {
            // The argument order dict, key, value must stay in step with the parameter list.
            object[] a = new object[] { dict, key, value };
            CodeVirtualizer.Execute(
                4617011,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle),
                null,
                a);
        }

        private static string FormatTime(string time)
        {
            // The single argument is passed as it is, including a null time.
            object[] a = new object[] { time };
            return (string)CodeVirtualizer.Execute(
                4616300,
                null,
                null,
                a);
        }

        private Dictionary<string, object> DisplayCollection
        {
            get
            {
                return (Dictionary<string, object>)CodeVirtualizer.Execute(
                    4616668,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        private static Dictionary<string, object> BuildDisplayCollection()
        {
            return (Dictionary<string, object>)CodeVirtualizer.Execute(
                4617831,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle),
                null,
                null);
        }

        /// <summary>
        /// Because keys is a params array, a call with no keys passes an empty array, not null.
        /// </summary>
        private static void AddKeyValues(Dictionary<string, object> dict, params string[] keys)
        {
            // The keys array is passed as one element, not spread into separate arguments.
            object[] a = new object[] { dict, keys };
            CodeVirtualizer.Execute(
                4619238,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle),
                null,
                a);
        }

        private Dictionary<string, object> DisplayDevice
        {
            get
            {
                return (Dictionary<string, object>)CodeVirtualizer.Execute(
                    4619115,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        private Dictionary<string, object> DisplayOs
        {
            get
            {
                return (Dictionary<string, object>)CodeVirtualizer.Execute(
                    4618460,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        private Dictionary<string, object> DisplayComputerSystem
        {
            get
            {
                return (Dictionary<string, object>)CodeVirtualizer.Execute(
                    4618305,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        private Dictionary<string, object> DisplayBios
        {
            get
            {
                return (Dictionary<string, object>)CodeVirtualizer.Execute(
                    4618698,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this,
                    null);
            }
        }

        /// <summary>
        /// Takes a class name and returns one dictionary of that object's values.
        /// </summary>
        private static Dictionary<string, object> QueryObject(string className)
        {
            object[] a = new object[] { className };
            return (Dictionary<string, object>)CodeVirtualizer.Execute(
                4620027,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle),
                null,
                a);
        }

        private static void CopyProperties(Dictionary<string, object> objDisplayProperties, string propName)
        {
            // Argument order must match the parameter list: the target dictionary first, then the
            // property name.
            object[] a = new object[] { objDisplayProperties, propName };
            CodeVirtualizer.Execute(
                4554883,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle),
                null,
                a);
        }
    }
}
