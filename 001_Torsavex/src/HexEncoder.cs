/*
 * Turns a byte array, or a slice of it, into a string by reading each byte twice and looking up
 * one character in the shared hexDigits table for each read, so every byte yields two characters
 * in order. The one-argument overload covers the whole array by passing the array length as the
 * end bound.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Newtonsoft.Json;
internal sealed class HexEncoder
{
	private static readonly char[] hexDigits;

	private HexEncoder()
	{
	}

	internal static string ToHex(byte[] bytes)
	{
		return ToHex(bytes, (uint)iovmordk.rlynaauy(0), (uint)bytes.Length);
	}

	internal static string ToHex(byte[] bytes, uint start, uint end)
	{
		// A null array gives a null result rather than an exception; start must not exceed end and
		// end must not exceed the array length.
		string result = null;
		if (bytes != null)
		{
			char[] chars = new char[(int)(end - start) * iovmordk.rlynaauy(4)];
			uint index = start;
			uint position = (uint)iovmordk.rlynaauy(0);
			while (index < end)
			{
				uint digit = (uint)((bytes[(int)index] & iovmordk.rlynaauy(34)) >> iovmordk.rlynaauy(14));
				chars[(int)position] = hexDigits[(int)digit];
				position += (uint)iovmordk.rlynaauy(1);
				digit = (uint)(bytes[(int)index] & iovmordk.rlynaauy(35));
				chars[(int)position] = hexDigits[(int)digit];
				position += (uint)iovmordk.rlynaauy(1);
				index += (uint)iovmordk.rlynaauy(1);
			}
			result = new string(chars);
		}
		return result;
	}
}
