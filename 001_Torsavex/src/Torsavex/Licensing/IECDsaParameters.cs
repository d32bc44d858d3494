using Org.BouncyCastle.Math.EC;

namespace Torsavex.Licensing;

/// <summary>
/// ECDSA parameters of one curve: key data, curve, domain parameters and algorithm name.
/// </summary>
internal interface IECDsaParameters
{
    byte[] KeyData { get; }

    ECCurve Curve { get; }

    ECDomainParameters DomainParameters { get; }

    string AlgorithmName { get; }
}
