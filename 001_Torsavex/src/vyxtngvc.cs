/// <summary>
/// Supplies machine details through the ISystemInformation interface, with one shared instance in
/// dxwdrfpy created by the static constructor. Each getter is a thin forwarder. It hands
/// vyxtnhgc.jomalnti a fixed integer, either null or the getter's own MethodBase, the current
/// instance and a null argument array. It then casts the returned object to the property type. No
/// state is held here, so the getters can be read in any order. A reply of the wrong type surfaces
/// as an InvalidCastException at the cast, and a null reply for an int or long property as a
/// NullReferenceException.
/// </summary>
internal sealed class vyxtngvc : Torsavex.Licensing.ISystemInformation
{
	/// <summary>
	/// Typed as the interface, so callers depend only on ISystemInformation; readonly, so it cannot
	/// be replaced after type initialization.
	/// </summary>
	public static readonly Torsavex.Licensing.ISystemInformation dxwdrfpy;

	/// <summary>
	/// The runtime runs this once, before any static member of the class is first accessed.
	/// </summary>
	static vyxtngvc()
	{
		dxwdrfpy = new vyxtngvc();
	}

	public string OperatingSystem
	{
		get
		{
			object[] ua = null;
			// Among the getters that pass null here, only the integer constant and the cast that
			// follows tell them apart.
			object a = vyxtnhgc.jomalnti(5534631, null, this, ua);
			return (string)a;
		}
	}

	public string SystemName
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5534213, null, this, ua);
			return (string)a;
		}
	}

	public string SystemUuid
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5534079, null, this, ua);
			return (string)a;
		}
	}

	public string SystemManufacturer
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5535701, null, this, ua);
			return (string)a;
		}
	}

	public string SystemProductName
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5535308, null, this, ua);
			return (string)a;
		}
	}

	public long TotalPhysicalMemory
	{
		get
		{
			// Unlike the null-passing getters, this one resolves a MethodBase for itself.
			// GetCurrentMethod gives the running getter, and GetMethodFromHandle with the
			// declaring type's handle turns its handle back into a MethodBase, which goes in as
			// the second argument.
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5534961, obj, this, pjjoljeu);
			// Unboxing needs a boxed long exactly; a boxed int, for example, throws
			// InvalidCastException rather than widening.
			return (long)a;
		}
	}

	public long CurrentMemoryUsage
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5536551, null, this, ua);
			return (long)a;
		}
	}

	public int ProcessorCount
	{
		get
		{
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5474514, obj, this, pjjoljeu);
			// The same exact-type rule applies: only a boxed int unboxes here.
			return (int)a;
		}
	}

	public int LogicalProcessorCount
	{
		get
		{
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5480234, obj, this, pjjoljeu);
			return (int)a;
		}
	}

	public string ProcessorId
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5484393, null, this, ua);
			return (string)a;
		}
	}

	public string ProcessorName
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5487041, null, this, ua);
			return (string)a;
		}
	}

	public string ProcessorType
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5488279, null, this, ua);
			return (string)a;
		}
	}

	public string ProcessorArchitecture
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5487887, null, this, ua);
			return (string)a;
		}
	}

	public string[] ProcessorFeatures
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5487616, null, this, ua);
			// Reference casts let null through, so callers may receive null instead of an empty
			// array.
			return (string[])a;
		}
	}

	public string[] EthernetCards
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5481241, null, this, ua);
			return (string[])a;
		}
	}

	public string[] DiskSerialNumbers
	{
		get
		{
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5482430, obj, this, pjjoljeu);
			return (string[])a;
		}
	}

	public string MotherboardSerialNumber
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5482006, null, this, ua);
			return (string)a;
		}
	}

	public string BiosSerialNumber
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5481608, null, this, ua);
			return (string)a;
		}
	}

	public System.Collections.Generic.IDictionary<string, object> DisplayProperties
	{
		get
		{
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5483504, obj, this, pjjoljeu);
			// Any object implementing IDictionary<string, object> passes this cast, so the
			// concrete dictionary class is whatever the call returns.
			return (System.Collections.Generic.IDictionary<string, object>)a;
		}
	}
}
