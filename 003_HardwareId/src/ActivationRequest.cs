/*
 * Carries the license key, product id, hardware id and machine name for an activation; of these,
 * only the hardware id can be read back.
 */
using System.Runtime.CompilerServices;

internal sealed class ActivationRequest
{
	private string licenseKey;

	private string productId;

	private string hardwareId;

	private string machineName;

	public string LicenseKey
	{
		set
		{
			licenseKey = value;
		}
	}

	public string ProductId
	{
		set
		{
			productId = value;
		}
	}

	public string HardwareId
	{
		get
		{
			return hardwareId;
		}
		set
		{
			hardwareId = value;
		}
	}

	public string MachineName
	{
		set
		{
			machineName = value;
		}
	}
}
