/*
 * Implements ISystemInformation with properties for the operating system, processors, memory,
 * network cards, disks, motherboard and BIOS, each forwarding to VirtualMachine.Invoke with the
 * instance. The private ManagementQuery class offers static lookups by class name and property
 * names. Private static helpers return lists and dictionaries of the same types as the private
 * fields. Some getters pass their resolved MethodBase and others pass null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing;

internal sealed class SystemInformation : ISystemInformation
{
    /// <summary>
    /// Static-only helper class. Its members pass
    /// typeof(SystemInformation.ManagementQuery).TypeHandle because there is no instance to call
    /// GetType on, and they pass null as the instance.
    /// </summary>
    private class ManagementQuery
    {
        /// <summary>
        /// propertyNames is a params array, so a call such as QueryValues(name, "A", "B") arrives
        /// as a two-element string array. That array is placed whole as the second element of the
        /// argument array.
        /// </summary>
        public static string[] QueryValues(string className, params string[] propertyNames)
        {
            return (string[])VirtualMachine.Invoke(4096365, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation.ManagementQuery).TypeHandle), null, new object[] { className, propertyNames });
        }

        /// <summary>
        /// Same argument shape as QueryValues, but the result is cast to a string-keyed dictionary;
        /// a result of another type raises InvalidCastException.
        /// </summary>
        public static Dictionary<string, object> QueryProperties(string className, params string[] propertyNames)
        {
            return (Dictionary<string, object>)VirtualMachine.Invoke(4096993, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation.ManagementQuery).TypeHandle), null, new object[] { className, propertyNames });
        }

        /// <summary>
        /// The callback is passed unchanged as the third argument. Because the method is private to
        /// the nested class, only ManagementQuery itself can call it.
        /// </summary>
        private static void Query(string className, string[] propertyNames, Action<string, object> action)
        {
            VirtualMachine.Invoke(4097144, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation.ManagementQuery).TypeHandle), null, new object[] { className, propertyNames, action });
        }
    }

    /// <summary>
    /// No constructor is declared, so this field and the ones below start as null until they are
    /// assigned.
    /// </summary>
    private string[] excludedProductNames;

    private Dictionary<string, object> aliasNames;

    private Dictionary<string, object> oldNames;

    private Dictionary<string, object> offsetProperties;

    private string[] includedProductTypes;

    private Dictionary<string, object> mappedDictionary;

    private Dictionary<string, object> hardwareProperties;

    /// <summary>
    /// Static, so null goes in as both the MethodBase and the instance; only the value string is
    /// passed.
    /// </summary>
    private static string CleanValue(string value)
    {
        return (string)VirtualMachine.Invoke(4095674, null, null, new object[] { value });
    }

    /// <summary>
    /// The class is sealed, so GetType().TypeHandle in the getters below always names
    /// SystemInformation itself.
    /// </summary>
    public string OperatingSystem { get => (string)VirtualMachine.Invoke(4079754, null, this, null); }

    public string SystemName { get => (string)VirtualMachine.Invoke(4090085, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    public string SystemUuid { get => (string)VirtualMachine.Invoke(4069418, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    public string SystemManufacturer { get => (string)VirtualMachine.Invoke(4070166, null, this, null); }

    public string SystemProductName { get => (string)VirtualMachine.Invoke(4070269, null, this, null); }

    /// <summary>
    /// Unboxed to long, so the result must be a boxed long: a boxed int throws InvalidCastException
    /// and null throws NullReferenceException.
    /// </summary>
    public long TotalPhysicalMemory { get => (long)VirtualMachine.Invoke(4070127, null, this, null); }

    public long CurrentMemoryUsage { get => (long)VirtualMachine.Invoke(4070687, null, this, null); }

    /// <summary>
    /// Same unboxing rule as TotalPhysicalMemory, here for int.
    /// </summary>
    public int ProcessorCount { get => (int)VirtualMachine.Invoke(4070538, null, this, null); }

    public int LogicalProcessorCount { get => (int)VirtualMachine.Invoke(4070641, null, this, null); }

    public string ProcessorId { get => (string)VirtualMachine.Invoke(4070492, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    public string ProcessorName { get => (string)VirtualMachine.Invoke(4071371, null, this, null); }

    public string ProcessorType { get => (string)VirtualMachine.Invoke(4071222, null, this, null); }

    public string ProcessorArchitecture { get => (string)VirtualMachine.Invoke(4071069, null, this, null); }

    /// <summary>
    /// Arrays are cast as returned, so a null result stays null and does not become an empty array.
    /// </summary>
    public string[] ProcessorFeatures { get => (string[])VirtualMachine.Invoke(4070949, null, this, null); }

    public string[] EthernetCards { get => (string[])VirtualMachine.Invoke(4067733, null, this, null); }

    public string[] DiskSerialNumbers { get => (string[])VirtualMachine.Invoke(4067589, null, this, null); }

    public string MotherboardSerialNumber { get => (string)VirtualMachine.Invoke(4067696, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    public string BiosSerialNumber { get => (string)VirtualMachine.Invoke(4068308, null, this, null); }

    /// <summary>
    /// Static helpers pass typeof(SystemInformation).TypeHandle because GetType needs an instance,
    /// and they pass null as the instance.
    /// </summary>
    private static string[] GetExcludedProductNames()
    {
        return (string[])VirtualMachine.Invoke(4068699, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle), null, null);
    }

    /// <summary>
    /// The cast accepts any IDictionary implementation, so callers should not assume a concrete
    /// Dictionary.
    /// </summary>
    public System.Collections.Generic.IDictionary<string, object> OsProperties { get => (System.Collections.Generic.IDictionary<string, object>)VirtualMachine.Invoke(4068555, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    private static Dictionary<string, object> GetAliasNames()
    {
        return (Dictionary<string, object>)VirtualMachine.Invoke(4069309, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle), null, null);
    }

    public System.Collections.Generic.IDictionary<string, object> ProcessorProperties { get => (System.Collections.Generic.IDictionary<string, object>)VirtualMachine.Invoke(4069165, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    private static Dictionary<string, object> GetOldNames()
    {
        return (Dictionary<string, object>)VirtualMachine.Invoke(4068893, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle), null, null);
    }

    public System.Collections.Generic.IDictionary<string, object> BiosProperties { get => (System.Collections.Generic.IDictionary<string, object>)VirtualMachine.Invoke(4090253, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    private static Dictionary<string, object> GetOffsetProperties()
    {
        return (Dictionary<string, object>)VirtualMachine.Invoke(4090238, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle), null, null);
    }

    private static string[] GetIncludedProductTypes()
    {
        return (string[])VirtualMachine.Invoke(4070315, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle), null, null);
    }

    public System.Collections.Generic.IDictionary<string, object> DisplayProperties { get => (System.Collections.Generic.IDictionary<string, object>)VirtualMachine.Invoke(4079866, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    private static Dictionary<string, object> GetMappedDictionary()
    {
        return (Dictionary<string, object>)VirtualMachine.Invoke(4080959, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle), null, null);
    }

    public System.Collections.Generic.IDictionary<string, object> NetworkProperties { get => (System.Collections.Generic.IDictionary<string, object>)VirtualMachine.Invoke(4100056, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    private static Dictionary<string, object> FilterHardwareProperties()
    {
        return (Dictionary<string, object>)VirtualMachine.Invoke(4099787, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(SystemInformation).TypeHandle), null, null);
    }
}
