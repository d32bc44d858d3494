/// <summary>
/// Contract for a signing or verifying operation: call Init, feed bytes with WriteByte or Write,
/// then call Finish or Verify, and call Reset before reuse.
/// </summary>
internal interface IBufferDigest
{
    string Algorithm { get; }

    void Init(bool forSigning, CipherParameters2 parameters);

    void WriteByte(byte input);

    void Write(byte[] input, int offset, int length);

    byte[] Finish();

    bool Verify(byte[] signature);

    void Reset();
}
