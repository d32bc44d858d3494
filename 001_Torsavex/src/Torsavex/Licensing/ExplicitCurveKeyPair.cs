/*
 * Describes a fixed key pair whose curve is built from explicit values, not looked up by name. The
 * constructor fills four private fields once. keyBytes and identifier come from stored strings,
 * and curve is built from three numbers. domainParameters is built from that curve, a generator
 * point decoded on it, and a fourth number. The five public properties do not read these fields in
 * the code here. Each forwards to xigutmjg.qxuvogwr with its own integer and this instance, then
 * casts the result to the matching type.
 */
namespace Torsavex.Licensing
{
    internal sealed class ExplicitCurveKeyPair : xigutlua
    {
        private byte[] keyBytes;
        private xigutmah curve;
        private xigutmcs domainParameters;
        private string identifier;
        public ECDsaKeySize wcclsabd => (ECDsaKeySize)
            xigutmjg.qxuvogwr(5511046, null, this, null);
        public byte[] wcclsabe => (byte[])
            xigutmjg.qxuvogwr(5510825, null, this, null);
        public xigutmah wcclsabf => (xigutmah)
            xigutmjg.qxuvogwr(5510739, null, this, null);
        public xigutmcs wcclsabg => (xigutmcs)
            xigutmjg.qxuvogwr(5510519, null, this, null);
        public string wcclsabh => (string)
            xigutmjg.qxuvogwr(5510168, null, this, null);
        public ExplicitCurveKeyPair()
        {
            xigutmaf firstValue,
                  secondValue,
                  thirdValue,
                  orderValue;
            xigutmao generator;

            keyBytes = xigutlzm.xyljwxdw(
                new xigutmaf(xigutmiv.qxuvogvt(18018)));
            identifier = xigutmiv.qxuvogvt(17713);
            firstValue = new xigutmaf(xigutmiv.qxuvogvt(17797),
                xigutmiw.qxuvogvx(10));
            secondValue = new xigutmaf(xigutmiv.qxuvogvt(17865),
                xigutmiw.qxuvogvx(10));
            thirdValue = new xigutmaf(xigutmiv.qxuvogvt(30725),
                xigutmiw.qxuvogvx(10));
            orderValue = new xigutmaf(xigutmiv.qxuvogvt(17900),
                xigutmiw.qxuvogvx(10));
            curve = new xigutmaj(firstValue, secondValue, thirdValue);
            // The curve object itself decodes the generator, so curve must be assigned before this
            // call.
            generator = curve.unatfskw(xigutmaa.mbhqopnd(
                xigutmiv.qxuvogvt(17830)));
            domainParameters = new xigutmcs(curve, generator, orderValue);
        }
    }
}
