/*
 * Signals a revoked license key by passing a fixed message to the base exception.
 */
namespace Torsavex.Licensing
{
	sealed class LicenseKeyRevokedException : LicenseKeyException
	{
		// Constructors
		public LicenseKeyRevokedException()
			:base(
				"This license key has been revoked.")
		{
		}
	}
}
