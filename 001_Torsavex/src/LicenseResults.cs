#region Using Directives


#endregion

/// <summary>
/// Predefined license operation results.
/// </summary>
internal sealed class LicenseResults
{
  #region Public Attributes

  /// <summary>
  /// Success.
  /// </summary>
  public static LicenseResult Success;

  /// <summary>
  /// Assembly not licensed.
  /// </summary>
  public static LicenseResult NotLicensed;

  /// <summary>
  /// Assembly not signed.
  /// </summary>
  public static LicenseResult NotSigned;

  /// <summary>
  /// Bad license format.
  /// </summary>
  public static LicenseResult BadFormat;

  /// <summary>
  /// Component not licensed.
  /// </summary>
  public static LicenseResult ComponentNotLicensed;

  /// <summary>
  /// Invalid signature.
  /// </summary>
  public static LicenseResult InvalidSignature;

  /// <summary>
  /// License expired.
  /// </summary>
  public static LicenseResult Expired;

  /// <summary>
  /// No public key.
  /// </summary>
  public static LicenseResult NoPublicKey;

  /// <summary>
  /// No signature.
  /// </summary>
  public static LicenseResult NoSignature;

  /// <summary>
  /// System time rollback.
  /// </summary>
  public static LicenseResult TimeRollback;

  #endregion Public Attributes

  #region Constructors

  /// <summary>
  /// Initializes the predefined results.
  /// </summary>
  static LicenseResults()
  {
    // These shared results hold the fixed codes that the LicenseStatus switch maps. Changing a
    // number here changes the status reported for it.
    Success = new LicenseResult(1);
    NotLicensed = new LicenseResult(2);
    ComponentNotLicensed = new LicenseResult(6);
    NotSigned = new LicenseResult(3);
    Expired = new LicenseResult(9);
    NoPublicKey = new LicenseResult(10);
    InvalidSignature = new LicenseResult(8);
    TimeRollback = new LicenseResult(13);
    NoSignature = new LicenseResult(12);
    BadFormat = new LicenseResult(4);
  }

  #endregion Constructors

  #region Methods (1)

  /// <summary>
  /// Throw when the result is not successful.
  /// </summary>
  /// <param name="result">Result.</param>
  public static void ThrowIfFailed(LicenseResult result)
  {
    // A successful result returns without side effects. Any other result throws its license
    // exception, carrying the stored inner exception if there is one.
    if (!result.IsSuccess())
    {
      throw result.ToException(null);
    }
  }

  #endregion Methods
}
