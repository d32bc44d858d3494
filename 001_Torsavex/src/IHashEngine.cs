/// <summary>
/// Contract for an incremental engine: bytes are fed in, Finish writes into an output array at an
/// offset, and Reset allows reuse.
/// </summary>
internal interface IHashEngine
{
    string Name { get; }

    int GetSize();

    int GetOutputSize();

    void WriteByte(byte input);

    void Write(byte[] input, int offset, int length);

    int Finish(byte[] output, int outputOffset);

    void Reset();
}
