/*
 * Licensing exception that takes no arguments and draws its fixed message from EncryptedStrings
 * entry 42422.
 */
namespace Torsavex.Licensing
{
	internal sealed class LicenseReadException : LicensingException
	{
		public LicenseReadException() : base(EncryptedStrings.Get(42422))
		{
		}
	}
}
