/*
 * Provides helpers for license building: hex and SHA-1 fingerprints, checked byte reads, lenient
 * string parsing, assembly-attribute lookup and DPAPI-protected values in XML. GetPayload returns
 * an embedded resource only when its SHA-1 digest matches a fixed value. ThrowIfLocationInvalid
 * checks the license locations declared on an assembly and reports problems as ErrorEventArgs, and
 * some of these are also raised through OnException's static event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.CompilerServices;

namespace Torsavex.Licensing
{
	internal static partial class BuilderUtility
	{
		/// <summary>
		/// Each byte becomes two characters, high nibble first, so 0xAF gives "af", or "AF" when
		/// uppercase is set.
		/// </summary>
		internal static string ToHexString(byte[] bytes, bool uppercase)
		{
			var chars = new char[bytes.Length * 2];
			int b;

			for (int i = 0; i < bytes.Length; i++)
			{
				b = bytes[i];
				chars[i * 2] = ToHex(b >> 4 & 0xF, uppercase);
				chars[i * 2 + 1] = ToHex(b & 0xF, uppercase);
			}

			return new string(chars);
		}

		/// <summary>
		/// Values 0 to 9 start from 48 ('0'), and 10 to 15 start from 65 ('A') or 97 ('a'), so 11
		/// gives 'b' in lower case.
		/// </summary>
		private static char ToHex(int v, bool uppercase) =>
			(char)(v < 10 ? 48 + v : (uppercase ? 65 : 97) + (v - 10));

		/// <summary>
		/// ReadBytes returns fewer bytes at the end of the stream instead of throwing, so a short
		/// read becomes InvalidLicenseException; a count of 0 is not checked.
		/// </summary>
		public static byte[] ReadArray(BinaryReader reader, int count)
		{
			var data = reader.ReadBytes(count);
			if (count > 0 && (data.IsEmpty() || data.Length != count))
			{
				throw new InvalidLicenseException(StringResources.InvalidData);
			}

			return data;
		}

		public static void WriteArray(BinaryWriter writer, byte[] value) => writer.Write(value);

		/// <summary>
		/// Copies source[start .. start + length - 1] into destination from index 0 and stops once
		/// destination is full, so start 2, length 5 and a 3-byte destination copy source[2..4].
		/// </summary>
		public static void CopyArray(byte[] source, byte[] destination, int start, int length)
		{
			var j = 0;

			for (var i = start; i < start + length; i++)
			{
				if (j >= destination.Length)
					break;

				destination[j] = source[i];

				j++;
			}
		}

		/// <summary>
		/// Fills each position with its index plus one; the byte cast wraps, so index 255 holds 0.
		/// </summary>
		public static byte[] CreateArray(int size)
		{
			var array = new byte[size];

			for (var i = 0; i < size; i++)
				array[i] = (byte)(i + 1);

			return array;
		}

		/// <summary>
		/// An all-zero array also counts as empty here, but the call data.IsEmpty() reaches the
		/// generic extension instead, which checks only for null and zero length.
		/// </summary>
		public static bool IsEmpty(byte[] data)
		{
			if (data == null || data.Length == 0) return true;
			if (data.All(b => b == 0)) return true;
			return false;
		}
		public static bool IsEmpty<T>(this T[] array)
		{
			if (array == null)
				return true;
			else if (array.Length == 0)
				return true;
			else
				return false;
		}
		/// <summary>
		/// A null entry in the list throws NullReferenceException, because Equals is called on each
		/// entry.
		/// </summary>
		public static bool Contains(List<string> list, string item, StringComparison comparisonType) =>
			list.Any(s => s.Equals(item, comparisonType));

		/// <summary>
		/// Null or unparsable text yields 0, which cannot be told apart from a parsed "0".
		/// </summary>
		public static int GetValidInt32(string val) => int.TryParse(val, out var value) ? value : 0;

		public static Guid ToGuid(string value) => Guid.TryParse(value, out var result) ? result : Guid.Empty;

		public static bool ToBoolean(string value)
		{
			bool.TryParse(value, out var result);
			return result;
		}

		/// <summary>
		/// A length of zero or less keeps the whole string, ("abcdef", 3) gives "abc", and a length
		/// past the end throws ArgumentOutOfRangeException.
		/// </summary>
		public static string GetFingerprint(string value, int length)
		{
			if (length <= 0)
			{
				length = value.Length;
			}

			return value.Substring(0, length);
		}

		/// <summary>
		/// SHA-1 over the UTF-16 little-endian bytes of value gives 20 bytes, which are returned as
		/// 40 lowercase hex characters.
		/// </summary>
		public static string ToFingerprint(string value)
		{
			var sha1 = new SHA1CryptoServiceProvider();
			var bytes = sha1.ComputeHash(Encoding.Unicode.GetBytes(value));
			return ToHexString(bytes, false);
		}

		/// <summary>
		/// Searches the assembly-level attributes of the assembly that defines type, not the
		/// attributes on type itself.
		/// </summary>
		internal static object GetCustomAttribute(Type type) =>
			GetCustomAttribute(type,
				type.Assembly.GetCustomAttributes(false));

		internal static object GetCustomAttribute(Type type, object[] attributes)
		{
			for (var i = 0; i < attributes.Length; i++)
			{
				var attribute = attributes[i];
				if (type.IsInstanceOfType(attribute))
				{
					return attribute;
				}
			}

			return null;
		}

		/// <summary>
		/// Without inherit, or when stopType is object, only the type's own assembly is searched.
		/// Otherwise the search walks up the base types and stops at stopType, at null, or at a
		/// type in a Torsavex.Licensing namespace.
		/// </summary>
		internal static Attribute GetCustomAttribute(Type type, Type stopType, bool inherit = false)
		{
			Attribute attr = null;

			if (Equals(stopType, typeof(object)) || !inherit)
			{
				return (Attribute)GetCustomAttribute(type,
					type.Assembly.GetCustomAttributes(false));
			}

			// Each step uses the current type both as the attribute type sought and to choose the
			// assembly searched, so the walk moves from assembly to assembly along the base types.
			while (type != null && !Equals(type, stopType))
			{
				if (type.Namespace.StartsWith("Torsavex.Licensing"))
					break;

				var attrMatch = (Attribute)GetCustomAttribute(type, type.Assembly.GetCustomAttributes(false));
				if (attrMatch != null)
					return attrMatch;

				type = type.BaseType;
			}

			return attr;
		}

		/// <summary>
		/// Returns the bytes of the CryptoKey resource only when their SHA-1 digest passes
		/// ValidatePayload and otherwise returns null; the Assembly overload does the same for a
		/// given assembly.
		/// </summary>
		internal static byte[] GetPayload(Type type)
		{
			var data = type.Assembly.GetManifestResourceBytes("CryptoKey");
			using (var sha1 = new SHA1CryptoServiceProvider())
			{
				var buf = sha1.ComputeHash(data);
				if (ValidatePayload(buf))
				{
					return data;
				}
			}

			return null;
		}

		internal static byte[] GetPayload(Assembly assembly)
		{
			var buf = new SHA1CryptoServiceProvider();
			var data = assembly.GetManifestResourceBytes("CryptoKey");
			using (new SHA1CryptoServiceProvider())
			{
				if (ValidatePayload(buf.ComputeHash(data)))
				{
					return data;
				}
			}

			return null;
		}

		/// <summary>
		/// Requires exactly 20 bytes, the SHA-1 digest length, each equal to the matching byte of
		/// the built-in value.
		/// </summary>
		static bool ValidatePayload(byte[] data)
		{
			var expectedPayload = new byte[20] { 16, 45, 224, 156, 123, 12, 178, 248, 151, 159, 197, 179, 170, 231, 240, 64, 82, 187, 94, 220 };
			if ((data.IsEmpty() || data.Length != expectedPayload.Length) || (data == null)) return false;
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] != expectedPayload[i]) return false;
			}

			return true;
		}

		/// <summary>
		/// Base64-decodes the child element's text and removes DPAPI protection in current-user
		/// scope without entropy, so only data protected under the same Windows user decrypts; a
		/// missing element gives an empty array, not null.
		/// </summary>
		public static byte[] DecryptDataFromString(this XElement element, string name)
		{
#pragma warning disable CA1416
		    var e = element.Element(XmlName(name));
			if (e != null)
			{
				return ProtectedData.Unprotect(Convert.FromBase64String(e.Value), null, DataProtectionScope.CurrentUser);
			}
#pragma warning restore CA1416

            return new byte[0];
		}

		public static byte[] GetValueAsByteArray(this XElement element)
		{
#pragma warning disable CA1416
			var data = ProtectedData.Unprotect(Convert.FromBase64String(element.Value), null, DataProtectionScope.CurrentUser);
#pragma warning restore CA1416
			var data3 = new byte[data.Length];
			Buffer.BlockCopy(data, 0, data3, 0, data.Length);
			return data3;
		}

		public static string GetDecryptedAttributeValue(this XElement element, string name)
		{
			var a = element.Attribute(XmlName(name));
			if (a != null)
			{
#pragma warning disable CA1416
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(a.Value), null, DataProtectionScope.CurrentUser));
#pragma warning restore CA1416
            }

			return null;
		}

		/// <summary>
		/// The XAttribute cast parses by XML rules, so non-integer text throws FormatException,
		/// while a missing attribute gives null.
		/// </summary>
		public static int? GetIntAttributeValue(this XElement element, string name)
		{
			var a = element.Attribute(XmlName(name));
			if (a != null)
			{
				return (int?)a;
			}

			return null;
		}

		public static DateTime? GetDateAttributeValue(this XElement element, string name)
		{
			var a = element.Attribute(XmlName(name));
			if (a != null)
			{
				return (DateTime?)a;
			}

			return null;
		}

		/// <summary>
		/// RoundtripKind keeps the Kind in the text, so UTC values end in Z, local values carry
		/// their offset and unspecified ones have neither.
		/// </summary>
		public static string FormatDate(DateTime value) =>
			XmlConvert.ToString(value, XmlDateTimeSerializationMode.RoundtripKind);

		public static ErrorEventArgs OnException(Exception exception, bool defaultObject = true, bool quitOnFail = true)
		{
			var ea = new ErrorEventArgs(exception, defaultObject, quitOnFail);
			err?.Invoke(null, ea);
			return ea;
		}

		/// <summary>
		/// Splits on ';', drops empty pieces and then sorts, so "b;a;" gives ["a", "b"]; text
		/// without ';' comes back unsplit.
		/// </summary>
		private static string[] GetUriStringsAndSort(string value)
		{
			if (value.Contains(';'))
			{
				var valueArray = value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				if (valueArray.Length > 1) Array.Sort(valueArray);
				return valueArray.ToArray();
			}

			return new[] { value };
		}

		/// <summary>
		/// Returns null when no location is declared, the only location is blank, or any location
		/// passes DomainUriSyntax.Verify; otherwise it returns ErrorEventArgs with defaultObject
		/// false instead of throwing.
		/// </summary>
		public static ErrorEventArgs ThrowIfLocationInvalid(Assembly assembly)
		{
			var locationAttrType = typeof(LicenseLocationAttribute);
			var locationAttr = (LicenseLocationAttribute)Attribute.GetCustomAttribute(assembly, locationAttrType);
			if (locationAttr == null)
			{
				return null;
			}

			if (locationAttr.Locations.Length == 0)
			{
				return null;
			}

			if (locationAttr.Locations.Length == 1)
			{
				if (string.IsNullOrWhiteSpace(locationAttr.Locations[0]))
				{
					return null;
				}
			}
			// Outside a homogenous, fully trusted domain nothing is checked, and the final block
			// reports an invalid location.
			if (AppDomain.CurrentDomain.IsHomogenous && AppDomain.CurrentDomain.IsFullyTrusted)
			{
				Debug.Assert(assembly.Location != null, "assembly.Location != null");
				var directoryPath = Path.GetDirectoryName(new Uri(assembly.Location).LocalPath);
				try
				{
					for (int locationIndex = 0; locationIndex < locationAttr.Locations.Length; locationIndex++)
					{
						var absoluteLocation = locationAttr.Locations[locationIndex];
						// Locations resolve against the assembly's directory, so "lic" beside
						// C:\app\x.dll becomes the file URI for C:\app\lic.
						var absolutePath = new Uri(new FileInfo(Path.Combine(directoryPath,
							absoluteLocation)).FullName);
						if ((DomainUriSyntax.Verify(absolutePath) && absolutePath.IsFile) || DomainUriSyntax.Verify(absolutePath))
						{
							return null;
						}
						Debug.WriteLine("Absolute Path: ".ConcatString(absoluteLocation));
					}

                    try
                    {
                        return new ErrorEventArgs(
                            new InvalidLicenseException(StringResources.InvalidOrMissingLicenseLocation),
                            defaultObject: false);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Irrelevant exception, but licensing places...");
                        Console.WriteLine(e.Message);
                        Console.WriteLine(e.StackTrace);
                        return OnException(
                           new InvalidLicenseException(StringResources.InvalidOrMissingLicenseLocation),
                           defaultObject: false, quitOnFail: true);
                    }
				}
				catch (UriFormatException fEx)
				{
					// A location that cannot form a URI is also raised through err, with the
					// UriFormatException kept as the inner exception.
					return OnException(
						new InvalidLicenseException(StringResources.InvalidOrMissingLicenseLocation, fEx),
						defaultObject: false);
				}
			}

			try
			{
				return new ErrorEventArgs(
					new InvalidLicenseException(StringResources.InvalidOrMissingLicenseLocation), false);
			}
			catch (Exception)
			{
				return OnException(
					new InvalidLicenseException(StringResources.InvalidOrMissingLicenseLocation),
					defaultObject: false, quitOnFail: true);
			}
		}
	}
}
