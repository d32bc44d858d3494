/*
 * Holds the outcome of a license check: the validity flag, message, status text, days remaining,
 * and the check, activation and expiry times. IsActivated is nullable, so it can also be left
 * without a value.
 */
using System.Runtime.CompilerServices;

internal sealed class ValidationResult
{
	private bool isValid;

	private string message;

	private string status;

	private bool? isActivated;

	private int daysRemaining;

	private Timestamp checkedAt;

	private Timestamp activatedAt;

	private Timestamp expiresAt;

	public bool IsValid => isValid;

	public string Message => message;

	public string Status => status;

	public bool? IsActivated => isActivated;

	public int DaysRemaining => daysRemaining;

	public Timestamp CheckedAt => checkedAt;

	public Timestamp ActivatedAt => activatedAt;

	public Timestamp ExpiresAt => expiresAt;
}
