/*
 * Supplies the 112-bit curve set behind iiykpprz. The constructor builds an identifier, a name, a
 * prime-field curve from hex parameters, and a domain made of the curve, a base point and an
 * order. The properties return those fields unchanged. Every value comes from iiykpqeg.cpuhcaaz,
 * and each new instance rebuilds the curve from scratch.
 */
using Torsavex.Licensing;

internal sealed class ECCurve112 : iiykpprz
{
  private byte[] identifier;
  private iiykppvr curve;
  private iiykppzd domain;
  private string name;

  public ECDsaKeySize wpkdtfiy => ECDsaKeySize.KeySize112bit;

  public byte[] wpkdtfiz => this.identifier;

  public iiykppvr wpkdtfja => this.curve;

  public iiykppzd wpkdtfjb => this.domain;

  public string wpkdtfjc => this.name;

  public ECCurve112()
  {
    this.identifier = iiykppwp.AsUnsignedByteArray(new iiykppvp(iiykpqeg.cpuhcaaz("", 59833)));
    this.name = iiykpqeg.cpuhcaaz("", 62284);
    // Prime, coefficients and order are parsed in base 16, while the identifier above uses the
    // one-argument constructor.
    iiykppvp prime = new iiykppvp(iiykpqeg.cpuhcaaz("", 61309), 16);
    iiykppvp coefficientA = new iiykppvp(iiykpqeg.cpuhcaaz("", 62399), 16);
    iiykppvp coefficientB = new iiykppvp(iiykpqeg.cpuhcaaz("", 61056), 16);
    iiykppvp order = new iiykppvp(iiykpqeg.cpuhcaaz("", 60620), 16);
    this.curve = new iiykppvt(prime, coefficientA, coefficientB);
    // The string is decoded with iiykppxe.Decode and the bytes go to the curve's DecodePoint, so
    // the curve must be built first.
    iiykppvy basePoint = this.curve.DecodePoint(iiykppxe.Decode(iiykpqeg.cpuhcaaz("", 60535)));
    // No cofactor is passed here, unlike the four-argument domain in ECCurve192.
    this.domain = new iiykppzd(this.curve, basePoint, order);
  }

  /// <summary>
  /// Maps five fixed keys to fixed values and any other key to -1; for example 121 gives 246 and
  /// 120 gives -1.
  /// </summary>
  internal static int SelectValue(int key)
  {
    switch (key)
    {
      case 115:
        return 255;
      case 118:
        return 241;
      case 121:
        return 246;
      case 124:
        return 244;
      case 128:
        return 247;
      default:
        return -1;
    }
  }
}
