/*
 * Chooses one of five curve-set classes, either from a key-size enum value or by matching the byte
 * length of a public or private key against fixed ranges. Each call returns a new instance. Input
 * that matches nothing raises ArgumentException, and the key-length messages carry the length that
 * failed.
 */
using System;
using Torsavex.Licensing;

internal static class ECCurveFactory
{
  public static iiykpprz FromKeySize(ECDsaKeySize keySize)
  {
    switch (keySize)
    {
      case ECDsaKeySize.KeySize112bit:
        return (iiykpprz) new ECCurve112();
      case ECDsaKeySize.KeySize192bit:
        return (iiykpprz) new ECCurve192();
      case ECDsaKeySize.KeySize256bit:
        return (iiykpprz) new iiykppsd();
      case ECDsaKeySize.KeySize384bit:
        return (iiykpprz) new iiykppse();
      case ECDsaKeySize.KeySize521bit:
        return (iiykpprz) new iiykppsf();
      // Any value outside the five listed, including an undefined value cast to the enum, throws.
      default:
        throw new ArgumentException(iiykpqeg.cpuhcaaz("", 57988));
    }
  }

  /// <summary>
  /// The ranges do not overlap, so at most one branch matches. For example, 65 bytes gives
  /// iiykppsd, 131 bytes gives iiykppsf and 50 bytes throws. A null array throws
  /// NullReferenceException when Length is read.
  /// </summary>
  public static iiykpprz FromPublicKey(byte[] publicKey)
  {
    int length = publicKey.Length;
    if (length >= 28 && length <= 29)
      return (iiykpprz) new ECCurve112();
    if (length >= 48 && length <= 49)
      return (iiykpprz) new ECCurve192();
    if (length >= 64 && length <= 65)
      return (iiykpprz) new iiykppsd();
    if (length >= 96 && length <= 97)
      return (iiykpprz) new iiykppse();
    if (length >= 130 && length <= 133)
      return (iiykpprz) new iiykppsf();
    throw new ArgumentException(string.Format(iiykpqeg.cpuhcaaz("", 62233), (object) length));
  }

  /// <summary>
  /// Private-key ranges differ from the public-key ones: 48 bytes selects iiykppse here but
  /// ECCurve192 for a public key.
  /// </summary>
  public static iiykpprz FromPrivateKey(byte[] privateKey)
  {
    int length = privateKey.Length;
    if (length >= 12 && length <= 14)
      return (iiykpprz) new ECCurve112();
    if (length >= 23 && length <= 25)
      return (iiykpprz) new ECCurve192();
    if (length >= 32 && length <= 33)
      return (iiykpprz) new iiykppsd();
    if (length >= 48 && length <= 49)
      return (iiykpprz) new iiykppse();
    if (length >= 65 && length <= 66)
      return (iiykpprz) new iiykppsf();
    throw new ArgumentException(string.Format(iiykpqeg.cpuhcaaz("", 62839), (object) length));
  }
}
