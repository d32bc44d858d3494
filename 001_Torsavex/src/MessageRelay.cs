/// <summary>
/// Relay whose constructors only pass their arguments to RelayBase, and which hands each dispatched
/// message to Dispatcher2.Invoke.
/// </summary>
internal class MessageRelay : RelayBase
{
    public MessageRelay(int code, ExprBase expression) : base(code, expression)
    {
    }

    public MessageRelay(bool flag, int code, ExprBase expression) : base(flag, code, expression)
    {
    }

    internal override void DispatchMessage(ObjectWriterBase message)
    {
        // The relay itself goes first in the argument array, followed by the message.
        Dispatcher2.Invoke("\uE63A", new object[] { this, message });
    }
}
