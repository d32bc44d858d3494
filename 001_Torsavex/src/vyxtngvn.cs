/// <summary>
/// A second ISystemInformation implementation whose public getters, like the private SystemValues
/// getter, forward to vyxtnhgc.jomalnti with the current instance and cast the reply to the
/// declared type. The private static helpers forward as well, passing null as the instance because
/// a static method has none. The two void helpers take the dictionary to fill plus one or two
/// strings, and the others return a dictionary, a string or a string array. The four private fields
/// have the same types as the results of ReadSystemValues, ReadEthernetCards, ReadDiskSerialNumbers
/// and ReadDisplayProperties.
/// </summary>
internal sealed class vyxtngvn : Torsavex.Licensing.ISystemInformation
{
	private System.Collections.Generic.Dictionary<string, string> systemValues;

	private string[] ethernetCards;

	private string[] diskSerialNumbers;

	private System.Collections.Generic.Dictionary<string, object> displayProperties;

	public string OperatingSystem
	{
		get
		{
			// This getter, DisplayProperties and SystemValues pass their own MethodBase as the
			// second argument; the other getters pass null.
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5585746, obj, this, pjjoljeu);
			return (string)a;
		}
	}

	public string SystemName
	{
		get
		{
			object[] ua = null;
			// Only the integer constant and the string cast distinguish this getter from its
			// null-passing neighbours.
			object a = vyxtnhgc.jomalnti(5585592, null, this, ua);
			return (string)a;
		}
	}

	public string SystemUuid
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5585415, null, this, ua);
			return (string)a;
		}
	}

	public string SystemManufacturer
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5585506, null, this, ua);
			return (string)a;
		}
	}

	public string SystemProductName
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5585399, null, this, ua);
			return (string)a;
		}
	}

	public long TotalPhysicalMemory
	{
		get
		{
			object[] ua = null;
			// Unboxing to long needs a boxed long exactly; a boxed int would throw
			// InvalidCastException.
			object a = vyxtnhgc.jomalnti(5585050, null, this, ua);
			return (long)a;
		}
	}

	public long CurrentMemoryUsage
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5584953, null, this, ua);
			return (long)a;
		}
	}

	public int ProcessorCount
	{
		get
		{
			object[] ua = null;
			// Likewise, only a boxed int unboxes here, and a null reply throws
			// NullReferenceException.
			object a = vyxtnhgc.jomalnti(5586889, null, this, ua);
			return (int)a;
		}
	}

	public int LogicalProcessorCount
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5586777, null, this, ua);
			return (int)a;
		}
	}

	public string ProcessorId
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5585911, null, this, ua);
			return (string)a;
		}
	}

	public string ProcessorName
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5586596, null, this, ua);
			return (string)a;
		}
	}

	public string ProcessorType
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5585967, null, this, ua);
			return (string)a;
		}
	}

	public string ProcessorArchitecture
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5586037, null, this, ua);
			return (string)a;
		}
	}

	public string[] ProcessorFeatures
	{
		get
		{
			object[] ua = null;
			// Array casts let null through, so callers may get null rather than an empty array;
			// the same holds for EthernetCards and DiskSerialNumbers.
			object a = vyxtnhgc.jomalnti(5579537, null, this, ua);
			return (string[])a;
		}
	}

	public string[] EthernetCards
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5579393, null, this, ua);
			return (string[])a;
		}
	}

	public string[] DiskSerialNumbers
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5579505, null, this, ua);
			return (string[])a;
		}
	}

	public string MotherboardSerialNumber
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5579356, null, this, ua);
			return (string)a;
		}
	}

	public string BiosSerialNumber
	{
		get
		{
			object[] ua = null;
			object a = vyxtnhgc.jomalnti(5579195, null, this, ua);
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
			object a = vyxtnhgc.jomalnti(5579051, obj, this, pjjoljeu);
			// Any IDictionary<string, object> implementation passes this cast.
			return (System.Collections.Generic.IDictionary<string, object>)a;
		}
	}

	/// <summary>
	/// Typed as the concrete Dictionary&lt;string, string&gt;, so the reply must be that class or a
	/// subclass of it, not just any IDictionary.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, string> SystemValues
	{
		get
		{
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5578907, obj, this, pjjoljeu);
			return (System.Collections.Generic.Dictionary<string, string>)a;
		}
	}

	private static System.Collections.Generic.Dictionary<string, string> ReadSystemValues()
	{
		// The type handle comes from typeof(vyxtngvn) rather than from DeclaringType, which names
		// the same class here; GetMethodFromHandle then yields this method's MethodBase.
		System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
		System.Type typeFromHandle = typeof(vyxtngvn);
		object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeFromHandle.TypeHandle);
		object[] pjjoljeu = null;
		// Null goes in as both the instance and the argument array, because the method has
		// neither.
		object a = vyxtnhgc.jomalnti(5586074, obj, null, pjjoljeu);
		return (System.Collections.Generic.Dictionary<string, string>)a;
	}

	/// <summary>
	/// Void: any effect lands on target itself, which the caller still holds after the call.
	/// </summary>
	private static void AddSubsystemValues(System.Collections.Generic.Dictionary<string, string> target, string commandLineStr, string subsystem)
	{
		// The order target, commandLineStr, subsystem is fixed by this array. The dictionary goes
		// in as a reference, so entries added through it appear in the caller's dictionary.
		object[] array = new object[3] { target, commandLineStr, subsystem };
		object[] ua = array;
		object[] pjjoljeu = ua;
		System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
		System.Type typeFromHandle = typeof(vyxtngvn);
		object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeFromHandle.TypeHandle);
		vyxtnhgc.jomalnti(5584199, obj, null, pjjoljeu);
	}

	private static void AddCommandValues(System.Collections.Generic.Dictionary<string, string> target, string commandLineStr)
	{
		// Same packing with two elements: target first, then commandLineStr.
		object[] array = new object[2] { target, commandLineStr };
		object[] ua = array;
		object[] pjjoljeu = ua;
		System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
		System.Type typeFromHandle = typeof(vyxtngvn);
		object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeFromHandle.TypeHandle);
		vyxtnhgc.jomalnti(5589718, obj, null, pjjoljeu);
	}

	/// <summary>
	/// Unlike its sibling helpers, this one passes null instead of a MethodBase, so only the
	/// integer and the single boxed argument identify the call.
	/// </summary>
	private static string CleanValue(string argValue)
	{
		object[] array = new object[1] { argValue };
		object[] ua = array;
		object a = vyxtnhgc.jomalnti(5598881, null, null, ua);
		return (string)a;
	}

	/// <summary>
	/// Returns whatever array the call produces; a null reply passes the string[] cast unchanged.
	/// </summary>
	private static string[] ReadEthernetCards()
	{
		System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
		System.Type typeFromHandle = typeof(vyxtngvn);
		object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeFromHandle.TypeHandle);
		object[] pjjoljeu = null;
		object a = vyxtnhgc.jomalnti(5591285, obj, null, pjjoljeu);
		return (string[])a;
	}

	/// <summary>
	/// As with ReadEthernetCards, a null reply comes back as null rather than as an empty array.
	/// </summary>
	private static string[] ReadDiskSerialNumbers()
	{
		System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
		System.Type typeFromHandle = typeof(vyxtngvn);
		object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeFromHandle.TypeHandle);
		object[] pjjoljeu = null;
		object a = vyxtnhgc.jomalnti(5592695, obj, null, pjjoljeu);
		return (string[])a;
	}

	/// <summary>
	/// Unlike the public DisplayProperties getter, this reader returns a concrete
	/// Dictionary&lt;string, object&gt;, so the reply must be one.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, object> ReadDisplayProperties()
	{
		System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
		System.Type typeFromHandle = typeof(vyxtngvn);
		object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeFromHandle.TypeHandle);
		object[] pjjoljeu = null;
		object a = vyxtnhgc.jomalnti(5593614, obj, null, pjjoljeu);
		return (System.Collections.Generic.Dictionary<string, object>)a;
	}
}
