/*
 * Holds a second fixed elliptic-curve key with the same fields and getters as SigningKeyRecord,
 * but with its own embedded values and dispatch keys. The constructor sets all four fields, and
 * the getters read them back through Dispatcher2.Invoke with this instance.
 */
using Torsavex.Licensing;

internal sealed class VerifyingKeyRecord : AsymmetricKey
{
    private byte[] keyBytes;
    private CurveParameters curve;
    private EcPoint publicPoint;
    private string keyLabel;

    public ECDsaKeySize KeySize
    {
        get { return (ECDsaKeySize)Dispatcher2.Invoke("\uE046", new object[] { this }); }
    }

    public byte[] KeyBytes
    {
        get { return (byte[])Dispatcher2.Invoke("\uE047", new object[] { this }); }
    }

    public CurveParameters Curve
    {
        get { return (CurveParameters)Dispatcher2.Invoke("\uE048", new object[] { this }); }
    }

    public EcPoint PublicPoint
    {
        get { return (EcPoint)Dispatcher2.Invoke("\uE049", new object[] { this }); }
    }

    public string KeyLabel
    {
        get { return (string)Dispatcher2.Invoke("\uE04A", new object[] { this }); }
    }

    public VerifyingKeyRecord()
    {
        // The bytes come from a decoded string and IntConstants.Mask(4), wrapped in EncodedText
        // and converted by ObjectConverter.
        this.keyBytes = ObjectConverter.ToBytes(new EncodedText(StringDecoder.Get("", 62268), IntConstants.Mask(4)));
        this.keyLabel = StringDecoder.Get("", 59197);
        KeyBuilder builder = ProxyFacade.ResolveByName(StringDecoder.Get("", 59916));
        this.curve = builder.Value;
        // The curve and the point's parts all come from the one builder resolved by name above.
        this.publicPoint = new EcPoint(builder.Value, builder.Value, builder.Value, builder.Flag);
    }
}
