/// <summary>
/// A ReflectionNode whose two members both send this and their arguments to Dispatcher2.Invoke.
/// SerializeSigned returns an sbyte array for a kind and a text, and BindParameter returns a
/// ForwardResult.
/// </summary>
internal sealed class SignatureFactory : ReflectionNode
{
	public sbyte[] SerializeSigned(sbyte kind, EncodedText text)
	{
		object[] args = new object[3] { this, kind, text };
		return (sbyte[])Dispatcher2.Invoke("\uE3CD", args);
	}

	public ForwardResult BindParameter(ForwardResult result, EncodedText text, ArrayProviderBase provider)
	{
		object[] args = new object[4] { this, result, text, provider };
		return (ForwardResult)Dispatcher2.Invoke("\uE3CE", args);
	}
}
