/*
 * A second ISystemInformation implementation with the same public surface; each member is
 * forwarded to lmsfghnk.obehuwzq and the result is cast to the declared type. Besides string
 * properties, it keeps five dictionaries of object-valued details, each behind a private getter
 * DetailsA through DetailsE. Static builders LoadDetails, AddValues, LoadSection and AddSection
 * work alongside them. Instance getters pass this as the target; static helpers pass null and so
 * act only on the arguments they receive.
 */
using System.Collections.Generic;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class lmsfghda : ISystemInformation
{
	private Dictionary<string, string> cachedProperties;

	/// <summary>
	/// These are five caches of object-valued details, matching the DetailsA to DetailsE getters by
	/// letter. No body in this class assigns them itself.
	/// </summary>
	private Dictionary<string, object> cachedDetailsA;

	private Dictionary<string, object> cachedDetailsB;

	private Dictionary<string, object> cachedDetailsC;

	private Dictionary<string, object> cachedDetailsD;

	private Dictionary<string, object> cachedDetailsE;

	/// <summary>
	/// OperatingSystem, SystemUuid and ProcessorCount pass their own MethodBase here, as do the
	/// five getters from EthernetCards to DisplayProperties. The other public getters pass null,
	/// which is a different split from the other ISystemInformation implementation.
	/// </summary>
	public string OperatingSystem => (string)lmsfghnk.obehuwzq(3758973, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public string SystemName => (string)lmsfghnk.obehuwzq(3739974, null, this, null);

	public string SystemUuid => (string)lmsfghnk.obehuwzq(3741289, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public string SystemManufacturer => (string)lmsfghnk.obehuwzq(3750342, null, this, null);

	public string SystemProductName => (string)lmsfghnk.obehuwzq(3751523, null, this, null);

	/// <summary>
	/// This is an unboxing cast, so the forwarded call must return a boxed long here, and a boxed
	/// int for the two processor counts. A null result or another numeric type throws instead of
	/// converting.
	/// </summary>
	public long TotalPhysicalMemory => (long)lmsfghnk.obehuwzq(3751647, null, this, null);

	public long CurrentMemoryUsage => (long)lmsfghnk.obehuwzq(3751867, null, this, null);

	public int ProcessorCount => (int)lmsfghnk.obehuwzq(3751006, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public int LogicalProcessorCount => (int)lmsfghnk.obehuwzq(3751294, null, this, null);

	public string ProcessorId => (string)lmsfghnk.obehuwzq(3751323, null, this, null);

	public string ProcessorName => (string)lmsfghnk.obehuwzq(3744312, null, this, null);

	public string ProcessorType => (string)lmsfghnk.obehuwzq(3744349, null, this, null);

	public string ProcessorArchitecture => (string)lmsfghnk.obehuwzq(3750313, null, this, null);

	/// <summary>
	/// Array and dictionary casts pass null through, so these results may be null rather than
	/// empty.
	/// </summary>
	public string[] ProcessorFeatures => (string[])lmsfghnk.obehuwzq(3744545, null, this, null);

	public string[] EthernetCards => (string[])lmsfghnk.obehuwzq(3744199, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public string[] DiskSerialNumbers => (string[])lmsfghnk.obehuwzq(3745042, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public string MotherboardSerialNumber => (string)lmsfghnk.obehuwzq(3745167, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public string BiosSerialNumber => (string)lmsfghnk.obehuwzq(3746340, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public IDictionary<string, object> DisplayProperties => (IDictionary<string, object>)lmsfghnk.obehuwzq(3746484, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	private Dictionary<string, string> Properties => (Dictionary<string, string>)lmsfghnk.obehuwzq(3746597, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	private static Dictionary<string, string> LoadProperties()
	{
		return (Dictionary<string, string>)lmsfghnk.obehuwzq(3745991, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghda).TypeHandle), null, null);
	}

	private static void AddProperty(Dictionary<string, string> properties, string key, string value)
	{
		lmsfghnk.obehuwzq(3746822, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghda).TypeHandle), null, new object[3] { properties, key, value });
	}

	/// <summary>
	/// This helper passes null for the MethodBase, unlike the other static helpers here. A null
	/// value still produces a one-element argument array.
	/// </summary>
	private static string Normalize(string value)
	{
		return (string)lmsfghnk.obehuwzq(3747035, null, null, new object[1] { value });
	}

	private Dictionary<string, object> DetailsA => (Dictionary<string, object>)lmsfghnk.obehuwzq(3744594, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	private static Dictionary<string, object> LoadDetails()
	{
		return (Dictionary<string, object>)lmsfghnk.obehuwzq(3789474, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghda).TypeHandle), null, null);
	}

	/// <summary>
	/// The params array is sent as a single element, not spread out. For example, AddValues(d, "a",
	/// "b") sends {d, ["a","b"]}. AddValues(d) sends an empty string[], and AddValues(d, null)
	/// sends a null array.
	/// </summary>
	private static void AddValues(Dictionary<string, object> details, params string[] values)
	{
		lmsfghnk.obehuwzq(3750895, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghda).TypeHandle), null, new object[2] { details, values });
	}

	private Dictionary<string, object> DetailsB => (Dictionary<string, object>)lmsfghnk.obehuwzq(3740108, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	private Dictionary<string, object> DetailsC => (Dictionary<string, object>)lmsfghnk.obehuwzq(3741335, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	private Dictionary<string, object> DetailsD => (Dictionary<string, object>)lmsfghnk.obehuwzq(3741469, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	private Dictionary<string, object> DetailsE => (Dictionary<string, object>)lmsfghnk.obehuwzq(3741579, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	/// <summary>
	/// The section string is its only argument, wrapped in a one-element array. The result is cast
	/// to Dictionary&lt;string, object&gt;, so a null result comes back as null.
	/// </summary>
	private static Dictionary<string, object> LoadSection(string section)
	{
		return (Dictionary<string, object>)lmsfghnk.obehuwzq(3740924, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghda).TypeHandle), null, new object[1] { section });
	}

	/// <summary>
	/// Like AddValues, it is static and returns nothing. Any effect must therefore land on the
	/// details dictionary passed in, or on state outside this instance.
	/// </summary>
	private static void AddSection(Dictionary<string, object> details, string section)
	{
		lmsfghnk.obehuwzq(3741746, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghda).TypeHandle), null, new object[2] { details, section });
	}
}
