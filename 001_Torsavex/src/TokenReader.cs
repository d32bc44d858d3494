/*
 * Reads values from the TextReader passed to the base class. ReadValue, and the three private
 * readers that take a KeyHandle, all go through Dispatcher2.Invoke with this reader as the first
 * argument.
 */
using System.IO;

internal sealed class TokenReader : TokenReaderBase
{
    public TokenReader(TextReader reader) : base(reader)
    {
    }

    public object ReadValue()
    {
        return Dispatcher2.Invoke("\uE066", new object[] { this });
    }

    private ComparableBase ReadPrimaryKey(KeyHandle handle)
    {
        return (ComparableBase)Dispatcher2.Invoke("\uE067", new object[] { this, handle });
    }

    private ComparableBase ReadSecondaryKey(KeyHandle handle)
    {
        return (ComparableBase)Dispatcher2.Invoke("\uE068", new object[] { this, handle });
    }

    /// <summary>
    /// Unlike the two readers above, this returns an untyped object.
    /// </summary>
    private object ReadKeyObject(KeyHandle handle)
    {
        return Dispatcher2.Invoke("\uE069", new object[] { this, handle });
    }
}
