/*
 * An exception carrying a message plus an integer code, which stays 0 when the message-only
 * constructor is used.
 */
using System;

namespace Torsavex.Licensing
{
	internal sealed class LicensingException : Exception
	{
		private int _exceptionInfo;

		public int ExceptionInfo => _exceptionInfo;

		public LicensingException(string message) : base(message) { }

		public LicensingException(string message, int exceptionInfo) : base(message) => _exceptionInfo = exceptionInfo;

		public override string Message => base.Message;
	}
}
