/*
 * Sets up a named-curve key pair. keyBytes comes from an xigutmaf built with two arguments, and
 * identifier from a stored string. curve and domainParameters come from the xigutmgx that
 * xigutmhn.gwhnjecx returns. The properties hold no logic here and forward each read to
 * xigutmjg.qxuvogwr.
 */
namespace Torsavex.Licensing
{
    internal sealed class NamedCurveKeyPairD : xigutlua
    {
        private byte[] keyBytes;
        private xigutmah curve;
        private xigutmcs domainParameters;
        private string identifier;
        public ECDsaKeySize wcclsabd => (ECDsaKeySize)
            xigutmjg.qxuvogwr(5744915, null, this, null);
        public byte[] wcclsabe => (byte[])
            xigutmjg.qxuvogwr(5746305, null, this, null);
        public xigutmah wcclsabf => (xigutmah)
            xigutmjg.qxuvogwr(5746084, null, this, null);
        public xigutmcs wcclsabg => (xigutmcs)
            xigutmjg.qxuvogwr(5745999, null, this, null);
        public string wcclsabh => (string)
            xigutmjg.qxuvogwr(5745783, null, this, null);
        public NamedCurveKeyPairD()
        {
            xigutmgx curveParameters;
            keyBytes = xigutlzm.xyljwxdw(new xigutmaf(xigutmiv.qxuvogvt(31399), xigutmiw.qxuvogvx(10)));
            identifier = xigutmiv.qxuvogvt(17526);
            curveParameters = xigutmhn.gwhnjecx(xigutmiv.qxuvogvt(31424));
            curve = curveParameters.gsmvecxk;
            // The four members are passed to xigutmcs in order, gsmvecxk through gsmvecxn.
            domainParameters = new xigutmcs(curveParameters.gsmvecxk, curveParameters.gsmvecxl, curveParameters.gsmvecxm, curveParameters.gsmvecxn);
        }
    }
}
