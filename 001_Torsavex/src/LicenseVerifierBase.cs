using System.ComponentModel;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
///   Abstract base class to license validation providers.
/// </summary>
internal abstract class LicenseVerifierBase {
  /// <summary>
  ///   Factory method to create license provider instances.
  /// </summary>
  /// <param name="name">
  ///   The requested license provider.
  /// </param>
  /// <returns>
  ///   The newly created license provider instance.
  /// </returns>
  public static LicenseVerifierBase FromName ( string name ) { return (LicenseVerifierBase)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE228", new object[] { name }); }

  /// <summary>
  ///   Creates and validates a license from the given license text.
  /// </summary>
  /// <param name="licenseText">
  ///   The license text.
  /// </param>
  /// <param name="context">
  ///   The context that this method has been called for.
  /// </param>
  /// <param name="type">
  ///   The type to create or validate a license for.
  /// </param>
  /// <param name="instance">
  ///   If created from a component, a reference to the component that is
  ///   requesting the license.
  /// </param>
  public abstract Torsavex.Licensing.ILicense CreateLicense ( 
      string licenseText, 
      System.ComponentModel.LicenseContext context, 
      System.Type type, 
      object instance );

  /// <summary>
  /// Checks a provider name before it is used. It is static and private, so it can only be called
  /// from inside this class.
  /// </summary>
  static bool IsValidName ( string name ) { return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE229", new object[] { name }); }

  /// <summary>
  ///   Returns the RSA provider to use for the given type.
  /// </summary>
  protected System.Security.Cryptography.RSACryptoServiceProvider GetProvider ( System.Type type ) { return (System.Security.Cryptography.RSACryptoServiceProvider)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE22A", new object[] { this, type }); }

  /// <summary>
  ///   Uses an initialized provider to validate the given license data.
  /// </summary>
  /// <param name="data">
  ///   The binary license data to validate.
  /// </param>
  /// <param name="signature">
  ///   The signature for the license data.
  /// </param>
  /// <param name="rsa">
  ///   The RSA provider, initialized with the public key.
  /// </param>
  /// <returns>
  ///   true if the license data have been validated successfully, or false
  ///   otherwise.
  /// </returns>
  protected bool VerifySignature ( byte[] data, byte[] signature, System.Security.Cryptography.RSA rsa ) { return (bool)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE22B", new object[] { this, data, signature, rsa }); }

  /// <summary>
  /// Holds one RSA provider per string key so key material is not loaded again for each check. A
  /// Dictionary is not thread-safe, so concurrent checks must not change it without a lock.
  /// </summary>
  private System.Collections.Generic.Dictionary<string, System.Security.Cryptography.RSACryptoServiceProvider> providerCache = new System.Collections.Generic.Dictionary<string, System.Security.Cryptography.RSACryptoServiceProvider>();

  /// <summary>
  /// Protected so that only derived verifiers can create an instance.
  /// </summary>
  protected LicenseVerifierBase() {
  }
}
