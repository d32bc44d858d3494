/*
 * Signals a license parse failure and can record where it happened; the message-only constructor
 * leaves the position at zero.
 */
using System;

namespace Torsavex.Licensing
{
	sealed class LicenseParseException : Exception
	{
		private int _Position;

		public LicenseParseException(string message) : base(message)
		{
		}

		public LicenseParseException(string message, int position) : base(message)
		{
			_Position = position;
		}
	}
}
