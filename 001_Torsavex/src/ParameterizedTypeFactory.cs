/// <summary>
/// A ReflectionNode whose BindMethod sends this, result, text and provider to Dispatcher2.Invoke
/// and casts the reply to ForwardResult.
/// </summary>
internal sealed class ParameterizedTypeFactory : ReflectionNode
{
	public ForwardResult BindMethod(ForwardResult result, EncodedText text, ArrayProviderBase provider)
	{
		object[] args = new object[4] { this, result, text, provider };
		return (ForwardResult)Dispatcher2.Invoke("\uE3CB", args);
	}
}
