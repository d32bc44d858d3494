/*
 * Built the same way as the other named-curve pairs. keyBytes and identifier come from stored
 * strings, and an xigutmgx found through xigutmhn.gwhnjecx supplies the curve and the four values
 * of domainParameters. Its five properties each forward to xigutmjg.qxuvogwr with their own
 * integer.
 */
namespace Torsavex.Licensing
{
    internal sealed class NamedCurveKeyPairB : xigutlua
    {
        private byte[] keyBytes;
        private xigutmah curve;
        private xigutmcs domainParameters;
        private string identifier;
        public ECDsaKeySize wcclsabd => (ECDsaKeySize)
            xigutmjg.qxuvogwr(5513075, null, this, null);
        public byte[] wcclsabe => (byte[])
            xigutmjg.qxuvogwr(5512729, null, this, null);
        public xigutmah wcclsabf => (xigutmah)
            xigutmjg.qxuvogwr(5512511, null, this, null);
        public xigutmcs wcclsabg => (xigutmcs)
            xigutmjg.qxuvogwr(5512413, null, this, null);
        public string wcclsabh => (string)
            xigutmjg.qxuvogwr(5530497, null, this, null);
        public NamedCurveKeyPairB()
        {
            xigutmgx curveParameters;

            keyBytes = xigutlzm.xyljwxdw(
                new xigutmaf(xigutmiv.qxuvogvt(30928)));
            identifier = xigutmiv.qxuvogvt(30878);
            curveParameters = xigutmhn.gwhnjecx(
                xigutmiv.qxuvogvt(30956));
            // curve and the first argument of domainParameters are the same gsmvecxk object, so
            // both fields refer to one curve.
            curve = curveParameters.gsmvecxk;
            domainParameters = new xigutmcs(curveParameters.gsmvecxk,
                curveParameters.gsmvecxl,
                curveParameters.gsmvecxm,
                curveParameters.gsmvecxn);
        }
    }
}
