/*
 * Carries a license key that can be set but not read.
 */
using System.Runtime.CompilerServices;

internal sealed class KeyRequest
{
	private string licenseKey;

	public string LicenseKey
	{
		set
		{
			licenseKey = value;
		}
	}
}
