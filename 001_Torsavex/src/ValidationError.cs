/*
 * Holds a numeric code fixed at construction, plus a restriction name, message, details and an
 * exception. Static factories build instances from a restriction, a ValidationResult or an
 * exception. Instance methods turn an instance into a LicenseValidationResult, a bool, an
 * Exception or a LicenseStatus, all through cwycbbcq.gaeqycgm. LicenseReader returns these from
 * Validate and takes lists of them in FindException, and ValidationErrors keeps them in static
 * fields.
 */
using System;
using Torsavex.Licensing;
#pragma warning disable CS1591
#nullable disable
internal sealed class ValidationError
{
    private int code;
    private string restrictionName;
    private string message;
    private string details;
    private Exception exception;

    public string RestrictionName
    {
        get => this.restrictionName;
        set => this.restrictionName = value;
    }

    /// <summary>
    /// The property is write-only and the field is private, so only members of this class can read
    /// the message back.
    /// </summary>
    public string Message
    {
        set => this.message = value;
    }

    public string Details
    {
        get => this.details;
        set => this.details = value;
    }

    public Exception Exception
    {
        get => this.exception;
        set => this.exception = value;
    }

    public static ValidationError InvalidRestrictionValue(Restriction restriction, Exception error)
    {
        object[] args = new object[] { restriction, error };
        return (ValidationError)cwycbbcq.gaeqycgm(8005840, null, null, args);
    }

    /// <summary>
    /// error defaults to null, and args[2] carries that null when the argument is omitted.
    /// </summary>
    public static ValidationError RestrictionFailed(
      Restriction restriction,
      ValidationResult result,
      Exception error = null)
    {
        object[] args = new object[] { restriction, result, error };
        return (ValidationError)cwycbbcq.gaeqycgm(8006857, null, null, args);
    }

    public static ValidationError FromException(Exception error)
    {
        object[] args = new object[] { error };
        return (ValidationError)cwycbbcq.gaeqycgm(8007048, null, null, args);
    }

    /// <summary>
    /// code has no property, so code outside the class can neither read nor change it after
    /// construction.
    /// </summary>
    public ValidationError(int code)
    {
        this.code = code;
    }

    public LicenseValidationResult ToResult()
    {
        return (LicenseValidationResult)cwycbbcq.gaeqycgm(8007546, null, this, null);
    }

    internal bool IsInvalid()
    {
        return (bool)cwycbbcq.gaeqycgm(7999573, null, this, null);
    }

    /// <summary>
    /// error defaults to null, and args[0] carries that null when the argument is omitted.
    /// </summary>
    public Exception GetException(Exception error = null)
    {
        object[] args = new object[] { error };
        return (Exception)cwycbbcq.gaeqycgm(8000331, null, this, args);
    }

    private LicenseStatus GetStatus()
    {
        return (LicenseStatus)cwycbbcq.gaeqycgm(8000866, null, this, null);
    }
}
