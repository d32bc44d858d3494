/// <summary>
/// Wraps a BlobBase and a Callback. The constructor throws ArgumentNullException if either is null,
/// and both checks build the message from identical GetString arguments. It then stores both
/// values. Provider and Content are read through CallDispatcher.Invoke.
/// </summary>
internal sealed class ResolverPair : BlobBase
{
  private readonly BlobBase content;
  private readonly Callback provider;

  public ResolverPair(BlobBase content, Callback provider)
  {
    if (content == null)
      throw new global::System.ArgumentNullException(MessageResolver.GetString("", 61868));
    if (provider == null)
      throw new global::System.ArgumentNullException(MessageResolver.GetString("", 61868));
    this.content = content;
    this.provider = provider;
  }

  public Callback Provider
  {
    get
    {
      return (Callback) CallDispatcher.Invoke("\uE4BD", (object) this);
    }
  }

  public BlobBase Content
  {
    get
    {
      return (BlobBase) CallDispatcher.Invoke("\uE4BE", (object) this);
    }
  }
}
