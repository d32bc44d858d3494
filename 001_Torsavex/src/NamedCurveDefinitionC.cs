/*
 * Holds a named curve definition whose constructor builds an encoded form and a name from
 * looked-up strings, then fills the curve and a four-part domain from a tpiafoxx found by string.
 * Each getter fetches its value through tpiafpag.dxjhsevk under a separate selector.
 */
using Torsavex.Licensing;

internal sealed class NamedCurveDefinitionC : tpiafolq
{
    private byte[] encoded;
    private tpiaforh curve;
    private tpiafots domain;
    private string name;

    public ECDsaKeySize yamriheg
    {
        get
        {
            return (Torsavex.Licensing.ECDsaKeySize)tpiafpag.dxjhsevk(6466784, null, this, null);
        }
    }

    public byte[] yamriheh
    {
        get
        {
            return (byte[])tpiafpag.dxjhsevk(6472564, null, this, null);
        }
    }

    public tpiaforh yamrihei
    {
        get
        {
            return (tpiaforh)tpiafpag.dxjhsevk(6471699, null, this, null);
        }
    }

    public tpiafots yamrihej
    {
        get
        {
            return (tpiafots)tpiafpag.dxjhsevk(6472276, null, this, null);
        }
    }

    public string yamrihek
    {
        get
        {
            return (string)tpiafpag.dxjhsevk(6471102, null, this, null);
        }
    }

    public NamedCurveDefinitionC()
    {
        // Unlike A and B, this tpiaforf also gets a second numeric argument from
        // tpiafozw.dxjhseuq, the same call ExplicitCurveDefinition makes for its parameters.
        encoded = tpiafoqm.lunyecaz(new tpiaforf(tpiafozv.dxjhseum(18691), tpiafozw.dxjhseuq(10)));
        name = tpiafozv.dxjhseum(18619);
        tpiafoxx parameters = tpiafoyn.hctluaqa(tpiafozv.dxjhseum(18212));
        curve = parameters.dyqipsyj;
        // The domain is made from all four members of the looked-up set, the first being the same
        // object kept in curve.
        domain = new tpiafots(parameters.dyqipsyj, parameters.dyqipsyk, parameters.dyqipsyl, parameters.dyqipsym);
    }
}
