using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// UNIX system information.
    /// </summary>
    internal sealed class UnixSystemInformation : ISystemInformation
    {
        #region Private fields
        /// <summary>
        /// These fields can hold results for later reads. Whether they are filled is decided inside
        /// the Execute bodies.
        /// </summary>
        private Dictionary<string, string> _osRelease;
        private string[] _ethernetCards;
        private string[] _diskSerialNumbers;
        private Dictionary<string, object> _displayProperties;
        #endregion

        #region Private static methods
        /// <summary>
        /// This is static and takes no arguments, so its result depends only on the machine, not on
        /// the instance.
        /// </summary>
        private static Dictionary<string, string> _createOsRelease()
        {
            return (Dictionary<string, string>)CodeVirtualizer.Execute(3414754,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(UnixSystemInformation).TypeHandle),
                null, null);
        }

        /// <summary>
        /// This takes the dictionary, a key and a value. How a duplicate key is handled is decided
        /// by Execute, so do not assume the first or the last value wins.
        /// </summary>
        private static void _addOsReleaseValue(Dictionary<string, string> values, string key, string value)
        {
            CodeVirtualizer.Execute(3416136,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(UnixSystemInformation).TypeHandle),
                null, new object[] { values, key, value });
        }

        /// <summary>
        /// Each call handles one line and adds into the caller's dictionary. The caller owns the
        /// dictionary.
        /// </summary>
        private static void _parseOsRelease(Dictionary<string, string> values, string line)
        {
            CodeVirtualizer.Execute(3417228,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(UnixSystemInformation).TypeHandle),
                null, new object[] { values, line });
        }

        /// <summary>
        /// This is a single-string transform with no state, so calling it twice on the same input
        /// gives the same kind of result.
        /// </summary>
        private static string _processOsReleaseValue(string value)
        {
            return (string)CodeVirtualizer.Execute(3417178, null, null, new object[] { value });
        }

        /// <summary>
        /// Gets the Ethernet card addresses.
        /// </summary>
        private static string[] _getEthernetCardAddresses()
        {
            // This is static, so the addresses are read fresh on each call unless the caller
            // stores them, for example in _ethernetCards.
            return (string[])CodeVirtualizer.Execute(3422294,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(UnixSystemInformation).TypeHandle),
                null, null);
        }

        /// <summary>
        /// Acquire serial number of disk drive
        /// </summary>
        /// <returns>
        /// Serial number of disk drive.
        /// </returns>
        private static string[] _getDiskSerialNumbers()
        {
            // This may return several serials, one per disk found. The array can be empty on
            // machines where none are readable.
            return (string[])CodeVirtualizer.Execute(3423713,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(UnixSystemInformation).TypeHandle),
                null, null);
        }

        /// <summary>
        /// Obtain information of display adapter.
        /// </summary>
        private static Dictionary<string, object> _createDisplayProperties()
        {
            // The dictionary type here is concrete, but DisplayProperties exposes it only as
            // IDictionary.
            return (Dictionary<string, object>)CodeVirtualizer.Execute(3423846,
                MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(UnixSystemInformation).TypeHandle),
                null, null);
        }
        #endregion

        #region Private property
        private Dictionary<string, string> OsRelease
        {
            get
            {
                // This is private and used by the OS getters. The parsed release values are shared
                // per instance.
                return (Dictionary<string, string>)CodeVirtualizer.Execute(3434574,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }
        #endregion

        #region Implements interface ISystemInformation

        /// <summary>
        /// Gets operating system information.
        /// </summary>
        public string OperatingSystem
        {
            get
            {
                // This member, OsRelease and DisplayProperties pass the reflected method, unlike
                // the other getters of this class.
                return (string)CodeVirtualizer.Execute(3412211,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }

        /// <summary>
        /// Gets the name of system, usually machine name.
        /// </summary>
        public string SystemName
        {
            get
            {
                // This and the following getters pass no method handle, only the instance.
                return (string)CodeVirtualizer.Execute(3412041, null, this, null);
            }
        }

        /// <summary>
        /// Gets the UUID of system.
        /// </summary>
        public string SystemUuid
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3412900, null, this, null);
            }
        }

        /// <summary>
        /// Gets the system manufacturer.
        /// </summary>
        public string SystemManufacturer
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3412739, null, this, null);
            }
        }

        /// <summary>
        /// Gets the name of system product.
        /// </summary>
        public string SystemProductName
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3412628, null, this, null);
            }
        }

        /// <summary>
        /// The total amount of physical memory
        /// </summary>
        public long TotalPhysicalMemory
        {
            get
            {
                // The value is a long, so sizes above 2 GB do not overflow.
                return (long)CodeVirtualizer.Execute(3412523, null, this, null);
            }
        }

        /// <summary>
        /// Gets the current memory usage.
        /// </summary>
        public long CurrentMemoryUsage
        {
            get
            {
                return (long)CodeVirtualizer.Execute(3413454, null, this, null);
            }
        }

        /// <summary>
        /// Gets the number of processor installed on system.
        /// </summary>
        public int ProcessorCount
        {
            get
            {
                return (int)CodeVirtualizer.Execute(3415062, null, this, null);
            }
        }

        /// <summary>
        /// Gets the number of logical processor.
        /// </summary>
        public int LogicalProcessorCount
        {
            get
            {
                return (int)CodeVirtualizer.Execute(3413342, null, this, null);
            }
        }

        /// <summary>
        /// Gets the ID of processor.
        /// </summary>
        public string ProcessorId
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3413091, null, this, null);
            }
        }

        /// <summary>
        /// Gets the name of processor.
        /// </summary>
        public string ProcessorName
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3413950, null, this, null);
            }
        }

        /// <summary>
        /// Gets the type of processor
        /// </summary>
        public string ProcessorType
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3413843, null, this, null);
            }
        }

        /// <summary>
        /// Gets the architecture of processor.
        /// </summary>
        public string ProcessorArchitecture
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3413673, null, this, null);
            }
        }

        /// <summary>
        /// Gets the feature of processor.
        /// </summary>
        public string[] ProcessorFeatures
        {
            get
            {
                return (string[])CodeVirtualizer.Execute(3413572, null, this, null);
            }
        }

        /// <summary>
        /// Gets installed ethernet card hardware addresses.
        /// </summary>
        public string[] EthernetCards
        {
            get
            {
                // The result is an array of hardware address strings. It can be cached in
                // _ethernetCards.
                return (string[])CodeVirtualizer.Execute(3434932, null, this, null);
            }
        }

        /// <summary>
        /// Gets physical disk serial numbers.
        /// </summary>
        public string[] DiskSerialNumbers
        {
            get
            {
                // This can be cached in _diskSerialNumbers, so repeated reads may return the same
                // array object.
                return (string[])CodeVirtualizer.Execute(3434788, null, this, null);
            }
        }

        /// <summary>
        /// Gets the serial number of motherboard.
        /// </summary>
        public string MotherboardSerialNumber
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3434627, null, this, null);
            }
        }

        /// <summary>
        /// Gets the serial number of BIOS.
        /// </summary>
        public string BiosSerialNumber
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3434718, null, this, null);
            }
        }

        /// <summary>
        /// Gets the display adapter properties
        /// </summary>
        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                // The result can be cached in _displayProperties and is handed out as IDictionary.
                return (IDictionary<string, object>)CodeVirtualizer.Execute(3413198,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }
        #endregion
    }
}
