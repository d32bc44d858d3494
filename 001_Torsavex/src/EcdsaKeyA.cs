/// <summary>
/// Holds one fixed elliptic-curve key, which the constructor builds into four private fields from
/// decoded constants. It makes the curve from three encoded values and then decodes the generator
/// point on that curve. The public getters never read those fields directly: each passes the
/// instance to Dispatcher2.Invoke under its own key string and casts what comes back.
/// </summary>
internal sealed class EcdsaKeyA : AsymmetricKey
{
	private byte[] keyBytes;
	private CurveParameters curve;
	private EcPoint parameters;
	private string label;
	public Torsavex.Licensing.ECDsaKeySize KeySize {
		get {
		// Unboxing to the enum throws if Invoke returns null or a value of another type.
		string o = "\uE032";object[] a = new object[1];a[0] = this;return (Torsavex.Licensing.ECDsaKeySize)Dispatcher2.Invoke(o, a);

		}
	}
	public byte[] KeyBytes {
		get {
		string o = "\uE033";object[] a = new object[1];a[0] = this;return (byte[])Dispatcher2.Invoke(o, a);

		}
	}
	public CurveParameters Curve {
		get {
		string o = "\uE034";object[] a = new object[1];a[0] = this;return (CurveParameters)Dispatcher2.Invoke(o, a);

		}
	}
	public EcPoint Parameters {
		get {
		string o = "\uE035";object[] a = new object[1];a[0] = this;return (EcPoint)Dispatcher2.Invoke(o, a);

		}
	}
	public string Label {
		get {
		string o = "\uE036";object[] a = new object[1];a[0] = this;return (string)Dispatcher2.Invoke(o, a);

		}
	}
	public EcdsaKeyA ()
	{
		// These are the same decode arguments that EcdsaKeyB and EcdsaKeyC use for their key
		// bytes.
		keyBytes = ObjectConverter.ToBytes(new EncodedText(StringDecoder.DecodeString("", 58418)));
		label = StringDecoder.DecodeString("", 60087);
		EncodedText prime = new EncodedText(StringDecoder.DecodeString("", 63285), IntConstants.Mask(4));
		EncodedText coefficientA = new EncodedText(StringDecoder.DecodeString("", 59612), IntConstants.Mask(4));
		EncodedText coefficientB = new EncodedText(StringDecoder.DecodeString("", 58640), IntConstants.Mask(4));
		EncodedText order = new EncodedText(StringDecoder.DecodeString("", 63350), IntConstants.Mask(4));
		// The curve is built first because the generator is decoded by calling DecodePoint on it.
		curve = new KeyPair(prime, coefficientA, coefficientB);
		ForwardResult generator = curve.DecodePoint(KeyNames.Parse(StringDecoder.DecodeString("", 59373)));
		parameters = new EcPoint(curve, generator, order);
	}
}
