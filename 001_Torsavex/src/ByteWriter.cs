/// <summary>
/// Offers four write operations that each box the instance and their arguments into an object array
/// and forward them to the shared call dispatcher under a separate fixed key, with the instance
/// first.
/// </summary>
internal sealed class ByteWriter : WriterBase
{
    private byte pending;
    private byte[] buffer;
    private byte marker;

    public void WriteBytes(byte[] data)
    {
        CallDispatcher.Dispatch("\uE479", new object[] { this, data });
    }

    public void WriteLong(long value)
    {
        CallDispatcher.Dispatch("\uE47A", new object[] { this, value });
    }

    public void WriteBlock(byte[] data)
    {
        CallDispatcher.Dispatch("\uE47B", new object[] { this, data });
    }

    public void WriteBlockRange(byte[] data, int offset, int length)
    {
        // No range check on offset and length happens before the dispatch.
        CallDispatcher.Dispatch("\uE47C", new object[] { this, data, offset, length });
    }
}
