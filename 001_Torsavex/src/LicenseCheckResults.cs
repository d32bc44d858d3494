/*
 * Keeps one shared LicenseCheckResult for each fixed status code, plus a helper that throws a
 * result's exception when it is not valid. Codes 5, 7 and 11 have no shared instance because
 * LicenseCheckResult's factories build them for each restriction.
 */
using Torsavex.Licensing;

internal sealed class LicenseCheckResults
{
	/// <summary>
	/// Only code 1 passes. Every other code throws the exception from ToException, with no inner
	/// exception.
	/// </summary>
	public static void ThrowIfInvalid(LicenseCheckResult result)
	{
		bool flag = !result.IsValid();
		if (flag)
		{
			throw result.ToException(null);
		}
	}

	/// <summary>
	/// These are public, mutable static fields, so every caller gets the same objects.
	/// </summary>
	public static LicenseCheckResult Valid = new LicenseCheckResult(1);

	public static LicenseCheckResult AssemblyNotLicensed = new LicenseCheckResult(2);

	public static LicenseCheckResult AssemblyNotSigned = new LicenseCheckResult(3);

	public static LicenseCheckResult BadLicenseFormat = new LicenseCheckResult(4);

	public static LicenseCheckResult ComponentNotLicensed = new LicenseCheckResult(6);

	public static LicenseCheckResult InvalidSignature = new LicenseCheckResult(8);

	public static LicenseCheckResult LicenseExpired = new LicenseCheckResult(9);

	public static LicenseCheckResult NoPublicKey = new LicenseCheckResult(10);

	public static LicenseCheckResult NoSignature = new LicenseCheckResult(12);

	public static LicenseCheckResult TimeRollback = new LicenseCheckResult(13);
}
