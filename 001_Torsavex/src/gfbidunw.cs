/*
 * Describes the 112-bit curve from explicit values rather than a lookup: the constructor parses
 * prime, both coefficients and order as base-16 numbers, builds the curve from the first three,
 * and bundles curve, base point and order into the object the properties return.
 */
using Torsavex.Licensing;

internal sealed class gfbidunw : gfbidunu
{
	private byte[] oid;

	private gfbidutq curve;

	private gfbiduwb parameters;

	private string curveName;

	public ECDsaKeySize yspwvodg => ECDsaKeySize.KeySize112bit;

	public byte[] yspwvodh => oid;

	public gfbidutq yspwvodi => curve;

	public gfbiduwb yspwvodj => parameters;

	public string yspwvodk => curveName;

	public gfbidunw()
	{
		gfbiduto prime = default(gfbiduto);
		gfbiduto coefficientA = default(gfbiduto);
		gfbiduto coefficientB = default(gfbiduto);
		gfbiduto order = default(gfbiduto);
		gfbidutx basePoint = default(gfbidutx);
		oid = gfbidusv.ofbyrtcb(new gfbiduto(gfbidvbk.oqvulxug("àØâ¡", 63292)));
		curveName = gfbidvbk.oqvulxug("", 61839);
		prime = new gfbiduto(gfbidvbk.oqvulxug("", 58768), 16);
		coefficientA = new gfbiduto(gfbidvbk.oqvulxug("", 57643), 16);
		coefficientB = new gfbiduto(gfbidvbk.oqvulxug("", 62376), 16);
		order = new gfbiduto(gfbidvbk.oqvulxug("", 62323), 16);
		curve = new gfbiduts(prime, coefficientA, coefficientB);
		// Decoding the base point goes through the curve instance, so it has to follow the curve's
		// construction.
		basePoint = curve.wplanjxh(gfbidutj.fpagjtoe(gfbidvbk.oqvulxug("", 59691)));
		parameters = new gfbiduwb(curve, basePoint, order);
	}
}
