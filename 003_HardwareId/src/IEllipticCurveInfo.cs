/*
 * Describes an elliptic curve by its BouncyCastle domain parameters, curve, key size, seed and
 * name.
 */
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math.EC;

internal interface IEllipticCurveInfo
{
	ECDomainParameters DomainParameters { get; }

	int KeySize { get; }

	byte[] Seed { get; }

	ECCurve Curve { get; }

	string Name { get; }
}
