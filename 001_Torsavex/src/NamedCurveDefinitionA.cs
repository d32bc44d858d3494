/*
 * Builds a tpiafolq curve definition from a named parameter set. The constructor stores an encoded
 * form and a name, looks up a tpiafoxx by string, and takes the curve and a four-part domain from
 * it. The property getters read that state back through tpiafpag.dxjhsevk, each under its own
 * selector.
 */
using Torsavex.Licensing;

internal sealed class NamedCurveDefinitionA : tpiafolq
{
    private byte[] encoded;
    private tpiaforh curve;
    private tpiafots domain;
    private string name;

    public ECDsaKeySize yamriheg
    {
        get
        {
            return (Torsavex.Licensing.ECDsaKeySize)tpiafpag.dxjhsevk(6465092, null, this, null);
        }
    }

    public byte[] yamriheh
    {
        get
        {
            return (byte[])tpiafpag.dxjhsevk(6463915, null, this, null);
        }
    }

    public tpiaforh yamrihei
    {
        get
        {
            return (tpiaforh)tpiafpag.dxjhsevk(6463627, null, this, null);
        }
    }

    public tpiafots yamrihej
    {
        get
        {
            return (tpiafots)tpiafpag.dxjhsevk(6464500, null, this, null);
        }
    }

    public string yamrihek
    {
        get
        {
            return (string)tpiafpag.dxjhsevk(6464212, null, this, null);
        }
    }

    public NamedCurveDefinitionA()
    {
        // The tpiaforf here is built from one string with no second numeric argument.
        encoded = tpiafoqm.lunyecaz(new tpiaforf(tpiafozv.dxjhseum(19305)));
        name = tpiafozv.dxjhseum(19159);
        tpiafoxx parameters = tpiafoyn.hctluaqa(tpiafozv.dxjhseum(19199));
        curve = parameters.dyqipsyj;
        // The domain's first part is the very object stored in curve, so curve and domain cannot
        // drift apart.
        domain = new tpiafots(parameters.dyqipsyj, parameters.dyqipsyk, parameters.dyqipsyl, parameters.dyqipsym);
    }
}
