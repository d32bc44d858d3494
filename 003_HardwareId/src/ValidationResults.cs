/// <summary>
/// Shared ValidationResult instances, built once in the static constructor, one for each fixed
/// outcome. Codes 5, 7 and 11 have no shared instance; FromCode and FromException create them per
/// assertion so the assertion's key and type can be attached.
/// </summary>
internal sealed class ValidationResults
{
	public static ValidationResult Valid;

	public static ValidationResult Failed;

	public static ValidationResult Missing;

	public static ValidationResult Invalid;

	public static ValidationResult TypeNotAllowed;

	public static ValidationResult Revoked;

	public static ValidationResult Expired;

	public static ValidationResult NotPermitted;

	public static ValidationResult Unsupported;

	public static ValidationResult Skipped;

	static ValidationResults()
	{
		Valid = new ValidationResult(1);
		Failed = new ValidationResult(2);
		Missing = new ValidationResult(3);
		Invalid = new ValidationResult(4);
		TypeNotAllowed = new ValidationResult(6);
		Revoked = new ValidationResult(8);
		Expired = new ValidationResult(9);
		NotPermitted = new ValidationResult(10);
		Unsupported = new ValidationResult(12);
		Skipped = new ValidationResult(13);
	}
}
