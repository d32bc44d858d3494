/*
 * Converts numbers to and from strings in a base equal to the alphabet's length, where each
 * character's index in the alphabet is its digit value.
 */
using System;
using System.Text;

internal static class yujlvfss
{
	/// <summary>
	/// The cast is unchecked, so -1 becomes 18446744073709551615 before it is encoded.
	/// </summary>
	public static string cseeeaiz(int value, string alphabet)
	{
		return yujlvfss.cseeeaja((ulong)value, alphabet);
	}

	public static string cseeeaja(ulong value, string alphabet)
	{
		ulong radix = (ulong)alphabet.Length;
		StringBuilder stringBuilder = new StringBuilder();
		// The do loop always emits at least one digit, so zero becomes the alphabet's first
		// character. With alphabet "01", 6 is written as "110".
		do
		{
			ulong remainder = value % radix;
			stringBuilder.Insert(0, alphabet[(int)remainder].ToString());
			value = (value - remainder) / radix;
		}
		while (value > 0uL);
		return stringBuilder.ToString();
	}

	public static bool cseeeajb(string text, string alphabet, out int value)
	{
		value = 0;
		ulong result;
		if (cseeeajc(text, alphabet, out result))
		{
			// The cast truncates, so a parsed value above int.MaxValue still returns true but
			// wraps.
			value = (int)result;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Empty text returns true with 0. Any character not in the alphabet, or a value past
	/// ulong.MaxValue, returns false.
	/// </summary>
	public static bool cseeeajc(string text, string alphabet, out ulong value)
	{
		ulong radix = (ulong)alphabet.Length;
		value = 0uL;
		for (int index = 0; index < text.Length; index++)
		{
			int digit = alphabet.IndexOf(text[index]);
			if (digit < 0)
			{
				return false;
			}
			try
			{
				value = checked(value * radix);
				value = checked(value + (uint)digit);
			}
			catch (OverflowException)
			{
				return false;
			}
		}
		return true;
	}
}
