/// <summary>
/// Contract for a block-based engine: it is set up for one direction, ProcessBlock handles one
/// block per call, and Flush is a separate step.
/// </summary>
internal interface IStreamEngine
{
    string Name { get; }

    void Setup(bool forEncryption, CipherParameters2 parameters);

    int GetBlockSize();

    bool IsEnabled { get; }

    int ProcessBlock(byte[] input, int inputOffset, byte[] output, int outputOffset);

    void Flush();
}
