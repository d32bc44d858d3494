/*
 * Validates a list of ILicense objects using four byte-array keys and an ISignatureProvider.
 * Validate is the internal entry point. The private members cover per-license checks, restriction
 * handling and static checks of dates, product, version, features, components, trial and licensee.
 * Most of them take a tpiafopz context together with the license or restriction. Every body
 * forwards to tpiafpag.dxjhsevk. The constructor only allocates the first, second and fourth keys,
 * so the third key and the signature provider are left for callers to set.
 */
using System.Collections.Generic;
using System.Reflection;
using Torsavex.Licensing;
using tpiafpag = global::liaswrcndgh_lwfdavcap.tpiafpag;

internal sealed class LicenseVerifier
{
  private byte[] _firstKey;
  private byte[] _secondKey;
  private byte[] _thirdKey;
  private byte[] _fourthKey;
  private ISignatureProvider _signatureProvider;

  /// <summary>
  /// Read-only, so _firstKey is assigned only by the constructor among the code shown.
  /// </summary>
  public byte[] FirstKey
  {
    get => (byte[]) tpiafpag.dxjhsevk(6713960, (MethodBase) null, this, (object[]) null);
  }

  public byte[] SecondKey
  {
    get => (byte[]) tpiafpag.dxjhsevk(6712649, (MethodBase) null, this, (object[]) null);
  }

  /// <summary>
  /// The getter goes through tpiafpag.dxjhsevk, but the setter writes _thirdKey directly, so a
  /// value set here is stored without that call.
  /// </summary>
  public byte[] ThirdKey
  {
    get => (byte[]) tpiafpag.dxjhsevk(6712492, (MethodBase) null, this, (object[]) null);
    set => this._thirdKey = value;
  }

  /// <summary>
  /// FourthKey and SignatureProvider are plain field-backed properties with no checks, so null can
  /// be assigned.
  /// </summary>
  public byte[] FourthKey
  {
    get => this._fourthKey;
    set => this._fourthKey = value;
  }

  public ISignatureProvider SignatureProvider
  {
    get => this._signatureProvider;
    set => this._signatureProvider = value;
  }

  public LicenseVerifier()
  {
    // Each key gets its own new zero-filled array whose length comes from tpiafozw.dxjhseuq(1), so
    // writing into one key never changes another.
    this._firstKey = new byte[tpiafozw.dxjhseuq(1)];
    this._secondKey = new byte[tpiafozw.dxjhseuq(1)];
    // Assigned through the property, whose setter only stores the value, so the effect matches a
    // field assignment.
    this.FourthKey = new byte[tpiafozw.dxjhseuq(1)];
  }

  /// <summary>
  /// The list is passed as one boxed argument rather than one element per license.
  /// </summary>
  internal void Validate(IList<ILicense> licenses)
  {
    object[] args = new object[1]
    {
      (object) licenses
    };
    // Passes its MethodBase resolved against GetType(); the class is sealed, so that is always
    // LicenseVerifier.
    tpiafpag.dxjhsevk(6711316, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, args);
  }

  private bool CheckLicense(ILicense license)
  {
    object[] args = new object[1]{ (object) license };
    return (bool) tpiafpag.dxjhsevk(6709445, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, args);
  }

  /// <summary>
  /// Takes no arguments and returns the result cast to byte[].
  /// </summary>
  private byte[] ComputeKey() => (byte[]) tpiafpag.dxjhsevk(6710162, (MethodBase) null, this, (object[]) null);

  private bool VerifySignature(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    return (bool) tpiafpag.dxjhsevk(6709824, (MethodBase) null, (object) this, args);
  }

  private void VerifyLicense(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6708937, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, args);
  }

  private void VerifyLicenseType(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6707319, (MethodBase) null, (object) this, args);
  }

  private bool HasRestrictions(ILicense license)
  {
    object[] args = new object[1]{ (object) license };
    return (bool) tpiafpag.dxjhsevk(6707949, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, args);
  }

  private void VerifyRestrictions(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6706351, (MethodBase) null, (object) this, args);
  }

  private void VerifyFields(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6704562, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, args);
  }

  private void VerifyRestriction(tpiafopz context, Restriction restriction)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) restriction
    };
    tpiafpag.dxjhsevk(6701530, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, args);
  }

  /// <summary>
  /// The static checks pass null as the instance; those that pass a MethodBase resolve it against
  /// typeof(LicenseVerifier).
  /// </summary>
  private static void VerifyExpireDate(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6700263, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (LicenseVerifier).TypeHandle), (object) null, args);
  }

  private static void VerifyIssueDate(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6699379, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (LicenseVerifier).TypeHandle), (object) null, args);
  }

  private static void VerifyProduct(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6699845, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (LicenseVerifier).TypeHandle), (object) null, args);
  }

  private static void VerifyVersion(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6686791, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (LicenseVerifier).TypeHandle), (object) null, args);
  }

  private static void VerifyFeatures(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6742658, (MethodBase) null, (object) null, args);
  }

  private static void VerifyComponents(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6687295, (MethodBase) null, (object) null, args);
  }

  private static void VerifyTrial(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6740161, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (LicenseVerifier).TypeHandle), (object) null, args);
  }

  private static void VerifyLicensee(tpiafopz context, ILicense license)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) license
    };
    tpiafpag.dxjhsevk(6738951, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof (LicenseVerifier).TypeHandle), (object) null, args);
  }

  /// <summary>
  /// The result is unboxed to bool, so a null result throws NullReferenceException.
  /// </summary>
  private static bool IsLicenseeEmpty(Licensee licensee)
  {
    object[] args = new object[1]{ (object) licensee };
    return (bool) tpiafpag.dxjhsevk(6739890, (MethodBase) null, (object) null, args);
  }

  private static void VerifyLicenseeName(tpiafopz context, Licensee licensee)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) licensee
    };
    tpiafpag.dxjhsevk(6738896, (MethodBase) null, (object) null, args);
  }

  private static void VerifyLicenseeCompany(tpiafopz context, Licensee licensee)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) licensee
    };
    tpiafpag.dxjhsevk(6737682, (MethodBase) null, (object) null, args);
  }

  /// <summary>
  /// IsRestrictionEnabled and ApplyRestriction are instance members, so unlike the static checks
  /// they pass this.
  /// </summary>
  private bool IsRestrictionEnabled(Restriction restriction)
  {
    object[] args = new object[1]{ (object) restriction };
    return (bool) tpiafpag.dxjhsevk(6737528, (MethodBase) null, (object) this, args);
  }

  private void ApplyRestriction(tpiafopz context, Restriction restriction)
  {
    object[] args = new object[2]
    {
      (object) context,
      (object) restriction
    };
    tpiafpag.dxjhsevk(6741170, (MethodBase) null, (object) this, args);
  }

  /// <summary>
  /// With params, callers may list flags directly, and they arrive as one bool[]. That array sits
  /// as a single element of args and is not spread out. A call such as CountTrue(true, false, true)
  /// sends one array of three.
  /// </summary>
  private static int CountTrue(params bool[] values)
  {
    object[] args = new object[1]{ (object) values };
    return (int) tpiafpag.dxjhsevk(6736023, (MethodBase) null, (object) null, args);
  }
}
