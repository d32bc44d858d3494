/// <summary>
/// Pairs a Callback created at construction with the supplied key container. Key-pair creation,
/// signing and verification each pass the instance and their arguments to CallDispatcher.Invoke
/// under distinct keys, and Context also dispatches rather than returning the stored field.
/// </summary>
internal sealed class SignatureHelper
{
	private Callback random;
	private IKeyContainer keyContainer;

	public IKeyContainer Context
	{
		get { return (IKeyContainer)CallDispatcher.Invoke("\uE1B9", new object[] { this }); }
	}

	public SignatureHelper(IKeyContainer keyContainer)
	{
		this.random = new Callback();
		this.keyContainer = keyContainer;
	}

	public SignatureKeyPair CreateKeyPair()
	{
		return (SignatureKeyPair)CallDispatcher.Invoke("\uE1BA", new object[] { this });
	}

	public byte[] Sign(string name, byte[] data)
	{
		return (byte[])CallDispatcher.Invoke("\uE1BB", new object[] { this, name, data });
	}

	public bool Verify(string name, byte[] data, byte[] signature)
	{
		return (bool)CallDispatcher.Invoke("\uE1BC", new object[] { this, name, data, signature });
	}
}
