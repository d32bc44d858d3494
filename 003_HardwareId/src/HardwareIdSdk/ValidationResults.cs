/*
 * Shared ValidationResult instances, one per fixed status, created once by the static constructor.
 * Statuses 0, 5, 7 and 11 are absent here and come from the ValidationResult factories instead.
 * Callers use WithLicense to get a copy that carries a license.
 */
namespace HardwareIdSdk
{
	internal sealed class ValidationResults
	{
		public static ValidationResult Valid;
		public static ValidationResult Code2;
		public static ValidationResult Code3;
		public static ValidationResult Code4;
		public static ValidationResult TypeNotAllowed;
		public static ValidationResult Code8;
		public static ValidationResult Expired;
		public static ValidationResult SettingsRejected;
		public static ValidationResult Code12;
		public static ValidationResult Skipped;
		static ValidationResults()
		{
			Valid = new ValidationResult(1);
			Code2 = new ValidationResult(2);
			Code3 = new ValidationResult(3);
			Code4 = new ValidationResult(4);
			TypeNotAllowed = new ValidationResult(6);
			Code8 = new ValidationResult(8);
			Expired = new ValidationResult(9);
			SettingsRejected = new ValidationResult(10);
			Code12 = new ValidationResult(12);
			Skipped = new ValidationResult(13);
		}
	}
}
