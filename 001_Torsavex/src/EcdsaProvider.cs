/// <summary>
/// Holds a curve definition and a new tpiafosi made per instance, and offers key export, import and
/// generation plus signing and verifying of strings. Every member, the CurveDefinition getter
/// included, hands its arguments and this instance to tpiafpag.dxjhsevk under its own selector
/// instead of reading the fields. The fields set in the constructor are therefore the state those
/// calls run on, so the constructor must complete before any member is used.
/// </summary>
internal sealed class EcdsaProvider
{
    private tpiafosi random;
    private tpiafolq curveDefinition;

    public tpiafolq CurveDefinition
    {
        get
        {
            return (tpiafolq)tpiafpag.dxjhsevk(6513104, null, this, null);
        }
    }

    public EcdsaProvider(tpiafolq definition)
    {
        random = new tpiafosi();
        curveDefinition = definition;
    }

    public byte[] ExportKey(tpiafoly key)
    {
        object[] args = new object[]
        {
            key
        };
        return (byte[])tpiafpag.dxjhsevk(6520375, null, this, args);
    }

    public tpiafoly ImportKey(byte[] data)
    {
        object[] args = new object[]
        {
            data
        };
        return (tpiafoly)tpiafpag.dxjhsevk(6462080, null, this, args);
    }

    public tpiafoly GenerateKey()
    {
        return (tpiafoly)tpiafpag.dxjhsevk(6461132, null, this, null);
    }

    public byte[] Sign(string text, byte[] privateKey)
    {
        object[] args = new object[]
        {
            text,
            privateKey
        };
        return (byte[])tpiafpag.dxjhsevk(6460109, null, this, args);
    }

    public bool Verify(string text, byte[] signature, byte[] publicKey)
    {
        object[] args = new object[]
        {
            text,
            signature,
            publicKey
        };
        return (bool)tpiafpag.dxjhsevk(6459221, null, this, args);
    }
}
