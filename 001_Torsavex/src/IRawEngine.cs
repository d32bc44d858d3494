/// <summary>
/// Contract for a directional engine. Start sets the direction and parameters. Encode and Transform
/// process input in steps, either into a new array or into a caller's buffer at an offset. The
/// Finish overloads end the processing, with or without final input, and Reset prepares the engine
/// for reuse.
/// </summary>
internal interface IRawEngine
{
    string Identifier { get; }

    void Start(bool forEncryption, CipherParameters2 parameters);

    int GetLength();

    int Skip(int length);

    int Seek(int length);

    byte[] Encode(byte input);

    int Encode(byte input, byte[] output, int outputOffset);

    byte[] Transform(byte[] input);

    byte[] Transform(byte[] input, int offset, int length);

    int Transform(byte[] input, byte[] output, int outputOffset);

    int Transform(byte[] input, int offset, int length, byte[] output, int outputOffset);

    byte[] Finish();

    byte[] Finish(byte[] input);

    byte[] Finish(byte[] input, int offset, int length);

    int Finish(byte[] output, int outputOffset);

    int Finish(byte[] input, byte[] output, int outputOffset);

    int Finish(byte[] input, int offset, int length, byte[] output, int outputOffset);

    void Reset();
}
