/*
 * Converts between strings and bytes, either through the framework ASCII encoding or by mapping
 * each character to the byte with the same code.
 */
using System;

internal abstract class Strings
{
	public static string FromByteArray(byte[] bs)
	{
		char[] cs = new char[bs.Length];
		for (int i = 0; i < cs.Length; ++i)
		{
			// Each byte becomes the char with the same code, from 0 to 255.
			cs[i] = Convert.ToChar(bs[i]);
		}
		return new string(cs);
	}
	public static byte[] ToByteArray(string s)
	{
		byte[] bs = new byte[s.Length];
		for (int i = 0; i < bs.Length; ++i)
		{
			// Convert.ToByte throws OverflowException for characters above 255, where the ASCII
			// path substitutes instead.
			bs[i] = Convert.ToByte(s[i]);
		}

		return bs;
	}

	public static string FromAsciiByteArray(byte[] bytes)
	{
		return System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length);
	}
	public static byte[] ToAsciiByteArray(string s)
	{
		return System.Text.Encoding.ASCII.GetBytes(s);
	}

	protected Strings()
	{
	}
}
