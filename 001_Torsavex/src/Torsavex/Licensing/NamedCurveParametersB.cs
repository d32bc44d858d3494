using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Math.EC;
using Org.BouncyCastle.Utilities;

namespace Torsavex.Licensing;

/// <summary>
/// ECDSA parameters taken from a named curve.
/// </summary>
internal sealed class NamedCurveParametersB : IECDsaParameters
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
    /// Initializes a new instance of the <see cref="NamedCurveParametersB"/> class.
    /// </summary>
    public NamedCurveParametersB()
    {
        // This is parsed in base ten, unlike the hex key data in the C and D parameter sets.
        _keyData = BigIntegers.AsUnsignedByteArray(new BigInteger(""));
        _algorithmName = "";

        // If the table has no curve by this name, the lookup returns null and the next line
        // throws.
        X9ECParameters parameters = ECNamedCurveTable.GetByName("");
        _curve = parameters.Curve;
        // The cofactor is carried over from the named curve instead of using the library default.
        _domainParameters = new ECDomainParameters(parameters.Curve, parameters.G, parameters.N, parameters.H);
    }
}
