/*
 * Reports details of the local machine through ISystemInformation: operating system, machine name
 * and identifiers, memory, processor, network cards, disk, board and BIOS serials, and display
 * properties. Each public getter forwards to vyxtnhgc.jomalnti with its own integer, and some also
 * pass their own method resolved against the runtime type. One caption map and five property maps
 * sit in fields behind private properties and are built by static helpers: CreateCaptionMap,
 * AddCaption, FormatKey, the two CreatePropertyMap overloads, AddProperties and RemoveKeys. The
 * constructor assigns nothing, so every map field starts out null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    internal sealed class LocalSystemInformation : ISystemInformation
    {
        /// <summary>
        /// Captions map string to string, while the five property maps hold object values, so
        /// readers of those maps must cast each value.
        /// </summary>
        private Dictionary<string, string> captionMap;
        private Dictionary<string, object> processorMap;
        private Dictionary<string, object> modelMap;
        private Dictionary<string, object> familyMap;
        private Dictionary<string, object> memoryMap;
        private Dictionary<string, object> featureMap;

        /// <summary>
        /// Like several getters here, this one passes the method resolved against GetType(), which
        /// is the exact runtime type of the instance.
        /// </summary>
        public string OperatingSystem
        {
            get
            {
                return (string)vyxtnhgc.jomalnti(5583091, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public string SystemName
        {
            get
            {
                return (string)vyxtnhgc.jomalnti(5582937, null, this, null);
            }
        }

        public string SystemUuid
        {
            get
            {
                return (string)vyxtnhgc.jomalnti(5579006, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public string SystemManufacturer
        {
            get
            {
                return (string)vyxtnhgc.jomalnti(5578845, null, this, null);
            }
        }

        public string SystemProductName
        {
            get { return (string)vyxtnhgc.jomalnti(5628359, null, this, null); }
        }

        /// <summary>
        /// Total memory and current usage both come back as long and have separate integers, so
        /// they are fetched separately.
        /// </summary>
        public long TotalPhysicalMemory
        {
            get { return (long)vyxtnhgc.jomalnti(5574548, null, this, null); }
        }

        public long CurrentMemoryUsage
        {
            get
            {
                return (long)vyxtnhgc.jomalnti(5574475, null, this, null);
            }
        }

        /// <summary>
        /// ProcessorCount and LogicalProcessorCount are separate calls; neither is computed from
        /// the other in this class.
        /// </summary>
        public int ProcessorCount
        {
            get
            {
                return (int)vyxtnhgc.jomalnti(5574161, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public int LogicalProcessorCount
        {
            get { return (int)vyxtnhgc.jomalnti(5574140, null, this, null); }
        }

        public string ProcessorId
        {
            get { return (string)vyxtnhgc.jomalnti(5573971, null, this, null); }
        }

        public string ProcessorName
        {
            get { return (string)vyxtnhgc.jomalnti(5573822, null, this, null); }
        }

        public string ProcessorType
        {
            get { return (string)vyxtnhgc.jomalnti(5573637, null, this, null); }
        }

        public string ProcessorArchitecture
        {
            get { return (string)vyxtnhgc.jomalnti(5573731, null, this, null); }
        }

        /// <summary>
        /// Multi-valued details such as features, network cards and disk serials come back as
        /// string arrays, not joined strings.
        /// </summary>
        public string[] ProcessorFeatures
        {
            get { return (string[])vyxtnhgc.jomalnti(5632783, null, this, null); }
        }

        public string[] EthernetCards
        {
            get
            {
                return (string[])vyxtnhgc.jomalnti(5572849, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public string[] DiskSerialNumbers
        {
            get
            {
                return (string[])vyxtnhgc.jomalnti(5632079, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public string MotherboardSerialNumber
        {
            get
            {
                return (string)vyxtnhgc.jomalnti(5634860, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        public string BiosSerialNumber
        {
            get
            {
                return (string)vyxtnhgc.jomalnti(5634691, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        /// <summary>
        /// Callers get only the IDictionary interface, not the concrete Dictionary type.
        /// </summary>
        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                return (IDictionary<string, object>)vyxtnhgc.jomalnti(5634578, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        /// <summary>
        /// Private, so only this class reads the caption map, through a getter that forwards like
        /// the public ones.
        /// </summary>
        private Dictionary<string, string> CaptionMap
        {
            get
            {
                return (Dictionary<string, string>)vyxtnhgc.jomalnti(5634434, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        /// <summary>
        /// Static helpers have no instance to ask, so they pass null for it and resolve the method
        /// against typeof(LocalSystemInformation).
        /// </summary>
        private static Dictionary<string, string> CreateCaptionMap()
        {
            return (Dictionary<string, string>)vyxtnhgc.jomalnti(5634145, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LocalSystemInformation).TypeHandle), null, null);
        }

        /// <summary>
        /// The arguments are packed as result, propertyName, caption, so the map to add to comes
        /// first.
        /// </summary>
        private static void AddCaption(Dictionary<string, string> result, string propertyName, string caption)
        {
            object[] args = new object[] { result, propertyName, caption };
            vyxtnhgc.jomalnti(5635228, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LocalSystemInformation).TypeHandle), null, args);
        }

        /// <summary>
        /// Unlike the other static helpers, this one passes no method handle, only the property
        /// name.
        /// </summary>
        private static string FormatKey(string propertyName)
        {
            object[] args = new object[] { propertyName };
            return (string)vyxtnhgc.jomalnti(5635156, null, null, args);
        }

        private Dictionary<string, object> ProcessorMap
        {
            get
            {
                return (Dictionary<string, object>)vyxtnhgc.jomalnti(5628868, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        /// <summary>
        /// This parameterless overload and CreatePropertyMap(string source) are separate entries
        /// with different integers.
        /// </summary>
        private static Dictionary<string, object> CreatePropertyMap()
        {
            return (Dictionary<string, object>)vyxtnhgc.jomalnti(5628512, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LocalSystemInformation).TypeHandle), null, null);
        }

        /// <summary>
        /// Because keys is a params array, it travels as a single argument; a call with no keys
        /// passes an empty array, not null.
        /// </summary>
        private static void RemoveKeys(Dictionary<string, object> result, params string[] keys)
        {
            object[] args = new object[] { result, keys };
            vyxtnhgc.jomalnti(5635017, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LocalSystemInformation).TypeHandle), null, args);
        }

        /// <summary>
        /// ModelMap, FamilyMap, MemoryMap and FeatureMap each have a getter of the same shape, each
        /// with its own integer.
        /// </summary>
        private Dictionary<string, object> ModelMap
        {
            get
            {
                return (Dictionary<string, object>)vyxtnhgc.jomalnti(5572147, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        private Dictionary<string, object> FamilyMap
        {
            get
            {
                return (Dictionary<string, object>)vyxtnhgc.jomalnti(5576376, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        private Dictionary<string, object> MemoryMap
        {
            get
            {
                return (Dictionary<string, object>)vyxtnhgc.jomalnti(5580742, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        private Dictionary<string, object> FeatureMap
        {
            get
            {
                return (Dictionary<string, object>)vyxtnhgc.jomalnti(5580129, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
            }
        }

        private static Dictionary<string, object> CreatePropertyMap(string source)
        {
            object[] args = new object[] { source };
            return (Dictionary<string, object>)vyxtnhgc.jomalnti(5581725, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LocalSystemInformation).TypeHandle), null, args);
        }

        /// <summary>
        /// The target map is passed in, so this helper fills an existing dictionary rather than
        /// returning a new one.
        /// </summary>
        private static void AddProperties(Dictionary<string, object> result, string source)
        {
            object[] args = new object[] { result, source };
            vyxtnhgc.jomalnti(5581010, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LocalSystemInformation).TypeHandle), null, args);
        }

        /// <summary>
        /// Does no work; the first access to any property is what causes work.
        /// </summary>
        public LocalSystemInformation()
        {
        }
    }
}
