/// <summary>
/// Holds a fixed elliptic-curve key whose curve and generator come from a KeyBuilder that
/// ProxyFacade.ResolveByName returns for a decoded name, not from coefficients built here. As in
/// the other key classes, each getter hands the instance to Dispatcher2.Invoke under its own key
/// string and casts the result.
/// </summary>
internal sealed class EcdsaKeyB : AsymmetricKey
{
	private byte[] keyBytes;
	private CurveParameters curve;
	private EcPoint parameters;
	private string label;
	public Torsavex.Licensing.ECDsaKeySize KeySize {
		get {
		string o = "\uE037";object[] a = new object[1];a[0] = this;return (Torsavex.Licensing.ECDsaKeySize)Dispatcher2.Invoke(o, a);

		}
	}
	public byte[] KeyBytes {
		get {
		string o = "\uE038";object[] a = new object[1];a[0] = this;return (byte[])Dispatcher2.Invoke(o, a);

		}
	}
	public CurveParameters Curve {
		get {
		string o = "\uE039";object[] a = new object[1];a[0] = this;return (CurveParameters)Dispatcher2.Invoke(o, a);

		}
	}
	public EcPoint Parameters {
		get {
		string o = "\uE03A";object[] a = new object[1];a[0] = this;return (EcPoint)Dispatcher2.Invoke(o, a);

		}
	}
	public string Label {
		get {
		string o = "\uE03B";object[] a = new object[1];a[0] = this;return (string)Dispatcher2.Invoke(o, a);

		}
	}
	public EcdsaKeyB ()
	{
		keyBytes = ObjectConverter.ToBytes(new EncodedText(StringDecoder.DecodeString("", 58418)));
		label = StringDecoder.DecodeString("", 61851);
		KeyBuilder builder = ProxyFacade.ResolveByName(StringDecoder.DecodeString("", 57978));
		// The curve field and the EcPoint both take the same resolved builder's curve, so they
		// stay consistent.
		curve = builder.Curve;
		parameters = new EcPoint(builder.Curve, builder.Curve, builder.Curve, builder.Generator);
	}
}
