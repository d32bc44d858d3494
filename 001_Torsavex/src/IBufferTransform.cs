/// <summary>
/// Contract for a transform that is initialized for one direction and then applied to byte ranges
/// by ProcessBytes.
/// </summary>
internal interface IBufferTransform
{
    string Tag { get; }

    void Initialize(bool forEncryption, CipherParameters2 parameters);

    int GetSize();

    int GetOutputSize();

    byte[] ProcessBytes(byte[] input, int offset, int length);
}
