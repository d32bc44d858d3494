/*
 * Wraps the framework Base64 conversions, returning encoded output as ASCII bytes.
 */
using System;

internal sealed class Base64
{
	private Base64()
	{
	}

	public static byte[] Encode(byte[] data)
	{
		var encoded = Convert.ToBase64String(data, 0, data.Length);
		return Strings.ToAsciiByteArray(encoded);
	}

	public static byte[] Decode(string data)
	{
		return Convert.FromBase64String(data);
	}
}
