/// <summary>
/// A ReflectionNode whose BindField passes this, result, text and provider to Dispatcher2.Invoke
/// and returns the reply cast to ForwardResult.
/// </summary>
internal sealed class MethodTypeFactory : ReflectionNode
{
	public ForwardResult BindField(ForwardResult result, EncodedText text, ArrayProviderBase provider)
	{
		object[] args = new object[4] { this, result, text, provider };
		return (ForwardResult)Dispatcher2.Invoke("\uE3CC", args);
	}
}
