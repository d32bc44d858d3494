/// <summary>
/// Holds an ITransform, a ReaderBase and a direction flag behind a label, a configure step,
/// single-byte and range writes, a read, a verify and a reset. Each is forwarded with the instance
/// and its arguments to the shared call dispatcher under a separate fixed key. The private Combine
/// and Split helpers use the same path with ByteSource values.
/// </summary>
internal sealed class StreamTransform : TransformBase
{
    private readonly ITransform transform;
    private readonly ReaderBase reader;
    private bool forWriting;

    public string Label
    {
        get { return (string)CallDispatcher.Dispatch("\uE47D", new object[] { this }); }
    }

    /// <summary>
    /// The parameter shares its name with the forWriting field, so inside this method it shadows
    /// the field unless qualified with this.
    /// </summary>
    public void Configure(bool forWriting, BlobBase parameters)
    {
        CallDispatcher.Dispatch("\uE47E", new object[] { this, forWriting, parameters });
    }

    /// <summary>
    /// The byte is boxed on each call, so writing byte by byte allocates once per byte; WriteRange
    /// sends a whole range in one call.
    /// </summary>
    public void WriteByte(byte value)
    {
        CallDispatcher.Dispatch("\uE47F", new object[] { this, value });
    }

    public void WriteRange(byte[] data, int offset, int length)
    {
        CallDispatcher.Dispatch("\uE480", new object[] { this, data, offset, length });
    }

    public byte[] ReadBytes()
    {
        return (byte[])CallDispatcher.Dispatch("\uE481", new object[] { this });
    }

    /// <summary>
    /// The result is unboxed, so a null result throws rather than counting as a failed check.
    /// </summary>
    public bool Verify(byte[] expected)
    {
        return (bool)CallDispatcher.Dispatch("\uE482", new object[] { this, expected });
    }

    public void Reset()
    {
        CallDispatcher.Dispatch("\uE483", new object[] { this });
    }

    private byte[] Combine(ByteSource first, ByteSource second)
    {
        return (byte[])CallDispatcher.Dispatch("\uE484", new object[] { this, first, second });
    }

    private ByteSource[] Split(byte[] data)
    {
        return (ByteSource[])CallDispatcher.Dispatch("\uE485", new object[] { this, data });
    }
}
