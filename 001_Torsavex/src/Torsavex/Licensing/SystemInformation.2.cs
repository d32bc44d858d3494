/*
 * Exposes hardware and operating-system facts about the current machine through one shared
 * ISystemInformation instance. Every property getter passes a fixed number and this instance, with
 * no arguments, to CodeVirtualizer.Execute, then casts the returned object to the property's type.
 * TotalPhysicalMemory, ProcessorCount, LogicalProcessorCount, DiskSerialNumbers and
 * DisplayProperties also pass the MethodBase of the running getter; the other getters pass null in
 * that place. The class holds no instance fields, so nothing is cached in this code between calls.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Get system information such as CPU, network cards, physical disks, etc.
    /// </summary>
    internal sealed class SystemInformation : ISystemInformation
    {
        #region Public static read-only field
        /// <summary>
        /// Gets system information.
        /// </summary>
        public static readonly ISystemInformation Information;

        /// <summary>
        /// The explicit static constructor runs once, when a static member is first touched, so
        /// Information is set before any caller can read it and, being readonly, never changes
        /// afterwards.
        /// </summary>
        static SystemInformation()
        {
            // Because the field is typed as ISystemInformation, callers see only the interface's
            // members unless they cast.
            Information = new SystemInformation();
        }
        #endregion

        #region Implements interface ISystemInformation
        public string OperatingSystem
        {
            get
            {
                // The string cast lets a null result through as null, but throws
                // InvalidCastException if Execute returns any other non-string object.
                return (string)CodeVirtualizer.Execute(3328164, null, this, null);
            }
        }

        public string SystemName
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3328776, null, this, null);
            }
        }

        public string SystemUuid
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3328621, null, this, null);
            }
        }

        public string SystemManufacturer
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3329243, null, this, null);
            }
        }

        public string SystemProductName
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3338325, null, this, null);
            }
        }

        public long TotalPhysicalMemory
        {
            get
            {
                // Execute returns object, so this cast unboxes: a null result throws
                // NullReferenceException, and a boxed int or other type throws
                // InvalidCastException rather than being widened to long.
                return (long)CodeVirtualizer.Execute(3329677,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }

        public long CurrentMemoryUsage
        {
            get
            {
                return (long)CodeVirtualizer.Execute(3334612, null, this, null);
            }
        }

        public int ProcessorCount
        {
            get
            {
                // The running getter's handle is resolved against GetType().TypeHandle, which for
                // this sealed class is always SystemInformation, so Execute receives the
                // MethodBase of this exact getter.
                return (int)CodeVirtualizer.Execute(3313628,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }

        public int LogicalProcessorCount
        {
            get
            {
                return (int)CodeVirtualizer.Execute(3309944,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }

        public string ProcessorId
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3310562, null, this, null);
            }
        }

        public string ProcessorName
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3310150, null, this, null);
            }
        }

        public string ProcessorType
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3310767, null, this, null);
            }
        }

        public string ProcessorArchitecture
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3311381, null, this, null);
            }
        }

        public string[] ProcessorFeatures
        {
            get
            {
                // The getter hands on whatever array Execute returns, without copying it.
                return (string[])CodeVirtualizer.Execute(3311128, null, this, null);
            }
        }

        public string[] EthernetCards
        {
            get
            {
                return (string[])CodeVirtualizer.Execute(3316003, null, this, null);
            }
        }

        public string[] DiskSerialNumbers
        {
            get
            {
                return (string[])CodeVirtualizer.Execute(3317181,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }

        public string MotherboardSerialNumber
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3316772, null, this, null);
            }
        }

        public string BiosSerialNumber
        {
            get
            {
                return (string)CodeVirtualizer.Execute(3317391, null, this, null);
            }
        }

        public IDictionary<string, object> DisplayProperties
        {
            get
            {
                // Any object implementing IDictionary<string, object> passes the cast, and a null
                // result comes back as null.
                return (IDictionary<string, object>)CodeVirtualizer.Execute(3313921,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle),
                    this, null);
            }
        }
        #endregion
    }
}
