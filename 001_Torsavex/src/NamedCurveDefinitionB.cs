/*
 * Built the same way as the other named definitions but from different looked-up strings: an
 * encoded form and a name, then a tpiafoxx found by string. Its dyqipsyj member becomes the curve,
 * and its four members form the domain. The getters reach these values only through
 * tpiafpag.dxjhsevk with this instance.
 */
using Torsavex.Licensing;

internal sealed class NamedCurveDefinitionB : tpiafolq
{
    private byte[] encoded;
    private tpiaforh curve;
    private tpiafots domain;
    private string name;

    public ECDsaKeySize yamriheg
    {
        get
        {
            return (Torsavex.Licensing.ECDsaKeySize)tpiafpag.dxjhsevk(6464049, null, this, null);
        }
    }

    public byte[] yamriheh
    {
        get
        {
            return (byte[])tpiafpag.dxjhsevk(6462738, null, this, null);
        }
    }

    public tpiaforh yamrihei
    {
        get
        {
            return (tpiaforh)tpiafpag.dxjhsevk(6462575, null, this, null);
        }
    }

    public tpiafots yamrihej
    {
        get
        {
            return (tpiafots)tpiafpag.dxjhsevk(6463311, null, this, null);
        }
    }

    public string yamrihek
    {
        get
        {
            return (string)tpiafpag.dxjhsevk(6465942, null, this, null);
        }
    }

    public NamedCurveDefinitionB()
    {
        encoded = tpiafoqm.lunyecaz(new tpiaforf(tpiafozv.dxjhseum(18972)));
        name = tpiafozv.dxjhseum(18820);
        // The lookup must succeed before either assignment below, since both read from parameters.
        tpiafoxx parameters = tpiafoyn.hctluaqa(tpiafozv.dxjhseum(18926));
        curve = parameters.dyqipsyj;
        // The curve field and the domain's first argument are one shared instance.
        domain = new tpiafots(parameters.dyqipsyj, parameters.dyqipsyk, parameters.dyqipsyl, parameters.dyqipsym);
    }
}
