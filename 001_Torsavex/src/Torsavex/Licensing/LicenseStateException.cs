/*
 * Licensing exception that takes no arguments and draws its fixed message from EncryptedStrings
 * entry 42386.
 */
namespace Torsavex.Licensing
{
	internal sealed class LicenseStateException : LicensingException
	{
		public LicenseStateException() : base(EncryptedStrings.Get(42386))
		{
		}
	}
}
