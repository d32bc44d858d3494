namespace Torsavex.Licensing.Service
{
	/// <summary>
	/// How the service licenses the checked licence.
	/// </summary>
	public enum LicensingMode
	{
	}
}
