/*
 * Holds the parameter set tied to the 384-bit ECDSA size. It fills the same fields as the 256-bit
 * set and exposes them through identical read-only properties.
 */
using Torsavex;
using Torsavex.Licensing;
using System.Security.Cryptography;

internal sealed class iiykppse : iiykpprz
{
	private byte[] keyData;

	private iiykppvr curve;

	private iiykppzd domainParameters;

	private string encodedValue;

	public ECDsaKeySize wpkdtfiy => ECDsaKeySize.KeySize384bit;

	public byte[] wpkdtfiz => keyData;

	public iiykppvr wpkdtfja => curve;

	public iiykppzd wpkdtfjb => domainParameters;

	public string wpkdtfjc => encodedValue;

	public iiykppse()
	{
		iiykpqdc namedCurve = default(iiykpqdc);
		// Unlike the 256-bit set, this iiykppvp constructor also receives 16 as a second argument.
		keyData = iiykppwp.AsUnsignedByteArray(new iiykppvp(iiykpqeg.cpuhcaaz("±²³\u0015ÏÕ", 58023), 16));
		encodedValue = iiykpqeg.cpuhcaaz("\u0014\u0017\u0012\u0019X@", 57498);
		namedCurve = iiykpqds.GetByName(iiykpqeg.cpuhcaaz("ÎÒÔ×ÉÙÿ\u0002Ø\u0002êòÍíïëÞÒå", 60108));
		curve = namedCurve.Curve;
		domainParameters = new iiykppzd(namedCurve.Curve, namedCurve.G, namedCurve.N, namedCurve.H);
	}
}
