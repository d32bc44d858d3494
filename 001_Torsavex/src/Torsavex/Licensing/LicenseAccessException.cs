/*
 * Licensing exception that takes no arguments and draws its fixed message from EncryptedStrings
 * entry 42304.
 */
namespace Torsavex.Licensing
{
	internal sealed class LicenseAccessException : LicensingException
	{
		public LicenseAccessException() : base(EncryptedStrings.Get(42304))
		{
		}
	}
}
