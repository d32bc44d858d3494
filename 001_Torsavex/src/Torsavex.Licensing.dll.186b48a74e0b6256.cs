/*
 * Implements ISystemInformation by forwarding every property and helper to lmsfghnk.obehuwzq, then
 * casting the returned object to the declared type. Each call passes an integer, an optional
 * MethodBase, a target (this for instance members, null for static ones) and an argument array.
 * The private fields hold string properties, network-card names, disk serials and display data. No
 * member body in this class reads or assigns them directly, so all loading goes through the
 * forwarded calls.
 */
using System.Collections.Generic;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class lmsfghcv : ISystemInformation
{
	private Dictionary<string, string> cachedProperties;

	private string[] cachedEthernetCards;

	private string[] cachedDiskSerialNumbers;

	private Dictionary<string, object> cachedDisplayProperties;

	/// <summary>
	/// This getter passes its own MethodBase, resolved with GetType().TypeHandle. Among the public
	/// properties, only this one and DisplayProperties do so; the rest pass null.
	/// </summary>
	public string OperatingSystem => (string)lmsfghnk.obehuwzq(3762487, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public string SystemName => (string)lmsfghnk.obehuwzq(3762522, null, this, null);

	public string SystemUuid => (string)lmsfghnk.obehuwzq(3762687, null, this, null);

	public string SystemManufacturer => (string)lmsfghnk.obehuwzq(3763740, null, this, null);

	public string SystemProductName => (string)lmsfghnk.obehuwzq(3763940, null, this, null);

	/// <summary>
	/// This is an unboxing cast, so the forwarded call must return a boxed long. A null result
	/// throws NullReferenceException and a boxed int throws InvalidCastException, rather than
	/// converting to 0. The same holds for the other long and int properties.
	/// </summary>
	public long TotalPhysicalMemory => (long)lmsfghnk.obehuwzq(3764080, null, this, null);

	public long CurrentMemoryUsage => (long)lmsfghnk.obehuwzq(3762055, null, this, null);

	public int ProcessorCount => (int)lmsfghnk.obehuwzq(3764161, null, this, null);

	public int LogicalProcessorCount => (int)lmsfghnk.obehuwzq(3763447, null, this, null);

	public string ProcessorId => (string)lmsfghnk.obehuwzq(3763551, null, this, null);

	public string ProcessorName => (string)lmsfghnk.obehuwzq(3763708, null, this, null);

	public string ProcessorType => (string)lmsfghnk.obehuwzq(3740228, null, this, null);

	public string ProcessorArchitecture => (string)lmsfghnk.obehuwzq(3740399, null, this, null);

	/// <summary>
	/// Array casts let null through, so ProcessorFeatures, EthernetCards and DiskSerialNumbers can
	/// yield null rather than an empty array.
	/// </summary>
	public string[] ProcessorFeatures => (string[])lmsfghnk.obehuwzq(3740531, null, this, null);

	public string[] EthernetCards => (string[])lmsfghnk.obehuwzq(3740668, null, this, null);

	public string[] DiskSerialNumbers => (string[])lmsfghnk.obehuwzq(3739757, null, this, null);

	public string MotherboardSerialNumber => (string)lmsfghnk.obehuwzq(3739826, null, this, null);

	public string BiosSerialNumber => (string)lmsfghnk.obehuwzq(3763302, null, this, null);

	public IDictionary<string, object> DisplayProperties => (IDictionary<string, object>)lmsfghnk.obehuwzq(3739939, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	private Dictionary<string, string> Properties => (Dictionary<string, string>)lmsfghnk.obehuwzq(3760385, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	/// <summary>
	/// Static helpers pass null as the target. They resolve their MethodBase with typeof(lmsfghcv),
	/// because there is no instance to call GetType on.
	/// </summary>
	private static Dictionary<string, string> LoadProperties()
	{
		return (Dictionary<string, string>)lmsfghnk.obehuwzq(3758596, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghcv).TypeHandle), null, null);
	}

	/// <summary>
	/// Arguments travel as a three-element array in parameter order: properties, key, value.
	/// Reordering the array would change which value lands in each slot.
	/// </summary>
	private static void AddProperty(Dictionary<string, string> properties, string key, string value)
	{
		lmsfghnk.obehuwzq(3759733, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghcv).TypeHandle), null, new object[3] { properties, key, value });
	}

	private static void AddProperties(Dictionary<string, string> properties, string source)
	{
		lmsfghnk.obehuwzq(3759462, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghcv).TypeHandle), null, new object[2] { properties, source });
	}

	/// <summary>
	/// Unlike the other static helpers here, this one passes null for the MethodBase. A null value
	/// is still wrapped, giving an array of length one that holds null.
	/// </summary>
	private static string Normalize(string value)
	{
		return (string)lmsfghnk.obehuwzq(3752507, null, null, new object[1] { value });
	}

	private static string[] LoadEthernetCards()
	{
		return (string[])lmsfghnk.obehuwzq(3753528, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghcv).TypeHandle), null, null);
	}

	private static string[] LoadDiskSerialNumbers()
	{
		return (string[])lmsfghnk.obehuwzq(3753099, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghcv).TypeHandle), null, null);
	}

	private static Dictionary<string, object> LoadDisplayProperties()
	{
		return (Dictionary<string, object>)lmsfghnk.obehuwzq(3754013, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(lmsfghcv).TypeHandle), null, null);
	}
}
