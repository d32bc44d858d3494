/*
 * Describes a fixed ECDSA key for the 521-bit size. The constructor alone fills every field: it
 * takes key bytes from a hex-parsed number and curve parameters from a named lookup. From those
 * parameters it keeps the curve and a domain assembled from curve, generator, order and cofactor,
 * plus an algorithm name. No setter exists, so the values never change after construction.
 */
namespace Torsavex.Licensing
{
    internal sealed class Ecdsa521KeyInfo : EcdsaKeyInfo
    {
        // Fields
        private byte[] keyBytes;
        private EllipticCurve curve;
        private DomainParameters domainParameters;
        private string algorithmName;

        // Properties
        public Torsavex.Licensing.ECDsaKeySize KeySize
        {
            get
            {
                return Torsavex.Licensing.ECDsaKeySize.KeySize521bit;
            }
        }

        /// <summary>
        /// The caller receives the stored array itself, so any write into it alters this instance's
        /// key bytes.
        /// </summary>
        public byte[] KeyBytes
        {
            get
            {
                return this.keyBytes;
            }
        }

        public EllipticCurve Curve
        {
            get
            {
                return this.curve;
            }
        }

        public DomainParameters Domain
        {
            get
            {
                return this.domainParameters;
            }
        }

        public string AlgorithmName
        {
            get
            {
                return this.algorithmName;
            }
        }

        public Ecdsa521KeyInfo()
        {
            CurveParameters parameters = default(CurveParameters);
            keyBytes = BigNumberConverter.ToUnsignedBytes(new BigNumber("2", 16));
            parameters = CurveRegistry.GetByName("2");
            curve = parameters.Curve;
            // Curve and Domain both come from the one lookup result above.
            domainParameters = new DomainParameters(parameters.Curve, parameters.Generator, parameters.Order, parameters.Cofactor);
            algorithmName = "2";
        }
    }
}
