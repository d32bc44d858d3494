/*
 * Licensing exception that takes no arguments and draws its fixed message from EncryptedStrings
 * entry 42451.
 */
namespace Torsavex.Licensing
{
	internal sealed class LicenseValidationException : LicensingException
	{
		public LicenseValidationException() : base(EncryptedStrings.Get(42451))
		{
		}
	}
}
