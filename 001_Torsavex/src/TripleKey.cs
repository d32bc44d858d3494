/// <summary>
/// Holds three ByteSource parts and exposes them, together with equality and hashing, through the
/// shared call dispatcher under separate fixed keys.
/// </summary>
internal sealed class TripleKey : BlobBase
{
    private readonly ByteSource first;
    private readonly ByteSource second;
    private readonly ByteSource third;

    public ByteSource First
    {
        get { return (ByteSource)CallDispatcher.Dispatch("\uE49D", new object[] { this }); }
    }

    public ByteSource Second
    {
        get { return (ByteSource)CallDispatcher.Dispatch("\uE49E", new object[] { this }); }
    }

    public ByteSource Third
    {
        get { return (ByteSource)CallDispatcher.Dispatch("\uE49F", new object[] { this }); }
    }

    /// <summary>
    /// Equals accepts any object, while MatchesOther takes a TripleKey; both route to the
    /// dispatcher, so the comparison rule sits behind their keys.
    /// </summary>
    public override bool Equals(object obj)
    {
        return (bool)CallDispatcher.Dispatch("\uE4A0", new object[] { this, obj });
    }

    protected bool MatchesOther(TripleKey other)
    {
        return (bool)CallDispatcher.Dispatch("\uE4A1", new object[] { this, other });
    }

    /// <summary>
    /// Instances used as dictionary keys depend on this dispatched hash staying consistent with the
    /// dispatched Equals.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)CallDispatcher.Dispatch("\uE4A2", new object[] { this });
    }
}
