/*
 * Describes a fixed key pair whose curve comes from a named parameter set, not from explicit
 * numbers. The constructor sets keyBytes and identifier from stored strings. It then looks up an
 * xigutmgx through xigutmhn.gwhnjecx with a third string, and takes the curve and all four domain
 * values from it. The five public properties forward to xigutmjg.qxuvogwr with their own integers
 * and do not read the fields.
 */
namespace Torsavex.Licensing
{
    internal sealed class NamedCurveKeyPairA : xigutlua
    {
        private byte[] keyBytes;
        private xigutmah curve;
        private xigutmcs domainParameters;
        private string identifier;
        public ECDsaKeySize wcclsabd => (ECDsaKeySize)
            xigutmjg.qxuvogwr(5511990, null, this, null);
        public byte[] wcclsabe => (byte[])
            xigutmjg.qxuvogwr(5508663, null, this, null);
        public xigutmah wcclsabf => (xigutmah)
            xigutmjg.qxuvogwr(5511902, null, this, null);
        public xigutmcs wcclsabg => (xigutmcs)
            xigutmjg.qxuvogwr(5511334, null, this, null);
        public string wcclsabh => (string)
            xigutmjg.qxuvogwr(5511249, null, this, null);
        public NamedCurveKeyPairA()
        {
            xigutmgx curveParameters;

            keyBytes = xigutlzm.xyljwxdw(
                new xigutmaf(xigutmiv.qxuvogvt(18114)));
            identifier = xigutmiv.qxuvogvt(16572);
            curveParameters = xigutmhn.gwhnjecx(xigutmiv.qxuvogvt(18064));
            curve = curveParameters.gsmvecxk;
            domainParameters = new xigutmcs(
                curveParameters.gsmvecxk,
                curveParameters.gsmvecxl,
                curveParameters.gsmvecxm,
                curveParameters.gsmvecxn);
        }
    }
}
