/// <summary>
/// Fronts a given ITransform with the same calling surface as StreamTransform, and every public
/// member forwards to the shared call dispatcher with the instance first. The static constructor
/// makes one argument-free dispatcher call before the type is first used. Each instance then either
/// leaves proxyFactory null or builds one from a Registry entry, depending on the transform's name.
/// </summary>
internal sealed class TransformFactory : TransformBase
{
    private readonly ProxyFactory proxyFactory;
    private readonly ITransform transform;
    private bool forWriting;
    private static readonly System.Collections.IDictionary Registry;

    /// <summary>
    /// Runs once per application domain before first access; if the dispatch throws, every later
    /// use of the type fails with TypeInitializationException.
    /// </summary>
    static TransformFactory()
    {
        CallDispatcher.Dispatch("\uE48B", new object[0]);
    }

    /// <summary>
    /// Field initializers run before the constructor body, so the resolver exists even when
    /// proxyFactory stays null.
    /// </summary>
    private readonly IResolver resolver = new Provider(new ProviderOptions());

    public TransformFactory(ITransform transform)
    {
        this.transform = transform;
        // Name is read here, so a null Name throws NullReferenceException after transform has been
        // stored.
        if (transform.Name.Equals(MessageResolver.Resolve("", 62800)))
        {
            proxyFactory = null;
        }
        else
        {
            // The Registry entry is cast to KeyParameters, so an entry of another type throws
            // InvalidCastException; the proxy gets EmptyResolver.Instance rather than this
            // instance's resolver.
            proxyFactory = new ProxyFactory((KeyParameters)Registry[transform.Name], EmptyResolver.Instance);
        }
    }

    public string Label
    {
        get { return (string)CallDispatcher.Dispatch("\uE48C", new object[] { this }); }
    }

    public void Configure(bool forWriting, BlobBase parameters)
    {
        CallDispatcher.Dispatch("\uE48D", new object[] { this, forWriting, parameters });
    }

    public void WriteByte(byte value)
    {
        CallDispatcher.Dispatch("\uE48E", new object[] { this, value });
    }

    public void WriteRange(byte[] data, int offset, int length)
    {
        CallDispatcher.Dispatch("\uE48F", new object[] { this, data, offset, length });
    }

    public byte[] ReadBytes()
    {
        return (byte[])CallDispatcher.Dispatch("\uE490", new object[] { this });
    }

    public bool Verify(byte[] expected)
    {
        return (bool)CallDispatcher.Dispatch("\uE491", new object[] { this, expected });
    }

    public void Reset()
    {
        CallDispatcher.Dispatch("\uE492", new object[] { this });
    }

    private byte[] Encode(byte[] data)
    {
        return (byte[])CallDispatcher.Dispatch("\uE493", new object[] { this, data });
    }
}
