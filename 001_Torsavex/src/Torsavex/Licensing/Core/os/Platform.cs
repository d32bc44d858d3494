/*
 * Static wrappers over runtime calls: environment lookup, non-generic collections,
 * invariant-culture casing, stream closing, debug assertions and a cached newline string.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Torsavex.Licensing.core.os
{
	internal abstract class Platform
	{
		private static string GetNewLine()
		{
			return Environment.NewLine;
		}

		internal static string GetEnvironmentVariable(string variable)
		{
			// A SecurityException is mapped to null, so callers cannot tell a denied lookup from
			// an unset variable.
			try
			{
				return Environment.GetEnvironmentVariable(variable);
			}
			catch (System.Security.SecurityException)
			{
				return null;
			}
		}

		internal static Exception CreateNotImplementedException(
			string message)
		{
			return new NotImplementedException(message);
		}

		internal static IList CreateArrayList()
		{
			return new ArrayList();
		}

		internal static IList CreateArrayList(
			int capacity)
		{
			return new ArrayList(capacity);
		}

		internal static IList CreateArrayList(
			ICollection collection)
		{
			// The new list copies the collection, so later changes to the source do not affect it.
			return new ArrayList(collection);
		}

		internal static IDictionary CreateHashtable()
		{
			return new Hashtable();
		}

		/// <summary>
		/// A null value throws NullReferenceException. The same holds for ToUpperInvariant,
		/// CloseStream and GetTypeName.
		/// </summary>
		internal static string ToLowerInvariant(
			string value)
		{
			return value.ToLower(CultureInfo.InvariantCulture);
		}

		internal static string ToUpperInvariant(
			string value)
		{
			return value.ToUpper(CultureInfo.InvariantCulture);
		}

		internal static void CloseStream(
			Stream stream)
		{
			stream.Close();
		}

		internal static string GetTypeName(
			object obj)
		{
			return obj.GetType().FullName;
		}

		internal static void DebugAssert(
			bool condition)
		{
			// Debug.Assert is conditional on DEBUG, so in release builds it does nothing.
			Debug.Assert(condition);
		}

		private static readonly CompareInfo InvariantCompareInfo = CultureInfo.InvariantCulture.CompareInfo;

		/// <summary>
		/// Read once when the type initializes. PemWriter uses its length.
		/// </summary>
		internal static readonly string NewLine = GetNewLine();

		protected Platform()
		{
		}
	}
}
