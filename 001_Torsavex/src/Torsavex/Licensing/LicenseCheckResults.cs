/*
 * Holds shared LicenseCheckResult instances, created once in the static constructor, for each
 * outcome that needs no restriction details. It also provides a helper that throws a result's
 * exception when that result is not valid. Codes 5, 7 and 11 have no shared instance, because
 * LicenseCheckResult's factory methods build those per restriction.
 */
namespace Torsavex.Licensing;

internal sealed class LicenseCheckResults
{
	public static LicenseCheckResult Valid;

	public static LicenseCheckResult AssemblyNotLicensed;

	public static LicenseCheckResult AssemblyNotSigned;

	public static LicenseCheckResult BadLicenseFormat;

	public static LicenseCheckResult ComponentNotLicensed;

	public static LicenseCheckResult InvalidSignature;

	public static LicenseCheckResult LicenseExpired;

	public static LicenseCheckResult NoPublicKey;

	public static LicenseCheckResult NoSignature;

	public static LicenseCheckResult TimeRollback;

	/// <summary>
	/// Only code 1 passes. Any other result is turned into its exception through CreateException
	/// with no inner exception.
	/// </summary>
	public static void ThrowIfInvalid(LicenseCheckResult result)
	{
		if (!result.IsValid())
		{
			throw result.CreateException();
		}
	}

	static LicenseCheckResults()
	{
		Valid = new LicenseCheckResult(1);
		AssemblyNotLicensed = new LicenseCheckResult(2);
		AssemblyNotSigned = new LicenseCheckResult(3);
		BadLicenseFormat = new LicenseCheckResult(4);
		ComponentNotLicensed = new LicenseCheckResult(6);
		InvalidSignature = new LicenseCheckResult(8);
		LicenseExpired = new LicenseCheckResult(9);
		NoPublicKey = new LicenseCheckResult(10);
		NoSignature = new LicenseCheckResult(12);
		TimeRollback = new LicenseCheckResult(13);
	}
}
