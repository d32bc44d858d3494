/// <summary>
/// Passes a callback and head.Value.Length to ChainBase, so a null head throws
/// NullReferenceException before it is stored. Head and Parameters are read through
/// CallDispatcher.Invoke.
/// </summary>
internal sealed class ChainedResolver : ChainBase
{
  private readonly KeyPair head;
  private readonly KeyParameters parameters;

  public ChainedResolver(KeyPair head, Callback callback)
    : base(callback, head.Value.Length)
  {
    this.head = head;
  }

  public KeyPair Head
  {
    get
    {
      return (KeyPair) CallDispatcher.Invoke("\uE4C7", (object) this);
    }
  }

  public KeyParameters Parameters
  {
    get
    {
      return (KeyParameters) CallDispatcher.Invoke("\uE4C8", (object) this);
    }
  }
}
