/// <summary>
/// Holds two ByteSource values and passes a flag to BoundedRangeBase. The constructor throws
/// ArgumentNullException when either value is null. It throws ArgumentException when a value's Sign
/// is not above the number from ResourceLookup3.GetInt(0), and only then stores both. The Start and
/// End getters, Equals and GetHashCode return what CallDispatcher.Invoke gives for their own key
/// and this instance.
/// </summary>
internal class BoundedRange : BoundedRangeBase
{
  private readonly ByteSource start;
  private readonly ByteSource end;

  public BoundedRange(bool flag, ByteSource start, ByteSource end)
    : base(flag)
  {
    if (start == null)
      throw new global::System.ArgumentNullException(MessageResolver.GetString("", 61183));
    if (end == null)
      throw new global::System.ArgumentNullException(MessageResolver.GetString("", 59375));
    if (start.Sign <= ResourceLookup3.GetInt(0))
      throw new global::System.ArgumentException(MessageResolver.GetString("", 61117), MessageResolver.GetString("", 61183));
    if (end.Sign <= ResourceLookup3.GetInt(0))
      throw new global::System.ArgumentException(MessageResolver.GetString("", 59014), MessageResolver.GetString("", 59375));
    this.start = start;
    this.end = end;
  }

  public ByteSource Start
  {
    get
    {
      return (ByteSource) CallDispatcher.Invoke("\uE4B0", (object) this);
    }
  }

  public ByteSource End
  {
    get
    {
      return (ByteSource) CallDispatcher.Invoke("\uE4B1", (object) this);
    }
  }

  public override bool Equals(object obj)
  {
    return (bool) CallDispatcher.Invoke("\uE4B2", (object) this, obj);
  }

  public override int GetHashCode()
  {
    return (int) CallDispatcher.Invoke("\uE4B3", (object) this);
  }
}
