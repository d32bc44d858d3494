/// <summary>
/// Contract for a sink that accepts whole byte arrays, byte ranges or long values.
/// </summary>
internal interface IDataSink
{
    void Update(byte[] data);

    void Update(long value);

    void Write(byte[] data);

    void Write(byte[] data, int offset, int length);
}
