/// <summary>
/// Extends BoundedRange with six more ByteSource values. The base constructor runs first on start
/// and end, with a flag that is true when ResourceLookup3.GetInt(1) is non-zero, so a bad start or
/// end throws before the other six are checked. Alpha through zeta then go, in that order, to
/// CheckValue with two resolved strings each. CheckValue hands the value and both strings to
/// CallDispatcher.Invoke, so that call decides what is rejected. The fields are assigned only after
/// all six checks return. Every getter, Equals and GetHashCode returns whatever
/// CallDispatcher.Invoke gives for its own key.
/// </summary>
internal sealed class RangeCollection : BoundedRange
{
  private readonly ByteSource alpha;
  private readonly ByteSource beta;
  private readonly ByteSource gamma;
  private readonly ByteSource delta;
  private readonly ByteSource epsilon;
  private readonly ByteSource zeta;

  public RangeCollection(ByteSource start, ByteSource alpha, ByteSource end, ByteSource beta, ByteSource gamma, ByteSource delta, ByteSource epsilon, ByteSource zeta)
    : base(ResourceLookup3.GetInt(1) != 0, start, end)
  {
    CheckValue(alpha, MessageResolver.GetString("", 58899), MessageResolver.GetString("", 59375));
    CheckValue(beta, MessageResolver.GetString("", 63546), MessageResolver.GetString("", 62130));
    CheckValue(gamma, MessageResolver.GetString("", 62178), MessageResolver.GetString("", 61146));
    CheckValue(delta, MessageResolver.GetString("", 58896), MessageResolver.GetString("", 58720));
    CheckValue(epsilon, MessageResolver.GetString("", 61693), MessageResolver.GetString("", 62764));
    CheckValue(zeta, MessageResolver.GetString("", 59593), MessageResolver.GetString("", 62207));
    this.alpha = alpha;
    this.beta = beta;
    this.gamma = gamma;
    this.delta = delta;
    this.epsilon = epsilon;
    this.zeta = zeta;
  }

  public ByteSource Alpha
  {
    get
    {
      return (ByteSource) CallDispatcher.Invoke("\uE4B4", (object) this);
    }
  }

  public ByteSource Beta
  {
    get
    {
      return (ByteSource) CallDispatcher.Invoke("\uE4B5", (object) this);
    }
  }

  public ByteSource Gamma
  {
    get
    {
      return (ByteSource) CallDispatcher.Invoke("\uE4B6", (object) this);
    }
  }

  public ByteSource Delta
  {
    get
    {
      return (ByteSource) CallDispatcher.Invoke("\uE4B7", (object) this);
    }
  }

  public ByteSource Epsilon
  {
    get
    {
      return (ByteSource) CallDispatcher.Invoke("\uE4B8", (object) this);
    }
  }

  public ByteSource Zeta
  {
    get
    {
      return (ByteSource) CallDispatcher.Invoke("\uE4B9", (object) this);
    }
  }

  public override bool Equals(object obj)
  {
    return (bool) CallDispatcher.Invoke("\uE4BA", (object) this, obj);
  }

  public override int GetHashCode()
  {
    return (int) CallDispatcher.Invoke("\uE4BB", (object) this);
  }

  private static void CheckValue(ByteSource value, string label, string detail)
  {
    CallDispatcher.Invoke("\uE4BC", (object) value, (object) label, (object) detail);
  }
}
