/*
 * Converts between strings and bytes one character per byte, either as Latin-1 or through the
 * ASCII encoding.
 */
using System;
using System.Text;

namespace Torsavex.Licensing.core.os
{
	internal abstract class Strings
	{
		/**
		 * ISO-8859-1 (LATIN-1) codec<br/>
		 */
		public static string FromByteArray(
			byte[] bytes)
		{
			var chars = new char[bytes.Length];
			for (var i = 0; i < chars.Length; ++i)
			{
				// Convert.ToChar maps each byte to the character with the same code, 0-255.
				chars[i] = Convert.ToChar(bytes[i]);
			}
			return new string(chars);
		}

		public static byte[] ToByteArray(
			string text)
		{
			var bytes = new byte[text.Length];
			for (var i = 0; i < bytes.Length; ++i)
			{
				// Convert.ToByte throws OverflowException for any character above 255.
				bytes[i] = Convert.ToByte(text[i]);
			}
			return bytes;
		}

		public static string FromAsciiByteArray(
			byte[] bytes)
		{
			// Encoding.ASCII decodes bytes above 127 as '?'.
			return Encoding.ASCII.GetString(
				bytes, 0, bytes.Length);
		}

		public static byte[] ToAsciiByteArray(
			string text)
		{
			return Encoding.ASCII.GetBytes(text);
		}

		protected Strings()
		{
		}
	}
}
