/*
 * Builds a key pair from a named parameter set looked up through xigutmhn.gwhnjecx. It stores the
 * curve on its own and the full set as domainParameters. keyBytes and identifier come from stored
 * strings, and the five properties forward to xigutmjg.qxuvogwr.
 */
namespace Torsavex.Licensing
{
    internal sealed class NamedCurveKeyPairC : xigutlua
    {
        private byte[] keyBytes;
        private xigutmah curve;
        private xigutmcs domainParameters;
        private string identifier;
        public ECDsaKeySize wcclsabd => (ECDsaKeySize)
            xigutmjg.qxuvogwr(5530273, null, this, null);
        public byte[] wcclsabe => (byte[])
            xigutmjg.qxuvogwr(5530184, null, this, null);
        public xigutmah wcclsabf => (xigutmah)
            xigutmjg.qxuvogwr(5532114, null, this, null);
        public xigutmcs wcclsabg => (xigutmcs)
            xigutmjg.qxuvogwr(5758930, null, this, null);
        public string wcclsabh => (string)
            xigutmjg.qxuvogwr(5760530, null, this, null);
        public NamedCurveKeyPairC()
        {
            xigutmgx curveParameters;

            // Unlike in NamedCurveKeyPairA and B, this xigutmaf takes a second argument from
            // xigutmiw.qxuvogvx, in the same form as the explicit-curve values.
            keyBytes = xigutlzm.xyljwxdw(
                new xigutmaf(xigutmiv.qxuvogvt(16678),
                xigutmiw.qxuvogvx(10)));
            identifier = xigutmiv.qxuvogvt(17351);
            curveParameters = xigutmhn.gwhnjecx(xigutmiv.qxuvogvt(31252));
            curve = curveParameters.gsmvecxk;
            domainParameters = new xigutmcs(
                curveParameters.gsmvecxk,
                curveParameters.gsmvecxl,
                curveParameters.gsmvecxm,
                curveParameters.gsmvecxn);
        }
    }
}
