/*
 * Converts between strings and bytes one to one, each byte to the char with the same code and
 * back, plus wrappers over Encoding.ASCII.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

internal abstract class StringHelper
{
	public static string FromByteArray(byte[] data)
	{
		char[] array = new char[data.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = Convert.ToChar(data[i]);
		}
		return new string(array);
	}

	/// <summary>
	/// Convert.ToByte throws OverflowException for any char above 255, for example U+20AC.
	/// </summary>
	public static byte[] ToByteArray(string text)
	{
		byte[] array = new byte[text.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = Convert.ToByte(text[i]);
		}
		return array;
	}

	public static string FromAsciiByteArray(byte[] data)
	{
		return Encoding.ASCII.GetString(data, 0, data.Length);
	}

	/// <summary>
	/// Encoding.ASCII replaces characters outside ASCII with '?' instead of throwing.
	/// </summary>
	public static byte[] ToAsciiByteArray(string text)
	{
		return Encoding.ASCII.GetBytes(text);
	}
}
