/*
 * Supplies the 384-bit curve parameters. As for 192 and 256 bits, a curve looked up by name fills
 * a new parameter object, and the seed and name are set from fixed strings. All fields are
 * assigned once here and only read afterwards.
 */
namespace Torsavex.Licensing
{
    /**
     * Parameters of the 384 bit curve.
     */
    internal sealed class Curve384 : wohvulpq
    {
        private byte[] seed;
        private wohvulvm curve;
        private wohvulxx domainParameters;
        private string curveName;
        public ECDsaKeySize vtondfsg
        {
            get
            {
                return ECDsaKeySize.KeySize384bit;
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
        public Curve384()
        {
            // Unlike the 192-bit and 256-bit seeds, this seed passes 16 as a second argument, as
            // the 112-bit curve values do. The resulting array is shared with every caller of
            // vtondfsh.
            seed = wohvulur.rqddytlq(new wohvulvk(wohvumdg.wwilrnpc("", 58273), 16));

            var namedCurve = wohvumcs.mbjampjs(wohvumdg.wwilrnpc("", 57987));

            wohvulvm curveValue = namedCurve.mkrnlreu;

            wohvulxx parameters = new wohvulxx(namedCurve.mkrnlreu, namedCurve.mkrnlrev, namedCurve.mkrnlrew, namedCurve.mkrnlrex);

            curve = curveValue;
            domainParameters = parameters;
            curveName = wohvumdg.wwilrnpc("", 61508);
        }
    }
}
