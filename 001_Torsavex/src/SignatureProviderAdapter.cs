/// <summary>
/// Wraps an AsymmetricKey given at construction together with a new Flags instance created for each
/// adapter. The InnerProvider getter, GetSigner, Sign and Verify pass the instance and their
/// arguments to Dispatcher2.Invoke and cast the result, with Verify unboxing it to bool.
/// </summary>
sealed class SignatureProviderAdapter
{
    private Flags _flags;
    private AsymmetricKey _innerProvider;

    public AsymmetricKey InnerProvider
    {
        get { return (AsymmetricKey)Dispatcher2.Invoke("\uE1C9", new object[] { this }); }
    }

    public SignatureProviderAdapter(AsymmetricKey innerProvider)
    {
        _flags = new Flags();
        _innerProvider = innerProvider;
    }

    public SignerHandle GetSigner()
    {
        return (SignerHandle)Dispatcher2.Invoke("\uE1CA", new object[] { this });
    }

    public byte[] Sign(string name, byte[] data)
    {
        return (byte[])Dispatcher2.Invoke("\uE1CB", new object[] { this, name, data });
    }

    public bool Verify(string name, byte[] data, byte[] signature)
    {
        return (bool)Dispatcher2.Invoke("\uE1CC", new object[] { this, name, data, signature });
    }
}
