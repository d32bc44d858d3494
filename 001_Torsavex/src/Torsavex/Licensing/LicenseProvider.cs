/*
 * Turns license status values into display strings, and formats messages so that a bad format
 * string never throws.
 */
using System;
using System.ComponentModel;

namespace Torsavex.Licensing
{
  static class LicenseProvider
	{
		public static string LicenseStatus(LicenseStatus value)
		{
			switch (value)
			{
				case Torsavex.Licensing.LicenseStatus.Valid:
					return Strings.Valid;

				case Torsavex.Licensing.LicenseStatus.Expired:
					return Strings.Expired;

				case Torsavex.Licensing.LicenseStatus.Failed:
					return Strings.Failed;

				case Torsavex.Licensing.LicenseStatus.Pending:
					return Strings.Pending;
			}

			// Reached only for values outside the four handled cases; the converter renders the
			// value in invariant form for the error text.
			var converter = new EnumConverter(typeof(LicenseStatus));

			throw new InvalidOperationException(
				Fmt(Strings.InvalidEnumValue,
					converter.ConvertToInvariantString(value),
					nameof(LicenseStatus)));
		}

		public static string Fmt(string text, params object[] args)
		{
			// Null text, null arguments or an empty argument list return the text unchanged.
			if (text == null || args == null || args.Length == 0)
				return text;

			try
			{
				return string.Format(text, args);
			}
			catch (FormatException)
			{
				// A format that does not match its arguments, e.g. Fmt("{0} {1}", "a"), falls back
				// to the raw text.
				return text;
			}
		}
	}
}
