/*
 * Supplies the 256-bit curve parameters in the same way as the 192-bit class. A lookup by name
 * provides the curve and the three other values copied into the parameter object, and the seed and
 * name come from fixed strings. Nothing is changed after the constructor returns.
 */
namespace Torsavex.Licensing
{
    /**
     * Parameters of the 256 bit curve.
     */
    internal sealed class Curve256 : wohvulpq
    {
        private byte[] seed;
        private wohvulvm curve;
        private wohvulxx domainParameters;
        private string curveName;
        public ECDsaKeySize vtondfsg
        {
            get
            {
                return ECDsaKeySize.KeySize256bit;
            }
        }
        public byte[] vtondfsh
        {
            get
            {
                return seed;
            }
        }
        public wohvulvm vtondfsi
        {
            get
            {
                return curve;
            }
        }
        public wohvulxx vtondfsj
        {
            get
            {
                return domainParameters;
            }
        }
        public string vtondfsk
        {
            get
            {
                return curveName;
            }
        }
        public Curve256()
        {
            // The seed is read with no radix argument. The array stored here is the one that
            // vtondfsh returns, so a change made by a caller would show up in later reads.
            seed = wohvulur.rqddytlq(new wohvulvk(wohvumdg.wwilrnpc("", 61929)));

            var namedCurve = wohvumcs.mbjampjs(wohvumdg.wwilrnpc("", 61629));

            wohvulvm curveValue = namedCurve.mkrnlreu;

            // The curve and the first member of the parameters are one shared object from the
            // lookup.
            wohvulxx parameters = new wohvulxx(namedCurve.mkrnlreu, namedCurve.mkrnlrev, namedCurve.mkrnlrew, namedCurve.mkrnlrex);

            curve = curveValue;
            domainParameters = parameters;
            curveName = wohvumdg.wwilrnpc("", 63722);
        }
    }
}
