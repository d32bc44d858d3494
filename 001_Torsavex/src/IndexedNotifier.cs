/// <summary>
/// A MessageRelay subclass that forwards DispatchMessage, with itself and the writer, to
/// Dispatcher2.Invoke under a string key.
/// </summary>
internal sealed class IndexedNotifier : MessageRelay
{
    public IndexedNotifier(bool enabled, int index, ExprBase expression)
        : base(enabled, index, expression)
    {
    }

    internal override void DispatchMessage(ObjectWriterBase writer)
    {
        Dispatcher2.Invoke("\uE5CE", new object[] { this, writer });
    }
}
