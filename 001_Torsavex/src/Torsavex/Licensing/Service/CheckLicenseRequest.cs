/*
 * Carries a license identifier and a user key as plain settable string properties.
 */
namespace Torsavex.Licensing.Service
{
	public class CheckLicenseRequest
	{
		public string LicenseId
		{
			get;
			set;
		}

		public string UserKey
		{
			get;
			set;
		}
	}
}
