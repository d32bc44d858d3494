/*
 * Implements IKeyContainer: the constructor fills four private fields, and each of the five public
 * getters returns what CallDispatcher.Invoke yields for its own key and this instance, cast to the
 * property type.
 */
using Torsavex.Licensing;

internal sealed class LicenseDataHolder : IKeyContainer
{
	private byte[] keyBytes;
	private KeyHeader provider;
	private KeyPair parameters;
	private string content;

	/// <summary>
	/// Gets the signing key size.
	/// </summary>
	public ECDsaKeySize KeySize
	{
		get { return (ECDsaKeySize)CallDispatcher.Invoke("\uE01F", new object[] { this }); }
	}

	public byte[] KeyBytes
	{
		get { return (byte[])CallDispatcher.Invoke("\uE020", new object[] { this }); }
	}

	public KeyHeader Provider
	{
		get { return (KeyHeader)CallDispatcher.Invoke("\uE021", new object[] { this }); }
	}

	public KeyPair Parameters
	{
		get { return (KeyPair)CallDispatcher.Invoke("\uE022", new object[] { this }); }
	}

	public string Content
	{
		get { return (string)CallDispatcher.Invoke("\uE023", new object[] { this }); }
	}

	public LicenseDataHolder()
	{
		keyBytes = ByteConverter.ToBytes(new ByteSource(MessageResolver.Resolve("", 61803), ResourceLookup3.GetInt(32)));
		content = MessageResolver.Resolve("", 57755);
		// One looked-up CachedValue supplies both the provider and the key pair, and all three of
		// the key pair's first arguments reuse its Header.
		CachedValue cached = ServiceProxy.Find(MessageResolver.Resolve("", 60928));
		provider = cached.Header;
		parameters = new KeyPair(cached.Header, cached.Header, cached.Header, cached.Data);
	}
}
