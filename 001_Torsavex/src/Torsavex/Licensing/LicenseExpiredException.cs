/*
 * Signals an expired license by passing a fixed message to the base exception.
 */
namespace Torsavex.Licensing
{
	sealed class LicenseExpiredException : LicenseKeyException
	{
		// Constructors
		public LicenseExpiredException()
			:base(
				"This license has expired.")
		{
		}
	}
}
