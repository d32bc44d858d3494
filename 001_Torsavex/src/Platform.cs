using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security;

internal abstract class Platform
{
	private static string GetNewLine()
	{
		return Environment.NewLine;
	}
	internal static string GetEnvironmentVariable(string variable)
	{
		try
		{
			return Environment.GetEnvironmentVariable(variable);
		}
		catch (SecurityException)
		{
			// We don't have the required permission to read this environment variable,
			// which is fine, just ignore the exception and carry on assuming it's undefined.
			return null;
		}
	}
	/// <summary>
	/// This is returned, not thrown, so callers write "throw
	/// Platform.CreateNotImplementedException(...)".
	/// </summary>
	internal static Exception CreateNotImplementedException(string message)
	{
		return new NotImplementedException(message);
	}
	internal static IList CreateArrayList()
	{
		return new ArrayList();
	}

	internal static IList CreateArrayList(int capacity)
	{
		return new ArrayList(capacity);
	}

	internal static IList CreateArrayList(ICollection collection)
	{
		return new ArrayList(collection);
	}
	internal static IDictionary CreateHashtable()
	{
		return new Hashtable();
	}
	/// <summary>
	/// The invariant culture gives the same result on every machine, with no culture-specific
	/// letter mappings.
	/// </summary>
	internal static string ToLowerInvariant(string s)
	{
		return s.ToLower(CultureInfo.InvariantCulture);
	}
	internal static string ToUpperInvariant(string s)
	{
		return s.ToUpper(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Stream.Close calls Dispose(true), so this releases the stream.
	/// </summary>
	internal static void Dispose(Stream s)
	{
		s.Close();
	}
	internal static string GetTypeName(object obj)
	{
		return obj.GetType().FullName;
	}
	/// <summary>
	/// The check runs only in debug builds, but the caller still evaluates the condition.
	/// </summary>
	internal static void CheckAssert(bool condition)
	{
		Debug.Assert(condition);
	}

	protected Platform()
	{
	}

	private static readonly CompareInfo InvariantCompareInfo = CultureInfo.InvariantCulture.CompareInfo;

	/// <summary>A string containing the new-line sequence used by the current platform.</summary>
	internal static readonly string NewLine = GetNewLine();
}
