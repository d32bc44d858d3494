/*
 * Holds one fixed parameter set tied to the 256-bit ECDSA size. The constructor decodes embedded
 * strings into key bytes, an encoded string and a named curve, and the read-only properties hand
 * these out unchanged.
 */
using Torsavex;
using Torsavex.Licensing;
using System.Security.Cryptography;

internal sealed class iiykppsd : iiykpprz
{
	private byte[] keyData;

	private iiykppvr curve;

	private iiykppzd domainParameters;

	private string encodedValue;

	public ECDsaKeySize wpkdtfiy => ECDsaKeySize.KeySize256bit;

	public byte[] wpkdtfiz => keyData;

	public iiykppvr wpkdtfja => curve;

	public iiykppzd wpkdtfjb => domainParameters;

	public string wpkdtfjc => encodedValue;

	public iiykppsd()
	{
		iiykpqdc namedCurve = default(iiykpqdc);
		keyData = iiykppwp.AsUnsignedByteArray(new iiykppvp(iiykpqeg.cpuhcaaz("ßÙÆß\u0005êü", 62205)));
		encodedValue = iiykpqeg.cpuhcaaz("ûÙüìùó", 58186);
		namedCurve = iiykpqds.GetByName(iiykpqeg.cpuhcaaz("ÛÌö×Úü\u0019÷ð\u000bÜçöÆôî\u0017öÁøÙò÷óÞÜÎÍûÄ", 60145));
		curve = namedCurve.Curve;
		// Curve and domain parameters come from the same named curve, so wpkdtfja and wpkdtfjb
		// always match.
		domainParameters = new iiykppzd(namedCurve.Curve, namedCurve.G, namedCurve.N, namedCurve.H);
	}
}
