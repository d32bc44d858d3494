/*
 * Builds one tpiafolq curve definition from literal values: an encoded form, a name, three curve
 * parameters, an order and a generator point, all made from looked-up strings in the constructor.
 * The five property getters then reach that state through tpiafpag.dxjhsevk, each under its own
 * selector, rather than returning the fields directly.
 */
using Torsavex.Licensing;

internal sealed class ExplicitCurveDefinition : tpiafolq
{
    private byte[] encoded;
    private tpiaforh curve;
    private tpiafots domain;
    private string name;

    public ECDsaKeySize yamriheg
    {
        get
        {
            return (Torsavex.Licensing.ECDsaKeySize)tpiafpag.dxjhsevk(6466190, null, this, null);
        }
    }

    public byte[] yamriheh
    {
        get
        {
            return (byte[])tpiafpag.dxjhsevk(6465008, null, this, null);
        }
    }

    public tpiaforh yamrihei
    {
        get
        {
            return (tpiaforh)tpiafpag.dxjhsevk(6464728, null, this, null);
        }
    }

    public tpiafots yamrihej
    {
        get
        {
            return (tpiafots)tpiafpag.dxjhsevk(6464571, null, this, null);
        }
    }

    public string yamrihek
    {
        get
        {
            return (string)tpiafpag.dxjhsevk(6465383, null, this, null);
        }
    }

    public ExplicitCurveDefinition()
    {
        encoded = tpiafoqm.lunyecaz(new tpiaforf(tpiafozv.dxjhseum(19401)));
        name = tpiafozv.dxjhseum(19313);
        // Each parameter and the order take a second numeric argument from tpiafozw.dxjhseuq
        // alongside the string.
        tpiaforf parameterA = new tpiaforf(tpiafozv.dxjhseum(19284), tpiafozw.dxjhseuq(10));
        tpiaforf parameterB = new tpiaforf(tpiafozv.dxjhseum(19255), tpiafozw.dxjhseuq(10));
        tpiaforf parameterC = new tpiaforf(tpiafozv.dxjhseum(19372), tpiafozw.dxjhseuq(10));
        tpiaforf order = new tpiaforf(tpiafozv.dxjhseum(19344), tpiafozw.dxjhseuq(10));
        curve = new tpiaforj(parameterA, parameterB, parameterC);
        // The generator is obtained through the curve's own method, so the curve must be built
        // first.
        tpiaforo generator = curve.hebfusbc(tpiafora.mjjslllf(tpiafozv.dxjhseum(19341)));
        // The domain bundles the same curve instance with the generator and order, so it depends
        // on both lines above.
        domain = new tpiafots(curve, generator, order);
    }
}
