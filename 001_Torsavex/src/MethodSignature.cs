/// <summary>
/// Keeps generic arguments and a return type, each a ForwardResult, on an ArrayProviderBase. Its
/// getters and setters do not read or write the fields themselves; they pass this and the value to
/// Dispatcher2.Invoke under separate keys and cast any result.
/// </summary>
internal sealed class MethodSignature : ArrayProviderBase
{
	private ForwardResult[] genericArguments;

	private ForwardResult returnType;

	internal ForwardResult[] GetGenericArguments()
	{
		object[] args = new object[1] { this };
		return (ForwardResult[])Dispatcher2.Invoke("\uE3CF", args);
	}

	internal void SetGenericArguments(ForwardResult[] arguments)
	{
		object[] args = new object[2] { this, arguments };
		Dispatcher2.Invoke("\uE3D0", args);
	}

	internal ForwardResult GetReturnType()
	{
		object[] args = new object[1] { this };
		return (ForwardResult)Dispatcher2.Invoke("\uE3D1", args);
	}

	internal void SetReturnType(ForwardResult result)
	{
		object[] args = new object[2] { this, result };
		Dispatcher2.Invoke("\uE3D2", args);
	}
}
