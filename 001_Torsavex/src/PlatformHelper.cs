/*
 * Thin wrappers over runtime calls: environment access, non-generic collection factories,
 * invariant-culture case conversion, closing a stream, type names and debug assertions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Globalization;
using System.Security;

internal abstract class PlatformHelper
{
	private static readonly CompareInfo InvariantCompareInfo = CultureInfo.InvariantCulture.CompareInfo;

	/// <summary>
	/// Read once, when the type is initialized, from Environment.NewLine.
	/// </summary>
	internal static readonly string NewLine = GetNewLine();

	private static string GetNewLine()
	{
		return Environment.NewLine;
	}

	/// <summary>
	/// Returns null both when the variable is not set and when reading it throws SecurityException,
	/// so callers cannot tell the two cases apart.
	/// </summary>
	internal static string GetEnvironmentVariable(string variable)
	{
		try
		{
			return Environment.GetEnvironmentVariable(variable);
		}
		catch (SecurityException)
		{
			return null;
		}
	}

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
	/// The invariant culture keeps results independent of the current culture. For example, under
	/// Turkish culture "I" lowers to a dotless i, while here it gives "i".
	/// </summary>
	internal static string ToLowerInvariant(string text)
	{
		return text.ToLower(CultureInfo.InvariantCulture);
	}

	internal static string ToUpperInvariant(string text)
	{
		return text.ToUpper(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// For a Stream, Close releases the stream just as Dispose does.
	/// </summary>
	internal static void Dispose(Stream stream)
	{
		stream.Close();
	}

	/// <summary>
	/// A null value throws NullReferenceException.
	/// </summary>
	internal static string GetTypeName(object value)
	{
		return value.GetType().FullName;
	}

	internal static void DebugAssert(bool condition)
	{
		Debug.Assert(condition);
	}
}
