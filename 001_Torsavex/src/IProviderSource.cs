/// <summary>
/// Source that is attached to a RandomSource and fills byte buffers, either from an offset or in
/// full.
/// </summary>
internal interface IProviderSource
{
    void Attach(RandomSource random);

    string Label { get; }

    int Read(byte[] buffer, int offset);

    int ReadFully(byte[] buffer);
}
