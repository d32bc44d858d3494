/*
 * Checks a hardware identifier against a system information source given at construction. Validate
 * hands the id and the instance to vyxtnhgc.jomalnti and unboxes a bool.
 */
using System;
using System.Management;
using Torsavex.Licensing;
using System.Net.NetworkInformation;
using System.Resources;
internal sealed class HardwareIdValidator
{
	private ISystemInformation systemInformation;
	public HardwareIdValidator(ISystemInformation systemInformation)
	{
		// Rejecting null here means Validate can rely on systemInformation being set.
		if (systemInformation == null)
		{
			throw new ArgumentNullException(vyxtnhfr.jomalnsk(48645));
		}
		this.systemInformation = systemInformation;
	}
	public bool Validate(string hardwareId)
	{
		object[] array = new object[]
		{
			hardwareId
		};
		return (bool)vyxtnhgc.jomalnti(5705455, null, this, array);
	}
}
