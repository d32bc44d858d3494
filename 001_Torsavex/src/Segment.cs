/// <summary>
/// Pairs a ByteSource with a length and passes the callback and start offset to ChainBase. Its
/// accessors, equality and hash code each go through the shared call dispatcher.
/// </summary>
internal sealed class Segment : ChainBase
{
    private readonly ByteSource source;
    private readonly int length;

    /// <summary>
    /// The base constructor runs first with callback and start, then source and length are stored
    /// as given, so null or negative values pass through here.
    /// </summary>
    public Segment(ByteSource source, Callback callback, int start, int length)
        : base(callback, start)
    {
        this.source = source;
        this.length = length;
    }

    public ByteSource Handle
    {
        get { return (ByteSource)CallDispatcher.Dispatch("\uE4AC", new object[] { this }); }
    }

    public int Length
    {
        get { return (int)CallDispatcher.Dispatch("\uE4AD", new object[] { this }); }
    }

    public override bool Equals(object obj)
    {
        return (bool)CallDispatcher.Dispatch("\uE4AE", new object[] { this, obj });
    }

    /// <summary>
    /// Hash-based collections need this dispatched hash to agree with the dispatched Equals above.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)CallDispatcher.Dispatch("\uE4AF", new object[] { this });
    }
}
