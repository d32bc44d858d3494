/*
 * Describes the 256-bit curve: the constructor turns an encoded identifier into OID bytes and
 * fetches a stored parameter set through gfbidvaw.laspgvkq.
 */
using Torsavex.Licensing;

internal sealed class gfbiduny : gfbidunu
{
	private byte[] oid;

	private gfbidutq curve;

	private gfbiduwb parameters;

	private string curveName;

	public ECDsaKeySize yspwvodg => ECDsaKeySize.KeySize256bit;

	public byte[] yspwvodh => oid;

	public gfbidutq yspwvodi => curve;

	public gfbiduwb yspwvodj => parameters;

	public string yspwvodk => curveName;

	public gfbiduny()
	{
		gfbidvag curveParameters = default(gfbidvag);
		oid = gfbidusv.ofbyrtcb(new gfbiduto(gfbidvbk.oqvulxug("àØêæ", 61550)));
		curveName = gfbidvbk.oqvulxug("", 63011);
		curveParameters = gfbidvaw.laspgvkq(gfbidvbk.oqvulxug("", 60937));
		curve = curveParameters.mriwrmgh;
		// The curve and all four members of the set are taken in their stored order.
		parameters = new gfbiduwb(curveParameters.mriwrmgh, curveParameters.mriwrmgi, curveParameters.mriwrmgj, curveParameters.mriwrmgk);
	}
}
