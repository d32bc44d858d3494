/// <summary>
/// Has the same member layout as PartitionReader but forwards to its own set of dispatcher keys. It
/// also holds a NamedSymbol field beside the callback.
/// </summary>
internal sealed class RangeReader : ReaderBase
{
    private NamedSymbol symbol;
    private Callback callback;

    public string Description
    {
        get { return (string)CallDispatcher.Dispatch("\uE494", new object[] { this }); }
    }

    /// <summary>
    /// The direction flag is boxed as a bool and sent along with the BlobBase parameter object.
    /// </summary>
    public void Initialize(bool forReading, BlobBase parameters)
    {
        CallDispatcher.Dispatch("\uE495", new object[] { this, forReading, parameters });
    }

    public ByteSource[] Partition(byte[] data)
    {
        return (ByteSource[])CallDispatcher.Dispatch("\uE496", new object[] { this, data });
    }

    /// <summary>
    /// The bool cast unboxes the result, so a null or non-bool result throws instead of reading as
    /// false.
    /// </summary>
    public bool Matches(byte[] data, ByteSource first, ByteSource second)
    {
        return (bool)CallDispatcher.Dispatch("\uE497", new object[] { this, data, first, second });
    }

    private ByteSource Extract(ByteSource source, byte[] data)
    {
        return (ByteSource)CallDispatcher.Dispatch("\uE498", new object[] { this, source, data });
    }

    /// <summary>
    /// Nothing is assigned here, so both symbol and callback are still null after construction.
    /// </summary>
    public RangeReader()
    {
    }
}
