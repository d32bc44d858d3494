/*
 * Supplies the 192-bit curve set. It builds only its identifier and name itself, and takes the
 * curve, base point G, order N and cofactor H from a parameter set looked up by name through
 * iiykpqds.GetByName.
 */
using Torsavex.Licensing;

internal sealed class ECCurve192 : iiykpprz
{
  private byte[] identifier;
  private iiykppvr curve;
  private iiykppzd domain;
  private string name;

  public ECDsaKeySize wpkdtfiy => ECDsaKeySize.KeySize192bit;

  public byte[] wpkdtfiz => this.identifier;

  public iiykppvr wpkdtfja => this.curve;

  public iiykppzd wpkdtfjb => this.domain;

  public string wpkdtfjc => this.name;

  public ECCurve192()
  {
    this.identifier = iiykppwp.AsUnsignedByteArray(new iiykppvp(iiykpqeg.cpuhcaaz("", 58276)));
    this.name = iiykpqeg.cpuhcaaz("", 61653);
    iiykpqdc parameters = iiykpqds.GetByName(iiykpqeg.cpuhcaaz("", 57495));
    this.curve = parameters.Curve;
    // Curve and domain both come from the same parameter object, so they describe one curve.
    this.domain = new iiykppzd(parameters.Curve, parameters.G, parameters.N, parameters.H);
  }
}
