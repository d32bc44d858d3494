/*
 * Gathers static helpers for byte and string encoding, XML child lookup, reflection-based
 * activation and attributes, and license information for assemblies, processes, modules and files.
 * Every method but IsNullOrEmpty packs its arguments into an object array in declared order and
 * returns the VirtualMethodDispatcher result cast to its declared type. ContainsIgnoreCase,
 * GetChildAsInt32 and GetChildAsDateTime also pass their own MethodBase resolved against
 * StringHelper, where the rest pass null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
namespace Torsavex.Licensing
{
	internal static class StringHelper
	{
		/// <summary>
		/// includePadding is boxed alongside data and reaches the dispatcher as the second
		/// argument; the private Encode(int, bool) takes the same flag.
		/// </summary>
		internal static string ToEncodedString(byte[] data, bool includePadding)
		{
			object[] args = new object[]
			{
				data,
				includePadding
			};
			return (string)VirtualMethodDispatcher.Invoke(8369604, null, null, args);
		}
		/// <summary>
		/// This is a private char-level overload that shares the name Encode with the public string
		/// overload but takes different parameter types.
		/// </summary>
		private static char Encode(int value, bool includePadding)
		{
			object[] args = new object[]
			{
				value,
				includePadding
			};
			return (char)VirtualMethodDispatcher.Invoke(8365772, null, null, args);
		}
		/// <summary>
		/// count is boxed as an int and sent after the reader.
		/// </summary>
		public static byte[] ReadString(BinaryReader reader, int count)
		{
			object[] args = new object[]
			{
				reader,
				count
			};
			return (byte[])VirtualMethodDispatcher.Invoke(8366543, null, null, args);
		}
		public static void WriteString(BinaryWriter writer, byte[] value)
		{
			object[] args = new object[]
			{
				writer,
				value
			};
			VirtualMethodDispatcher.Invoke(8366847, null, null, args);
		}
		/// <summary>
		/// Arguments go out in the order source, target, offset, count, so swapping source and
		/// target here swaps them for the dispatcher as well.
		/// </summary>
		public static void BlockCopy(byte[] source, byte[] target, int offset, int count)
		{
			object[] args = new object[]
			{
				source,
				target,
				offset,
				count
			};
			VirtualMethodDispatcher.Invoke(8367030, null, null, args);
		}
		public static byte[] ToByteArray(int value)
		{
			object[] args = new object[]
			{
				value
			};
			return (byte[])VirtualMethodDispatcher.Invoke(8367367, null, null, args);
		}
		public static bool IsEmpty(byte[] array)
		{
			object[] args = new object[]
			{
				array
			};
			return (bool)VirtualMethodDispatcher.Invoke(8367575, null, null, args);
		}
		/// <summary>
		/// An extension on any array type, so it reads as array.IsNullOrEmpty(), and a null
		/// receiver is allowed because it is just the first argument.
		/// </summary>
		public static bool IsNullOrEmpty<T>(this T[] array)
		{
			// The answer depends on ValueTable: for a null array it is true when entry 0 is
			// nonzero, otherwise true only when Length equals entry 1. Example: a three-element
			// array gives true only if entry 1 is 3.
			return (array == null ? ValueTable.GetInt32(0) : (array.Length == ValueTable.GetInt32(1) ? 1 : 0)) != 0;
		}
		public static bool ContainsIgnoreCase(List<string> source, string value, StringComparison comparisonType)
		{
			object[] args = new object[]
			{
				source,
				value,
				comparisonType
			};
			// comparisonType is passed on as given, and this call also hands the dispatcher its
			// own MethodBase.
			return (bool)VirtualMethodDispatcher.Invoke(8360133, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(StringHelper).TypeHandle), null, args);
		}
		public static int GetHashCode(string value)
		{
			object[] args = new object[]
			{
				value
			};
			return (int)VirtualMethodDispatcher.Invoke(8360664, null, null, args);
		}
		public static string GetHash(string text)
		{
			object[] args = new object[]
			{
				text
			};
			return (string)VirtualMethodDispatcher.Invoke(8361069, null, null, args);
		}
		public static Guid GetVersion5(string text)
		{
			object[] args = new object[]
			{
				text
			};
			return (Guid)VirtualMethodDispatcher.Invoke(8361431, null, null, args);
		}
		public static bool IsValidMD5(string text)
		{
			object[] args = new object[]
			{
				text
			};
			return (bool)VirtualMethodDispatcher.Invoke(8366182, null, null, args);
		}
		public static string Right(string source, int count)
		{
			object[] args = new object[]
			{
				source,
				count
			};
			return (string)VirtualMethodDispatcher.Invoke(8368333, null, null, args);
		}
		public static string Decode(string text)
		{
			object[] args = new object[]
			{
				text
			};
			return (string)VirtualMethodDispatcher.Invoke(8280579, null, null, args);
		}
		public static string Encode(string text)
		{
			object[] args = new object[]
			{
				text
			};
			return (string)VirtualMethodDispatcher.Invoke(8285503, null, null, args);
		}
		internal static object ActivateInstance(System.Type type)
		{
			object[] args = new object[]
			{
				type
			};
			return (object)VirtualMethodDispatcher.Invoke(8286174, null, null, args);
		}
		/// <summary>
		/// The key array travels as one element of args; it is not spread into separate arguments.
		/// </summary>
		internal static object ActivateInstance(System.Type type, object[] key)
		{
			object[] args = new object[]
			{
				type,
				key
			};
			return (object)VirtualMethodDispatcher.Invoke(8286139, null, null, args);
		}
		/// <summary>
		/// inherit defaults to false, so callers that omit it send false to the dispatcher.
		/// </summary>
		internal static System.Attribute GetCustomAttribute(System.Type type, System.Type attributeType, bool inherit = false)
		{
			object[] args = new object[]
			{
				type,
				attributeType,
				inherit
			};
			return (System.Attribute)VirtualMethodDispatcher.Invoke(8278160, null, null, args);
		}
		internal static byte[] GetTypeData(System.Type type)
		{
			object[] args = new object[]
			{
				type
			};
			return (byte[])VirtualMethodDispatcher.Invoke(8278286, null, null, args);
		}
		internal static byte[] GetAssemblyData(System.Reflection.Assembly assembly)
		{
			object[] args = new object[]
			{
				assembly
			};
			return (byte[])VirtualMethodDispatcher.Invoke(8278665, null, null, args);
		}
		private static bool HasStaticSetter(byte[] fullName)
		{
			object[] args = new object[]
			{
				fullName
			};
			return (bool)VirtualMethodDispatcher.Invoke(8278882, null, null, args);
		}
		/// <summary>
		/// An extension on XElement; element and name reach the dispatcher in that order.
		/// </summary>
		public static string GetChildValue(this XElement element, string name)
		{
			object[] args = new object[]
			{
				element,
				name
			};
			return (string)VirtualMethodDispatcher.Invoke(8279097, null, null, args);
		}
		public static byte[] GetChildBytes(this XElement element, string name)
		{
			object[] args = new object[]
			{
				element,
				name
			};
			return (byte[])VirtualMethodDispatcher.Invoke(8279537, null, null, args);
		}
		public static byte[] ToBase64(this XElement element)
		{
			object[] args = new object[]
			{
				element
			};
			return (byte[])VirtualMethodDispatcher.Invoke(8279715, null, null, args);
		}
		public static string GetAttribute(this XElement element, string name)
		{
			object[] args = new object[]
			{
				element,
				name
			};
			return (string)VirtualMethodDispatcher.Invoke(8285945, null, null, args);
		}
		public static int? GetChildAsInt32(this XElement element, string name)
		{
			object[] args = new object[]
			{
				element,
				name
			};
			// Casting through int? turns a null dispatcher result into a null int?, while a boxed
			// int yields its value.
			return (int?)VirtualMethodDispatcher.Invoke(8280086, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(StringHelper).TypeHandle), null, args);
		}
		public static DateTime? GetChildAsDateTime(this XElement element, string name)
		{
			object[] args = new object[]
			{
				element,
				name
			};
			// The cast follows the same rule as GetChildAsInt32: a null result becomes a null
			// DateTime?.
			return (DateTime?)VirtualMethodDispatcher.Invoke(8280960, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(StringHelper).TypeHandle), null, args);
		}
		/// <summary>
		/// The DateTime is boxed into args before dispatch.
		/// </summary>
		public static string ToEpochDate(DateTime date)
		{
			object[] args = new object[]
			{
				date
			};
			return (string)VirtualMethodDispatcher.Invoke(8281341, null, null, args);
		}
		/// <summary>
		/// logException and throwException both default to true, so a bare call passes true for
		/// each.
		/// </summary>
		public static LicenseInfo AsLicenseException(Exception exception, bool logException = true, bool throwException = true)
		{
			object[] args = new object[]
			{
				exception,
				logException,
				throwException
			};
			return (LicenseInfo)VirtualMethodDispatcher.Invoke(8282092, null, null, args);
		}
		private static string[] CreateParts(string fileName)
		{
			object[] args = new object[]
			{
				fileName
			};
			return (string[])VirtualMethodDispatcher.Invoke(8274041, null, null, args);
		}
		public static LicenseInfo GetLicenseInfo(System.Reflection.Assembly assembly)
		{
			object[] args = new object[]
			{
				assembly
			};
			return (LicenseInfo)VirtualMethodDispatcher.Invoke(8274534, null, null, args);
		}
		/// <summary>
		/// includeModules defaults to false. The three GetLicenseInfo overloads differ in their
		/// argument: an Assembly, a Process with that flag, or a ProcessModule.
		/// </summary>
		public static LicenseInfo GetLicenseInfo(Process process, bool includeModules = false)
		{
			object[] args = new object[]
			{
				process,
				includeModules
			};
			return (LicenseInfo)VirtualMethodDispatcher.Invoke(8276554, null, null, args);
		}
		public static LicenseInfo GetLicenseInfo(ProcessModule module)
		{
			object[] args = new object[]
			{
				module
			};
			return (LicenseInfo)VirtualMethodDispatcher.Invoke(8276979, null, null, args);
		}
		public static byte[] GetFileData(string path)
		{
			object[] args = new object[]
			{
				path
			};
			return (byte[])VirtualMethodDispatcher.Invoke(8277445, null, null, args);
		}
		public static void WriteFileData(string path)
		{
			object[] args = new object[]
			{
				path
			};
			VirtualMethodDispatcher.Invoke(8277439, null, null, args);
		}
		/// <summary>
		/// Returns a bool, not the data; the cast needs the dispatcher to return a boxed bool.
		/// </summary>
		public static bool TryGetFileData(string path)
		{
			object[] args = new object[]
			{
				path
			};
			return (bool)VirtualMethodDispatcher.Invoke(8277934, null, null, args);
		}
	}
}
