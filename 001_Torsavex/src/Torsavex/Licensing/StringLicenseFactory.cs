/*
 * Gathers what string licenses need: a license factory, an optional encoding, a signature
 * provider, a license list and key material. The list starts empty, and the mask size starts at
 * StringLicense's default but can be changed later.
 */
using System.Collections.Generic;

// ReSharper disable StringLiteralTypo

namespace Torsavex.Licensing
{
 internal sealed partial class StringLicenseFactory : ILicenseListProvider
 {
  private ILicenseFactory _licenseFactory;
  private IEncoding _encoding;
  private ISignatureProvider _signatureProvider;

  private List<ILicense> _licenses;
  private byte[] _licenseKey;
  private byte[] _licenseTokenPassphrase;
  private int _passphraseMaskSize;

  public int PassphraseMaskSize
  {
   get => _passphraseMaskSize;
   set => _passphraseMaskSize = value;
  }

  /// <summary>
  /// Chains to the main constructor with no encoding.
  /// </summary>
  public StringLicenseFactory(ILicenseFactory licenseFactory) : this(licenseFactory, null)
  {
  }

  public StringLicenseFactory(ILicenseFactory licenseFactory, IEncoding encoding)
  {
   _licenseFactory = licenseFactory;
   _encoding = encoding;
   _licenses = new List<ILicense>();
   _passphraseMaskSize = StringLicense.DefaultMaskSize;
  }
 }
}
