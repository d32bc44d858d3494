/*
 * Reports hardware and operating-system details for ISystemInformation: machine identity, memory,
 * processors, network cards, disks, board, BIOS and display properties. Each property calls
 * VirtualMachine.Invoke with its own id and this instance and casts the result, and some also pass
 * the getter's MethodBase. A static constructor creates the shared Instance, while the public
 * constructor still allows separate instances.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Torsavex.Licensing
{
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Dynamically instantiated via reflection.")]
	internal sealed class SystemInformation : ISystemInformation
	{
		static SystemInformation()
		{
			// The runtime runs a static constructor once, thread-safely, before the type is first
			// used, so Instance is set before any reader can see it.
			SystemInformation.Instance = new SystemInformation();
		}

		public string OperatingSystem
		{
			get
			{
				return (string)VirtualMachine.Invoke(4717249, null, this, null);
			}
		}

		public string SystemName
		{
			get
			{
				return (string)VirtualMachine.Invoke(4661996, null, this, null);
			}
		}

		public string SystemUuid
		{
			get
			{
				return (string)VirtualMachine.Invoke(4669439, null, this, null);
			}
		}

		public string SystemManufacturer
		{
			get
			{
				return (string)VirtualMachine.Invoke(4662874, null, this, null);
			}
		}

		public string SystemProductName
		{
			get
			{
				return (string)VirtualMachine.Invoke(4668720, null, this, null);
			}
		}

		public long TotalPhysicalMemory
		{
			get
			{
				// Unboxing to long needs exactly a boxed long, so a boxed int or a null result
				// would throw here and in CurrentMemoryUsage.
				return (long)VirtualMachine.Invoke(4670308, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		public long CurrentMemoryUsage
		{
			get
			{
				return (long)VirtualMachine.Invoke(4669457, null, this, null);
			}
		}

		public int ProcessorCount
		{
			get
			{
				// ProcessorCount and LogicalProcessorCount unbox to int and carry the same
				// exact-type requirement.
				return (int)VirtualMachine.Invoke(4671053, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		public int LogicalProcessorCount
		{
			get
			{
				return (int)VirtualMachine.Invoke(4670712, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		public string ProcessorId
		{
			get
			{
				return (string)VirtualMachine.Invoke(4670803, null, this, null);
			}
		}

		public string ProcessorName
		{
			get
			{
				return (string)VirtualMachine.Invoke(4668499, null, this, null);
			}
		}

		public string ProcessorType
		{
			get
			{
				return (string)VirtualMachine.Invoke(4672052, null, this, null);
			}
		}

		public string ProcessorArchitecture
		{
			get
			{
				return (string)VirtualMachine.Invoke(4671764, null, this, null);
			}
		}

		public string[] ProcessorFeatures
		{
			get
			{
				return (string[])VirtualMachine.Invoke(4673057, null, this, null);
			}
		}

		public string[] EthernetCards
		{
			get
			{
				return (string[])VirtualMachine.Invoke(4673338, null, this, null);
			}
		}

		public string[] DiskSerialNumbers
		{
			get
			{
				return (string[])VirtualMachine.Invoke(4674372, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		public string MotherboardSerialNumber
		{
			get
			{
				return (string)VirtualMachine.Invoke(4673593, null, this, null);
			}
		}

		public string BiosSerialNumber
		{
			get
			{
				return (string)VirtualMachine.Invoke(4675223, null, this, null);
			}
		}

		public IDictionary<string, object> DisplayProperties
		{
			get
			{
				// The dictionary is cast, not copied, and a null result passes through the cast
				// unchanged.
				return (IDictionary<string, object>)VirtualMachine.Invoke(4671676, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		public SystemInformation()
		{
		}

		/// <summary>
		/// Assigned only by the static constructor; readonly keeps it from being replaced
		/// afterwards.
		/// </summary>
		public static readonly ISystemInformation Instance;
	}
}
