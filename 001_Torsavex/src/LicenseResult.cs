#region Using Directives

using System;
using Torsavex.Licensing;

#endregion

/// <summary>
/// License operation result.
/// </summary>
internal sealed class LicenseResult
{
  #region Private Attributes

  /// <summary>
  /// Result code.
  /// </summary>
  private int code;

  /// <summary>
  /// License id.
  /// </summary>
  private string licenseId;

  /// <summary>
  /// Restriction id.
  /// </summary>
  private string restrictionId;

  /// <summary>
  /// Restriction name.
  /// </summary>
  private string restrictionName;

  /// <summary>
  /// Inner exception.
  /// </summary>
  private Exception innerException;

  #endregion Private Attributes

  #region Constructors

  /// <summary>
  /// Initializes a new instance.
  /// </summary>
  /// <param name="code">Result code.</param>
  public LicenseResult(int code)
  {
    this.code = code;
  }

  #endregion Constructors

  #region Attributes

  /// <summary>
  /// License id.
  /// </summary>
  public string LicenseId
  {
    get { return licenseId; }
    set { licenseId = value; }
  }

  /// <summary>
  /// Restriction id.
  /// </summary>
  public string RestrictionId
  {
    set { restrictionId = value; }
  }

  /// <summary>
  /// Restriction name.
  /// </summary>
  public string RestrictionName
  {
    get { return restrictionName; }
    set { restrictionName = value; }
  }

  /// <summary>
  /// Inner exception.
  /// </summary>
  public Exception InnerException
  {
    get { return innerException; }
    set { innerException = value; }
  }

  /// <summary>
  /// License status of the result.
  /// </summary>
  private LicenseStatus LicenseStatus
  {
    get
    {
      // Codes must stay in step with the values used in LicenseResults and FromRestriction. Codes
      // 0, 1 and any unlisted code map to InternalError.
      switch (code)
      {
      case 2:
        return LicenseStatus.AssemblyNotLicensed;
      case 3:
        return LicenseStatus.AssemblyNotSigned;
      case 4:
        return LicenseStatus.BadLicenseFormat;
      case 5:
        return LicenseStatus.BadRestrictionFormat;
      case 6:
        return LicenseStatus.ComponentNotLicensed;
      case 7:
        return LicenseStatus.InvalidRestriction;
      case 8:
        return LicenseStatus.InvalidSignature;
      case 9:
        return LicenseStatus.LicenseExpired;
      case 12:
        return LicenseStatus.NoSignature;
      case 10:
        return LicenseStatus.NoPublicKey;
      case 11:
        return LicenseStatus.RestrictionExpired;
      case 13:
        return LicenseStatus.TimeRollback;
      }

      return LicenseStatus.InternalError;
    }
  }

  #endregion Attributes

  #region Methods (5)

  /// <summary>
  /// Convert restriction validation result to operation result.
  /// </summary>
  /// <param name="restriction">Restriction.</param>
  /// <param name="validationResult">Validation result.</param>
  /// <returns>Operation result.</returns>
  public static LicenseResult FromRestriction(Restriction restriction, ValidationResult validationResult)
  {
    // A valid restriction returns the shared Success instance, with no restriction id or name set.
    if (validationResult == ValidationResult.Valid)
    {
      return LicenseResults.Success;
    }

    LicenseResult result;
    switch (validationResult)
    {
    // BadFormat, Expired and Invalid map to codes 5, 11 and 7, which the LicenseStatus switch
    // turns into the matching statuses.
    case ValidationResult.BadFormat:
      result = new LicenseResult(5);
      break;
    case ValidationResult.Expired:
      result = new LicenseResult(11);
      break;
    case ValidationResult.Invalid:
      result = new LicenseResult(7);
      break;
    default:
      // Any other enum value is rejected instead of being reported as a failure code.
      throw new ArgumentException("Unrecognized Restriction.ValidationResult enum");
    }

    // Failure results carry the restriction's id and name, and the name is later copied into the
    // validation result.
    result.RestrictionId = restriction.Id;
    result.RestrictionName = restriction.Name;
    return result;
  }

  /// <summary>
  /// Convert exception to operation result.
  /// </summary>
  /// <param name="exception">Exception.</param>
  /// <returns>Operation result.</returns>
  public static LicenseResult FromException(Exception exception)
  {
    // Code 0 maps to InternalError, so an unexpected exception surfaces with the exception kept as
    // the inner cause.
    var result = new LicenseResult(
        0)
    {
      InnerException = exception
    };
    return result;
  }

  /// <summary>
  /// Convert operation result to license validation result.
  /// </summary>
  /// <returns>License validation result.</returns>
  public LicenseValidationResult ToValidationResult()
  {
    var licenseId = this.LicenseId;
    // A null license id becomes empty for the validation result.
    if (licenseId == null)
    {
      licenseId = string.Empty;
    }

    // Each failure becomes an exception paired with its license id, so several failures can be
    // combined into one multiple-license exception.
    return new LicenseValidationResult(licenseId, this.ToException(null))
    {
      Restriction = RestrictionName
    };
  }

  /// <summary>
  /// Is the result successful?
  /// </summary>
  /// <returns>Success or not.</returns>
  internal bool IsSuccess()
  {
    // Only code 1 counts as success. Every other code, including 0, is a failure.
    return code == 1;
  }

  /// <summary>
  /// Convert operation result to license exception.
  /// </summary>
  /// <param name="exception">Exception.</param>
  /// <returns>License exception.</returns>
  public Exception ToException(Exception exception = null)
  {
    // The cause is chosen in this order: the argument, then the stored inner exception, then none.
    if (exception != null)
    {
      return new TorsavexLicenseException(
                 this.LicenseStatus,
                 exception);
    }

    if (this.InnerException != null)
    {
      return new TorsavexLicenseException(
                 this.LicenseStatus,
                 this.InnerException);
    }

    return new TorsavexLicenseException(
               this.LicenseStatus,
               exception);
  }

  #endregion Methods
}
