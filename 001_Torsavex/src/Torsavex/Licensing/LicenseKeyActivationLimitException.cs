/*
 * Signals that a license key went past its activation limits, using a fixed message.
 */
namespace Torsavex.Licensing
{
	sealed class LicenseKeyActivationLimitException : LicenseKeyException
	{
		// Constructors
		public LicenseKeyActivationLimitException()
			:base(
				"This license key has exceeded activation limits.")
		{
		}
	}
}
