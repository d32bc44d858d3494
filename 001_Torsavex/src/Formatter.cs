/*
 * Converts numbers to and from strings in a positional system over a caller-supplied alphabet, and
 * exposes Base64, Base32 and date-formatting entry points. Only parsing is done inline. Every
 * other method puts its arguments into an object array, with the instance first for instance
 * methods, passes it to CallDispatcher.Invoke under a fixed key, and casts the returned object to
 * its declared type.
 */
using System;
using System.IO;
using System.Text;


#region [	BaseConverter	]
internal static class BaseConverter
{
	public static string ToBaseString(int value, string alphabet)
	{
		return (string)CallDispatcher.Invoke("\uE1CF", new object[] { value, alphabet });
	}

	public static string ToBaseString(ulong value, string alphabet)
	{
		return (string)CallDispatcher.Invoke("\uE1D0", new object[] { value, alphabet });
	}

	/// <summary>
	/// Parses through the ulong overload and narrows the value with a plain cast; on failure result
	/// stays 0, not the partial value the ulong overload may hold.
	/// </summary>
	public static bool TryParseBase(string value, string alphabet, out int result)
	{
		result = 0;
		ulong num;
		if (TryParseBase(value, alphabet, out num))
		{
			result = (int)num;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads value most-significant digit first: the base is alphabet.Length and a character's
	/// digit is its first index in alphabet. With "0123456789ABCDEF" and "1F": 0*16+1 = 1, then
	/// 1*16+15 = 31. An empty value returns true with 0.
	/// </summary>
	public static bool TryParseBase(string value, string alphabet, out ulong result)
	{
		ulong num = (ulong)alphabet.Length;
		result = 0;
		for (int i = 0; i < value.Length; i++)
		{
			int index = alphabet.IndexOf(value[i]);
			// A character outside the alphabet rejects the whole string, leaving in result the
			// digits accumulated so far.
			if (index < 0)
			{
				return false;
			}
			// Checked arithmetic turns a value too large for ulong into a false return instead of
			// a wrapped number.
			try
			{
				result = checked(result * num);
				result = checked(result + (uint)index);
			}
			catch (OverflowException)
			{
				return false;
			}
		}
		return true;
	}
}
#endregion

#region [	Base64Codec	]
internal sealed class Base64Codec : LicenseConfig
{
	private static readonly uint[] Table;

	public static bool IsBase64String(string value)
	{
		return (bool)CallDispatcher.Invoke("\uE1C0", new object[] { value });
	}

	public string Encode(byte[] data)
	{
		return (string)CallDispatcher.Invoke("\uE1C1", new object[] { this, data });
	}

	public byte[] Decode(string value)
	{
		return (byte[])CallDispatcher.Invoke("\uE1C2", new object[] { this, value });
	}

	public bool IsBase64Char(char value)
	{
		return (bool)CallDispatcher.Invoke("\uE1C3", new object[] { this, value });
	}

	private static bool IsAlphabetChar(char value)
	{
		return (bool)CallDispatcher.Invoke("\uE1C4", new object[] { value });
	}

	private static void AppendGroup(StringBuilder output, uint group, int count)
	{
		CallDispatcher.Invoke("\uE1C5", new object[] { output, group, count });
	}

	private static void WriteGroup(Stream output, uint group, int count)
	{
		CallDispatcher.Invoke("\uE1C6", new object[] { output, group, count });
	}

	/// <summary>
	/// Runs once before the type is first used, forwarding to the dispatcher with no arguments.
	/// </summary>
	static Base64Codec()
	{
		CallDispatcher.Invoke("\uE1C7", new object[0]);
	}
}
#endregion

#region [	Base32Codec	]
internal sealed class Base32Codec : LicenseConfig
{
	public static bool IsBase32String(string value)
	{
		return (bool)CallDispatcher.Invoke("\uE1C8", new object[] { value });
	}

	public string Encode(byte[] data)
	{
		return (string)CallDispatcher.Invoke("\uE1C9", new object[] { this, data });
	}

	public byte[] Decode(string value)
	{
		return (byte[])CallDispatcher.Invoke("\uE1CA", new object[] { this, value });
	}

	public bool IsBase32Char(char value)
	{
		return (bool)CallDispatcher.Invoke("\uE1CB", new object[] { this, value });
	}

	private static int IndexOf(char value)
	{
		return (int)CallDispatcher.Invoke("\uE1CC", new object[] { value });
	}

	private static char ToChar(byte value)
	{
		return (char)CallDispatcher.Invoke("\uE1CD", new object[] { value });
	}

	private static bool IsSeparator(char value)
	{
		return (bool)CallDispatcher.Invoke("\uE1CE", new object[] { value });
	}
}
#endregion

/// <summary>
/// Provides functionality to format dates as string.
/// </summary>
internal static class DateFormatter
{
	/// <summary>
	/// Returns a string that represents the given date.
	/// </summary>
	public static string FormatDate(DateTime value)
	{
		return (string)CallDispatcher.Invoke("\uE1D6", new object[] { value });
	}
}
