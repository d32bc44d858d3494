/*
 * Supplies the 192-bit curve parameters. The constructor looks up a curve by name, copies its four
 * members into a new parameter object, and stores the seed and a name. The getters then only read
 * these fields, which never change after construction.
 */
namespace Torsavex.Licensing
{
    /**
     * Parameters of the 192 bit curve.
     */
    internal sealed class Curve192 : wohvulpq
    {
        private byte[] seed;
        private wohvulvm curve;
        private wohvulxx domainParameters;
        private string curveName;
        public ECDsaKeySize vtondfsg
        {
            get
            {
                return ECDsaKeySize.KeySize192bit;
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
        public Curve192()
        {
            // As in the 112-bit class, the seed text is read with no radix argument, and vtondfsh
            // hands out this same array to every caller.
            seed = wohvulur.rqddytlq(new wohvulvk(wohvumdg.wwilrnpc("", 61367)));

            var namedCurve = wohvumcs.mbjampjs(wohvumdg.wwilrnpc("", 59252));

            wohvulvm curveValue = namedCurve.mkrnlreu;

            // The curve field and the first member of the parameters end up as the same object,
            // both taken from the lookup.
            wohvulxx parameters = new wohvulxx(namedCurve.mkrnlreu, namedCurve.mkrnlrev, namedCurve.mkrnlrew, namedCurve.mkrnlrex);

            domainParameters = parameters;
            curve = curveValue;
            curveName = wohvumdg.wwilrnpc("", 59975);
        }
    }
}
