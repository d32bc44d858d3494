/*
 * Holds one fixed parameter set for 384-bit keys: a key-size constant, a seed array, a curve,
 * domain parameters and a Base32 signature component. The constructor fills every field once from
 * embedded strings, and the getters only return them. kubsflog reads the seed when signing and
 * uses the curve and domain parameters to rebuild keys. It also compares or reinserts the
 * signature component as the first half of each signature.
 */
namespace Torsavex.Licensing
{
    /// <summary>
    /// Defines the 384-bit elliptic curve parameters used to sign and validate licenses.
    /// </summary>
    internal sealed class kubsfloc : kubsflnx
    {
        /// <summary>
        /// kubsflog.qnidpcgt passes this to kubsfloh.qxdedync to build the random source it signs
        /// with.
        /// </summary>
        private byte[] randomSeed;
        private kubsflrk curve;
        private kubsfluw domainParameters;
        /// <summary>
        /// Base32 text: kubsflog requires the first signature value to encode to exactly this
        /// string, and decodes it again when verifying.
        /// </summary>
        private string signatureComponent;

        /// <inheritdoc />
        public ECDsaKeySize wklkqvfs
        {
            get
            {
                return ECDsaKeySize.KeySize384bit;
            }
        }

        /// <inheritdoc />
        public byte[] wklkqvft
        {
            get
            {
                return this.randomSeed;
            }
        }

        /// <inheritdoc />
        public kubsflrk wklkqvfu
        {
            get
            {
                return this.curve;
            }
        }

        /// <inheritdoc />
        public kubsfluw wklkqvfv
        {
            get
            {
                return this.domainParameters;
            }
        }

        /// <inheritdoc />
        public string wklkqvfw
        {
            get
            {
                return this.signatureComponent;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="kubsfloc" /> class.
        /// </summary>
        public kubsfloc()
        {
            kubsflyv parameters;

            this.randomSeed = kubsflsi.udmpygvh(new kubsflri(kubsflzz.faodgjsb(@"UfYaN1bThMlF4ZXl5nFTkYA7ysqXHgN2X6RxoRurpui9dS4aymcuZG7nXjIvZSL2LARre/hRp77iQe9QWRj4KLBOdkrbits3F3PEflrmnwdo9IhaPcgHaNgtRw8uO/HL61iL99FoM7N8fU6tqAjrYvF0AFxxGgojm31UP0nsWFnKvIhvscTMP7mlYwr1C/yd1u/mdaCp45ow/wrzXsG0X0uSRPz1AZilld74atOP77TPqst03CdFDypQH+qUpqfMyHIOqpmNQtqfUpQqrno9dWcmYgzqmnFdpHA0zqn0PqMrrJYAOySABg+kX5S6YgHBUg", 61669), 16));
            this.signatureComponent = kubsflzz.faodgjsb(@"PRbIgwf/3RSWxuTliSXUiJzXHzPsgIGb", 63670);
            parameters = kubsflzl.ggoramcp(kubsflzz.faodgjsb(@"+whSxl6tYbBb3C4DGNgsnpUqt3SaPZdxbiO22d/LvXtoX+vU2Nd2a8ExA37Uy2fmevCb8DPzNLEN8fva1hL2fJhUdA0TWG9BFujJjXsy7iCAcJVDWzZywOfTr5lAZVZg//LypR4DKJeRgd/K5Kn0v2o7VqjTEpEREcA1VW43q62/iiSWTc0qdF7KRfXzDlwB", 62350));
            // The curve and the domain parameters come from the same parsed set, because
            // verification decodes a point with the curve and pairs it with these domain
            // parameters.
            this.curve = parameters.tuhcwojk;
            this.domainParameters = new kubsfluw(parameters.tuhcwojk, parameters.tuhcwojl, parameters.tuhcwojm, parameters.tuhcwojn);
        }
    }
}
