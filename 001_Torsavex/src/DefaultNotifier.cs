/// <summary>
/// A Sequence subclass that hands its static setup and its OnNotify work to Dispatcher2.Invoke,
/// keyed by string.
/// </summary>
internal sealed class DefaultNotifier : Sequence
{
    public static readonly DefaultNotifier Instance;

    static DefaultNotifier()
    {
        // Runs once, before the type's first use.
        Dispatcher2.Invoke("\uE5CB", new object[0]);
    }

    public DefaultNotifier()
    {
    }

    internal DefaultNotifier(NodeEnumerable nodes, bool flag)
        : base(nodes, flag)
    {
    }

    internal override void OnNotify(ObjectWriterBase writer)
    {
        Dispatcher2.Invoke("\uE5CA", new object[] { this, writer });
    }
}
