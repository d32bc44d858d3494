#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torsavex.Licensing;

#endregion

/// <summary>
/// License validator.
/// </summary>
internal abstract class LicenseValidator2
{
  #region Private Attributes

  /// <summary>
  /// License factory.
  /// </summary>
  private ILicenseFactory licenseFactory;

  #endregion Private Attributes

  #region Constructors

  /// <summary>
  /// Initializes a new instance.
  /// </summary>
  protected LicenseValidator2()
  {
  }

  #endregion Constructors

  #region Attributes

  /// <summary>
  /// License factory.
  /// </summary>
  public ILicenseFactory LicenseFactory
  {
    get { return licenseFactory; }
    set { licenseFactory = value; }
  }

  #endregion Attributes

  #region Methods (9)

  /// <summary>
  /// Validate license.
  /// </summary>
  /// <param name="license">License.</param>
  /// <param name="context">Context.</param>
  /// <param name="type">Type.</param>
  /// <param name="instance">Instance.</param>
  /// <returns>License.</returns>
  public abstract ILicense Validate(
    string license,
    ILicenseContext context,
    Type type,
    object instance);

  /// <summary>
  /// Create the validator for the license.
  /// </summary>
  /// <param name="license">License.</param>
  /// <returns>Validator.</returns>
  public static LicenseValidator2 Create(string license)
  {
    if (license == null)
    {
      throw new ArgumentNullException("license");
    }

    // Only a trimmed value that starts with \\ and ends with .lic gets the XML provider. Every
    // other value, including an empty string, is treated as license text.
    return IsLicenseFileName(license) ?
        (LicenseValidator2)new XmlLicenseProvider() :
        new StringLicenseProvider();
  }

  /// <summary>
  /// Check is license file name or not.
  /// </summary>
  /// <param name="license">License.</param>
  /// <returns>Check result.</returns>
  public static bool IsLicenseFileName(string license)
  {
    if (string.IsNullOrEmpty(license))
    {
      return false;
    }

    var locationForCheck = license.Trim();

    return locationForCheck.StartsWith(@"\\") &&
           locationForCheck.EndsWith(".lic");
  }

  /// <summary>
  /// Validate license.
  /// </summary>
  /// <param name="license">License.</param>
  /// <param name="context">Context.</param>
  /// <param name="type">Type.</param>
  /// <param name="instance">Instance.</param>
  /// <returns>Validation result.</returns>
  public static LicenseResult ValidateLicense(
    ILicense license,
    ILicenseContext context,
    Type type,
    object instance)
  {
    LicenseResult validationInfo = null;

    try
    {
      // Any exception from validation becomes a result, so callers get a value rather than a
      // throw.
      validationInfo = ValidateLicenseCore(
          license,
          context,
          type,
          instance);
    }
    catch (Exception exception)
    {
      validationInfo = LicenseResult.FromException(exception);
    }
    finally
    {
      // The license id is stamped on the result in both the success path and the exception path.
      validationInfo.LicenseId = license.Id;
    }

    return validationInfo;
  }

  /// <summary>
  /// Retrieve type name.
  /// </summary>
  /// <param name="type">Type.</param>
  /// <returns>Type name.</returns>
  public static string GetTypeName(Type type)
  {
    string name = null;
    // Registered type description providers can supply the class name used for component matching.
    // If they give none, the full type name is used.
    var typeProvider = TypeDescriptor.GetProvider(type);
    if (typeProvider != null)
    {
      var typeDescriptor =
          typeProvider.GetTypeDescriptor(type);
      if (typeDescriptor != null)
      {
        name = typeDescriptor.GetClassName();
      }
    }

    if (string.IsNullOrEmpty(name))
    {
      name = type.FullName;
    }

    return name;
  }

  /// <summary>
  /// Creates the multiple license exception.
  /// </summary>
  /// <param name="results">Validation results.</param>
  /// <returns>Multiple license exception.</returns>
  public static Exception CreateMultipleLicenseException(List<LicenseResult> results)
  {
    var resultList = new List<LicenseValidationResult>();
    foreach (var result in results)
    {
      resultList.Add(result.ToValidationResult());
    }

    return new TorsavexMultipleLicenseException(resultList);
  }

  /// <summary>
  /// Set signature provider public key.
  /// </summary>
  /// <param name="provider">Provider.</param>
  /// <param name="type">Type.</param>
  public static void AssignSignatureKey(
    ISignatureProvider provider,
    Type type)
  {
    if (type == null)
    {
      return;
    }

    // Only providers that implement IRSAKeys receive a key, and a public key already set is never
    // replaced.
    var rsaSignatureProvider = provider as IRSAKeys;
    if ((rsaSignatureProvider == null) ||
        rsaSignatureProvider.HasPublicKey)
    {
      return;
    }

    rsaSignatureProvider.KeyPair = GetSignatureKey(type);
  }

  /// <summary>
  /// Get the signature key from the type's assembly public key.
  /// </summary>
  /// <param name="type">Type.</param>
  /// <returns>Key pair.</returns>
  private static byte[] GetSignatureKey(Type type)
  {
    // A null key means the assembly has no strong-name public key, which is reported as NotSigned.
    var typeKey = DataHelpers.GetAssemblyPublicKey(type);
    if (typeKey == null)
    {
      throw LicenseResults.NotSigned.ToException(null);
    }

    return RSASignature.FromStrongNamePublicKey(typeKey).KeyPair;
  }

  /// <summary>
  /// Validate license.
  /// </summary>
  /// <param name="license">License.</param>
  /// <param name="context">Context.</param>
  /// <param name="type">Type.</param>
  /// <param name="instance">Instance.</param>
  /// <returns>Validation result.</returns>
  private static LicenseResult ValidateLicenseCore(
    ILicense license,
    ILicenseContext context,
    Type type,
    object instance)
  {
    // A null id is passed to the usage tracker as an empty string.
    var licenseId = license.Id ?? string.Empty;
    var licenseExpireDate = license.ExpireDate;
    if (licenseExpireDate != null)
    {
      var date = licenseExpireDate.Value;
      var usageTracker = new UsageTracker(licenseId);
      // The rollback check runs only when settings enable it and the license has an expiry date.
      // It comes before the expiry check, so a turned-back clock is reported ahead of expiry.
      if ((context.Settings != null) &&
          context.Settings.CheckSystemTimeRoollback)
      {
        var environmentInformation = (IEnvironmentInformation)
                context.GetService(typeof(IEnvironmentInformation));
        if ((environmentInformation != null) &&
            environmentInformation.IsSystemClockRollback)
        {
          return LicenseResults.TimeRollback;
        }
      }

      // Expiry is judged by the tracker's last recorded use, not by the current clock directly.
      if (usageTracker.LastUsed > date)
      {
        return LicenseResults.Expired;
      }
    }

    // A null or empty component list licenses every component. A null type skips the component
    // check.
    if ((type != null) &&
        (license.Components != null) &&
        (license.Components.Count > 0))
    {
      var hasCommonComponent = false;
      var typeName = GetTypeName(type);
      foreach (var component in license.Components)
      {
        // Matching is ordinal and case-sensitive. The universal component id matches any type.
        if (component.Equals(
                UniversalComponent.ComponentId,
                StringComparison.Ordinal) ||
            component.Equals(
                typeName,
                StringComparison.Ordinal))
        {
          hasCommonComponent = true;
          break;
        }
      }

      if (!hasCommonComponent)
      {
        return LicenseResults.ComponentNotLicensed;
      }
    }

    if (license.Restrictions != null)
    {
      // Restrictions are checked in order, and the first failure is returned; later restrictions
      // are not run.
      foreach (var restriction in license.Restrictions)
      {
        var validationResult = restriction.Validate(
            context,
            type,
            instance);

        var operationResult = LicenseResult.FromRestriction(
            restriction,
            validationResult);
        if (!operationResult.IsSuccess())
        {
          return operationResult;
        }
      }
    }

    return LicenseResults.Success;
  }

  #endregion Methods
}
