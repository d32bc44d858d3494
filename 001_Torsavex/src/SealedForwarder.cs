/// <summary>
/// Sealed subclass of ForwardingBase that passes its constructor arguments unchanged to the base.
/// </summary>
sealed class SealedForwarder : ForwardingBase
{
    public SealedForwarder(int value,
        NodeEnumerable nodes)
        : base(value, nodes)
    { }
}
