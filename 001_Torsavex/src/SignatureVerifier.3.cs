/// <summary>
/// Verify hands the version, data and signature to CallDispatcher.Invoke and returns its bool.
/// </summary>
internal sealed class SignatureVerifier
{
	public SignatureVerifier()
	{
	}

	public bool Verify(string version, byte[] data, byte[] signature)
	{
		return (bool)CallDispatcher.Invoke("\uE035", new object[] { this, version, data, signature });
	}
}
