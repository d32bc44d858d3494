/// <summary>
/// Contract that, once initialized, produces ByteBuffer values from a message through Wrap and
/// checks a message against two buffers through Unwrap.
/// </summary>
internal interface IKeyWrapper
{
    string Name { get; }

    void Initialize(bool forSigning, CipherParameters2 parameters);

    ByteBuffer[] Wrap(byte[] message);

    bool Unwrap(byte[] message, ByteBuffer first, ByteBuffer second);
}
