/*
 * Another named curve definition: the constructor fills an encoded form, a name, and the curve and
 * domain taken from a tpiafoxx looked up by string. Getters route through tpiafpag.dxjhsevk with
 * this instance.
 */
using Torsavex.Licensing;

internal sealed class NamedCurveDefinitionD : tpiafolq
{
    private byte[] encoded;

    private tpiaforh curve;

    private tpiafots domain;

    private string name;

    public ECDsaKeySize yamriheg
    {
        get { return (ECDsaKeySize)tpiafpag.dxjhsevk(6470814, null, this, null); }
    }

    public byte[] yamriheh
    {
        get { return (byte[])tpiafpag.dxjhsevk(6471678, null, this, null); }
    }

    public tpiaforh yamrihei
    {
        get { return (tpiaforh)tpiafpag.dxjhsevk(6471391, null, this, null); }
    }

    public tpiafots yamrihej
    {
        get { return (tpiafots)tpiafpag.dxjhsevk(6471231, null, this, null); }
    }

    public string yamrihek
    {
        get { return (string)tpiafpag.dxjhsevk(6469993, null, this, null); }
    }

    public NamedCurveDefinitionD()
    {
        // As in C, the tpiaforf gets a second numeric argument besides the string.
        encoded = tpiafoqm.lunyecaz(new tpiaforf(tpiafozv.dxjhseum(17980), tpiafozw.dxjhseuq(10)));
        name = tpiafozv.dxjhseum(18131);
        tpiafoxx parameters = tpiafoyn.hctluaqa(tpiafozv.dxjhseum(18089));
        curve = parameters.dyqipsyj;
        // curve and the domain's first part are the same instance.
        domain = new tpiafots(parameters.dyqipsyj, parameters.dyqipsyk, parameters.dyqipsyl, parameters.dyqipsym);
    }
}
