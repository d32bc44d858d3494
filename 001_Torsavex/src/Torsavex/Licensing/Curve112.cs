/*
 * Builds the 112-bit curve parameters by hand in the constructor and then only hands them out
 * through read-only getters. Unlike the other sizes, it assembles the curve, generator and order
 * itself instead of looking up a curve by name.
 */
namespace Torsavex.Licensing
{
    /**
     * Parameters of the 112 bit curve.
     */
    internal sealed class Curve112 : wohvulpq
    {
        private byte[] seed;
        private wohvulvm curve;
        private wohvulxx domainParameters;
        private string curveName;
        public ECDsaKeySize vtondfsg
        {
            get
            {
                return ECDsaKeySize.KeySize112bit;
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
        public Curve112()
        {
            // The seed text becomes a number with no radix argument and then becomes bytes.
            // vtondfsh returns this same array, not a copy.
            wohvulvk seedValue = new wohvulvk(wohvumdg.wwilrnpc("", 58934));
            byte[] seedBytes = wohvulur.rqddytlq(seedValue);
            seed = seedBytes;

            wohvulvm curveValue = null;

            wohvulvk order = new wohvulvk(wohvumdg.wwilrnpc("", 61044), 16);
            wohvulvk curveB = new wohvulvk(wohvumdg.wwilrnpc("", 59485), 16);
            wohvulvk curveC = new wohvulvk(wohvumdg.wwilrnpc("", 62067), 16);
            // wohvulvo receives these values in the order A, B, C, so the argument order below
            // matters, not the order in which they are built.
            wohvulvk curveA = new wohvulvk(wohvumdg.wwilrnpc("", 62013), 16);

            curveValue = new wohvulvo(curveA, curveB, curveC);
            wohvulvf encodedPoint = wohvulvf.cqfyxodm(wohvumdg.wwilrnpc("", 62597));
            // The generator is decoded through the curve built just above, so curveValue must
            // exist before this call.
            wohvulvt generator = ((wohvulvo)curveValue).iedlinvy(encodedPoint);

            domainParameters = new wohvulxx(curveValue, generator, order);
            curveName = wohvumdg.wwilrnpc("", 62647);
            curve = curveValue;
        }
    }
}
