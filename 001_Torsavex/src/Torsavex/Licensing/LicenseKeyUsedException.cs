/*
 * Signals that a license key was already used, with a fixed message.
 */
namespace Torsavex.Licensing
{
	sealed class LicenseKeyUsedException : LicenseKeyException
	{
		// Constructors
		public LicenseKeyUsedException()
			:base(
				"This license key has already been used.")
		{
		}
	}
}
