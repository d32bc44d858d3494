/*
 * Describes one fixed elliptic curve under index 2. The constructor builds all values once: an
 * identifier byte array, a display name, and the curve and domain parameters of a SEC named curve
 * chosen by a string-table entry. They are then exposed read-only.
 */
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Utilities;

internal sealed class EcCurveInfo256 : IEcCurveInfo
{
	private byte[] curveId;

	private ECCurve curve;

	private ECDomainParameters domainParameters;

	private string name;

	public int CurveIndex => 2;

	public byte[] CurveId => this.curveId;

	public ECCurve Curve => this.curve;

	public ECDomainParameters DomainParameters => this.domainParameters;

	public string Name => this.name;

	public EcCurveInfo256()
	{
		// The identifier text is parsed with BigInteger's default radix and kept as unsigned
		// big-endian bytes, without a sign byte.
		this.curveId = BigIntegers.AsUnsignedByteArray(new BigInteger(StringTable.Get("", 61762)));
		this.name = StringTable.Get("", 60965);
		X9ECParameters secNamedCurves = SecNamedCurves.GetByName(StringTable.Get("", 58470));
		this.curve = secNamedCurves.Curve;
		// Domain parameters combine the curve, its base point G, order N and cofactor H.
		this.domainParameters = new ECDomainParameters(secNamedCurves.Curve, secNamedCurves.G, secNamedCurves.N, secNamedCurves.H);
	}
}
