/*
 * Supplies the 521-bit counterpart of the 384-bit parameter set, exposing the same five kubsflnx
 * members. The constructor fills them once from this class's own embedded strings, and the getters
 * return them unchanged. kubsflog reads the key size stored with an encoded key pair and hands it
 * to kubsflny.afdpyenb, which decides which set is used for later generation, signing and
 * verification.
 */
namespace Torsavex.Licensing
{
    /// <summary>
    /// Defines the 521-bit elliptic curve parameters used to sign and validate licenses.
    /// </summary>
    internal sealed class kubsflod : kubsflnx
    {
        private byte[] randomSeed;
        private kubsflrk curve;
        private kubsfluw domainParameters;
        private string signatureComponent;

        /// <inheritdoc />
        public ECDsaKeySize wklkqvfs
        {
            get
            {
                // kubsflog.qnidpcgq writes this as a 16-bit value at the start of an encoded key
                // pair, and qnidpcgr reads it back for kubsflny.afdpyenb.
                return ECDsaKeySize.KeySize521bit;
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
        /// Initializes a new instance of the <see cref="kubsflod" /> class.
        /// </summary>
        public kubsflod()
        {
            kubsflyv parameters;

            // kubsflsi.udmpygvh turns the kubsflri built from the decoded string, with 16 as its
            // second argument, into the seed bytes. Nothing in this class assigns the seed again.
            this.randomSeed = kubsflsi.udmpygvh(new kubsflri(kubsflzz.faodgjsb(@"UfYaN1bThMlF4ZXl5nFTkYA7ysqXHgN2X6RxoRurpui9dS4aymcuZG7nXjIvZSL2LARre/hRp77iQe9QWRj4KLBOdkrbits3F3PEflrmnwdo9IhaPcgHaNgtRw8uO/HL61iL99FoM7N8fU6tqAjrYvF0AFxxGgojm31UP0nsWFnKvIhvscTMP7mlYwr1C/yd1u/mdaCp45ow/wrzXsG0X0uSRPz1AZilld74atOP77TPqst03CdFDypQH+qUpqfMyHIOqpmNQtqfUpQqrno9dWcmYgzqmnFdpHA0zqn0PqMrrJYAOySABs+kX5S6YgHBWT", 59159), 16));
            // Once Base32-encoded, the first signature value produced under this set must equal
            // this string, or kubsflog.qnidpcgt throws.
            this.signatureComponent = kubsflzz.faodgjsb(@"bbs+Y5yiMdDnmLnXArz68R/egjPKDEklcR0+1QokMH2gaeznsdcSLAf2y78BFpt3", 62338);
            parameters = kubsflzl.ggoramcp(kubsflzz.faodgjsb(@"rzZeLelAWgeH993WVaO/kxtYosgcsxP85NoJDZYRllnCWH2+qUgZIDbXDIo0Di8SOHh3ACOmpJ8kZ+nqpNPRAOsqBvOmAF1/+BbRuQXbU8CCqP/aZQNRePYTGDlB4zPeu4nfiEC7YsAbv+O9OBa/QZoBSSKR2IyOiQ6WHWsEQF+RNgg9scy9B8SyCZdZ9mNhei56tBM9vC/YI5RpI1XaRtbA0Hn0YTcQ5ki7FFU4uJErrc2y1AVI68/WmBdlFfTqYZ9d8/WJTTSNbibn", 61581));
            this.curve = parameters.tuhcwojk;
            // tuhcwojk is passed first here and is also the object stored as the curve, so point
            // decoding and the domain parameters stay tied to the same parsed set.
            this.domainParameters = new kubsfluw(parameters.tuhcwojk, parameters.tuhcwojl, parameters.tuhcwojm, parameters.tuhcwojn);
        }
    }
}
