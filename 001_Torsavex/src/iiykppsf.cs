/*
 * Supplies the 521-bit counterpart of the parameter sets. It decodes key bytes, an encoded string
 * and a named curve once in the constructor and only reads them afterwards.
 */
using Torsavex;
using Torsavex.Licensing;
using System.Security.Cryptography;

internal sealed class iiykppsf : iiykpprz
{
	private byte[] keyData;

	private iiykppvr curve;

	private iiykppzd domainParameters;

	private string encodedValue;

	/// <summary>
	/// The reported size is a constant and does not depend on the curve name decoded below.
	/// </summary>
	public ECDsaKeySize wpkdtfiy => ECDsaKeySize.KeySize521bit;

	public byte[] wpkdtfiz => keyData;

	public iiykppvr wpkdtfja => curve;

	public iiykppzd wpkdtfjb => domainParameters;

	public string wpkdtfjc => encodedValue;

	public iiykppsf()
	{
		iiykpqdc namedCurve = default(iiykpqdc);
		keyData = iiykppwp.AsUnsignedByteArray(new iiykppvp(iiykpqeg.cpuhcaaz("µÆÉÚÕÿ\u001e÷\u001e÷ÅåßÞÓÛãðèç", 60304), 16));
		encodedValue = iiykpqeg.cpuhcaaz("\u0014\u0017\u0012\u0019\u007f\r", 62411);
		namedCurve = iiykpqds.GetByName(iiykpqeg.cpuhcaaz("±¶´¼Ú¦À»ÅÙÏÕÝÙ", 60945));
		curve = namedCurve.Curve;
		domainParameters = new iiykppzd(namedCurve.Curve, namedCurve.G, namedCurve.N, namedCurve.H);
	}
}
