/*
 * Holds a fixed elliptic-curve key. The constructor fills the key bytes, label, curve parameters
 * and public point from built-in encoded values. Each property getter reads back through
 * Dispatcher2.Invoke with this instance, so none of them reads a field directly.
 */
using Torsavex.Licensing;

internal sealed class SigningKeyRecord : AsymmetricKey
{
    private byte[] keyBytes;
    private CurveParameters curve;
    private EcPoint publicPoint;
    private string keyLabel;

    public ECDsaKeySize KeySize
    {
        get { return (ECDsaKeySize)Dispatcher2.Invoke("\uE041", new object[] { this }); }
    }

    public byte[] KeyBytes
    {
        get { return (byte[])Dispatcher2.Invoke("\uE042", new object[] { this }); }
    }

    public CurveParameters Curve
    {
        get { return (CurveParameters)Dispatcher2.Invoke("\uE043", new object[] { this }); }
    }

    public EcPoint PublicPoint
    {
        get { return (EcPoint)Dispatcher2.Invoke("\uE044", new object[] { this }); }
    }

    public string KeyLabel
    {
        get { return (string)Dispatcher2.Invoke("\uE045", new object[] { this }); }
    }

    public SigningKeyRecord()
    {
        // The key bytes are converted by ObjectConverter from an EncodedText built from a decoded
        // string and IntConstants.Mask(4).
        this.keyBytes = ObjectConverter.ToBytes(new EncodedText(StringDecoder.Get("", 62106), IntConstants.Mask(4)));
        this.keyLabel = StringDecoder.Get("", 63188);
        KeyBuilder builder = ProxyFacade.ResolveByName(StringDecoder.Get("", 62434));
        this.curve = builder.Value;
        // The point is built from further reads of the same builder that supplied the curve, so
        // both come from one named lookup.
        this.publicPoint = new EcPoint(builder.Value, builder.Value, builder.Value, builder.Flag);
    }
}
