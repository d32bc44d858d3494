/// <summary>
/// Every member forwards to the shared call dispatcher under its own fixed key, with the instance
/// first and the arguments after it. The dispatcher's object result is cast back to the declared
/// return type.
/// </summary>
internal sealed class PartitionReader : ReaderBase
{
    private Callback callback;

    public string Description
    {
        get { return (string)CallDispatcher.Dispatch("\uE486", new object[] { this }); }
    }

    public void Initialize(bool forReading, BlobBase parameters)
    {
        CallDispatcher.Dispatch("\uE487", new object[] { this, forReading, parameters });
    }

    public ByteSource[] Partition(byte[] data)
    {
        return (ByteSource[])CallDispatcher.Dispatch("\uE488", new object[] { this, data });
    }

    /// <summary>
    /// The bool cast unboxes the result, so a null result throws NullReferenceException and a
    /// non-bool result throws InvalidCastException.
    /// </summary>
    public bool Matches(byte[] data, ByteSource first, ByteSource second)
    {
        return (bool)CallDispatcher.Dispatch("\uE489", new object[] { this, data, first, second });
    }

    /// <summary>
    /// The private helper takes the same dispatcher path with a ByteSource and the data array.
    /// </summary>
    private ByteSource Extract(ByteSource source, byte[] data)
    {
        return (ByteSource)CallDispatcher.Dispatch("\uE48A", new object[] { this, source, data });
    }

    /// <summary>
    /// Nothing is assigned here, so the callback field is still null after construction.
    /// </summary>
    public PartitionReader()
    {
    }
}
