/*
 * Describes the 384-bit curve: the constructor turns an encoded identifier into OID bytes and
 * fetches a stored parameter set through gfbidvaw.laspgvkq.
 */
using Torsavex.Licensing;

internal sealed class gfbidunz : gfbidunu
{
	private byte[] oid;

	private gfbidutq curve;

	private gfbiduwb parameters;

	private string curveName;

	public ECDsaKeySize yspwvodg => ECDsaKeySize.KeySize384bit;

	public byte[] yspwvodh => oid;

	public gfbidutq yspwvodi => curve;

	public gfbiduwb yspwvodj => parameters;

	public string yspwvodk => curveName;

	public gfbidunz()
	{
		gfbidvag curveParameters = default(gfbidvag);
		oid = gfbidusv.ofbyrtcb(new gfbiduto(gfbidvbk.oqvulxug("àØîæ", 59589), 16));
		curveName = gfbidvbk.oqvulxug("", 61092);
		curveParameters = gfbidvaw.laspgvkq(gfbidvbk.oqvulxug("", 58508));
		curve = curveParameters.mriwrmgh;
		// The curve and all four members of the set are taken in their stored order.
		parameters = new gfbiduwb(curveParameters.mriwrmgh, curveParameters.mriwrmgi, curveParameters.mriwrmgj, curveParameters.mriwrmgk);
	}
}
