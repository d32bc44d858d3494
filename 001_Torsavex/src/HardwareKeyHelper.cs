/*
 * Static helpers for hardware keys: formatting a key from a length, data and key bytes; reading a
 * key's length; parsing it back to bytes; verifying it; splitting text into groups; and hashing
 * chosen hardware components. Each method boxes its arguments into an object array and passes them
 * with an integer to vyxtnhgc.jomalnti, with no instance because the class is static. The static
 * constructor makes the same kind of call once, before any member is first used.
 */
using Torsavex.Licensing;
using System.Net.NetworkInformation;
using System.Management;
using System.Security.Cryptography;
using System.Reflection;
using System.Resources;
internal static class HardwareKeyHelper
{
	/// <summary>
	/// These readonly fields have no initializer, so they can be assigned only during the static
	/// constructor.
	/// </summary>
	private static readonly string pattern;
	private static readonly int[] table;
	public static string FormatKey(int length, byte[] data, byte[] key)
	{
		object[] array = new object[]
		{
			length,
			data,
			key
		};
		return (string)vyxtnhgc.jomalnti(5756659, null, null, array);
	}
	/// <summary>
	/// The result is unboxed, so the returned object must be a boxed int.
	/// </summary>
	public static int GetKeyLength(string text)
	{
		object[] array = new object[]
		{
			text
		};
		return (int)vyxtnhgc.jomalnti(5756020, null, null, array);
	}
	public static byte[] ParseKey(string text)
	{
		object[] array = new object[]
		{
			text
		};
		return (byte[])vyxtnhgc.jomalnti(5757198, null, null, array);
	}
	public static bool VerifyKey(string text, byte[] data, byte[] key)
	{
		object[] array = new object[]
		{
			text,
			data,
			key
		};
		return (bool)vyxtnhgc.jomalnti(5751172, null, null, array);
	}
	/// <summary>
	/// groupSize is boxed as the second element, after the text.
	/// </summary>
	public static string FormatGroups(string text, int groupSize)
	{
		object[] array = new object[]
		{
			text,
			groupSize
		};
		return (string)vyxtnhgc.jomalnti(5752591, null, null, array);
	}
	public static byte[] ComputeHardwareHash(ISystemInformation systemInformation, HardwareComponents components, byte[] key)
	{
		object[] array = new object[]
		{
			systemInformation,
			components,
			key
		};
		// Unlike the other helpers, this one also passes its own MethodBase, resolved from its
		// handle and the HardwareKeyHelper type handle.
		return (byte[])vyxtnhgc.jomalnti(5753526, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(HardwareKeyHelper).TypeHandle), null, array);
	}
	private static byte[] HashValues(string[] values, byte[] key)
	{
		object[] array = new object[]
		{
			values,
			key
		};
		return (byte[])vyxtnhgc.jomalnti(5752832, null, null, array);
	}
	private static byte[] Mix(byte[] data, byte[] key)
	{
		object[] array = new object[]
		{
			data,
			key
		};
		return (byte[])vyxtnhgc.jomalnti(5754718, null, null, array);
	}
	private static byte[] Scramble(byte[] data, byte[] key)
	{
		object[] array = new object[]
		{
			data,
			key
		};
		return (byte[])vyxtnhgc.jomalnti(5761520, null, null, array);
	}
	static HardwareKeyHelper()
	{
		vyxtnhgc.jomalnti(5765890, null, null, null);
	}
}
