/// <summary>
/// Holds two required KeyAlgorithm values and an optional third, and evaluates by handing the whole
/// instance to Dispatcher2.Invoke and casting its result to ExprResult.
/// </summary>
internal sealed class CompositeHandler : ExprBase
{
    private KeyAlgorithm first;
    private KeyAlgorithm second;
    private KeyAlgorithm third;

    /// <summary>
    /// Chains to the three-argument constructor with third left null, since only first and second
    /// are required.
    /// </summary>
    public CompositeHandler(KeyAlgorithm first, KeyAlgorithm second)
        : this(first, second, null)
    {
    }

    public CompositeHandler(KeyAlgorithm first, KeyAlgorithm second, KeyAlgorithm third)
    {
        if (first == null)
        {
            throw new global::System.ArgumentNullException(StringDecoder.Get("", 61330));
        }
        if (second == null)
        {
            throw new global::System.ArgumentNullException(StringDecoder.Get("", 61235));
        }
        this.first = first;
        this.second = second;
        this.third = third;
    }

    public override ExprResult yprttqnymnxbseyeepwnecgqiycmfh()
    {
        // A null return passes the cast, but any other object that is not an ExprResult throws
        // InvalidCastException.
        return (ExprResult)Dispatcher2.Invoke("\uE755", new object[]
        {
            this
        });
    }
}
