using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Encoders;

namespace Torsavex.Licensing;

/// <summary>
/// ECDSA parameters built from an explicitly defined prime field curve.
/// </summary>
internal sealed class ExplicitCurveParameters : IECDsaParameters
{
    private readonly byte[] _keyData;
    private readonly ECCurve _curve;
    private readonly ECDomainParameters _domainParameters;
    private readonly string _algorithmName;

    /// <summary>
    /// Gets the key data.
    /// </summary>
    public byte[] KeyData => _keyData;

    /// <summary>
    /// Gets the elliptic curve.
    /// </summary>
    public ECCurve Curve => _curve;

    /// <summary>
    /// Gets the domain parameters of the curve.
    /// </summary>
    public ECDomainParameters DomainParameters => _domainParameters;

    /// <summary>
    /// Gets the algorithm name.
    /// </summary>
    public string AlgorithmName => _algorithmName;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExplicitCurveParameters"/> class.
    /// </summary>
    public ExplicitCurveParameters()
    {
        // This is parsed in base ten, while the curve values below are parsed in base sixteen. The
        // key bytes depend on which base is used.
        _keyData = BigIntegers.AsUnsignedByteArray(new BigInteger(""));
        _algorithmName = "";

        BigInteger q = new BigInteger("", 16);
        BigInteger a = new BigInteger("", 16);
        BigInteger b = new BigInteger("", 16);
        BigInteger n = new BigInteger("", 16);

        // The prime-field curve is built from the field prime q and the coefficients a and b.
        _curve = new FpCurve(q, a, b);
        // The generator is decoded from its encoded point bytes against this curve, so it must lie
        // on the curve.
        ECPoint g = _curve.DecodePoint(Hex.Decode(""));
        // No cofactor is passed here, so the library's default of one applies.
        _domainParameters = new ECDomainParameters(_curve, g, n);
    }
}
