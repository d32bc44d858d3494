/*
 * Base licensing exception, built from a given message or from a numeric code formatted into an
 * EncryptedStrings template.
 */
using System;

namespace Torsavex.Licensing
{
	internal class LicensingException : Exception
	{
		public LicensingException(string message) : base(message)
		{
		}

		public LicensingException(int code) : base(string.Format(EncryptedStrings.Get(42486), (object)code))
		{
		}
	}
}
