/// <summary>
/// Abstract ForwardResult node that hands serialization and rewriting to Dispatcher2.Invoke,
/// passing itself plus any argument; subclasses supply IsResolved.
/// </summary>
internal abstract class SignatureNode : ForwardResult
{
	protected internal abstract bool IsResolved { get; }
	protected internal SignatureNode(
		CurveParameters parameters,
		TypeRef primaryType,
		TypeRef secondaryType,
		bool flag
	)
		: base(parameters, primaryType, secondaryType, flag)
	{
	}
	public override byte[] Serialize()
	{
		// The direct cast throws InvalidCastException when the dispatched result is not a byte
		// array.
		return (byte[])Dispatcher2.Invoke("\uE3A8", new object[] { this });
	}
	public override ForwardResult Rewrite(EncodedText text)
	{
		return (ForwardResult)Dispatcher2.Invoke("\uE3A9", new object[] { this, text });
	}
}
