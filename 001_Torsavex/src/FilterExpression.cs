/// <summary>
/// Wraps one expression node collection, either given directly or built from an EncodedText,
/// optionally with value and payload relays. Its getters and Simplify route the instance through
/// Dispatcher2.Invoke and cast what comes back.
/// </summary>
internal sealed class FilterExpression : ExprBase {
    private readonly NodeCollectionBase expression;
    /// <summary>
    /// Stores the given collection as it is and throws ArgumentNullException when it is null.
    /// </summary>
    public FilterExpression(NodeCollectionBase items) {
        if (items == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString("", 61725));
        }
        expression = items;
    }
    public FilterExpression(EncodedText source) {
        if (source == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString("", 60683));
        }
        // The node list pairs a ChildRef with a ValueNode holding the result of source.cc().
        ExprBase[] items = new ExprBase[IntConstants.Mask(2)];
        items[IntConstants.Mask(0)] = new ChildRef(IntConstants.Mask(1));
        items[IntConstants.Mask(1)] = new ValueNode(source.cc());
        expression = new ExpressionList(items);
    }
    /// <summary>
    /// Passes a null payload, so only the value relay can be added.
    /// </summary>
    public FilterExpression(EncodedText source, ExprBase value) : this(source, null, value) {
    }
    public FilterExpression(EncodedText source, Payload payload, ExprBase value) {
        if (source == null) {
            throw new System.ArgumentNullException(StringDecoder.DecodeString("", 60683));
        }
        ExprBase[] items = new ExprBase[IntConstants.Mask(2)];
        items[IntConstants.Mask(0)] = new ChildRef(IntConstants.Mask(1));
        items[IntConstants.Mask(1)] = new ValueNode(source.cc());
        NodeEnumerable nodes = new NodeEnumerable(items);
        // Each relay is appended only when its argument is non-null; the value relay goes in
        // before the payload relay, and the two use different index constants.
        if (value != null) {
            ExprBase[] valueRelays = new ExprBase[IntConstants.Mask(1)];
            valueRelays[IntConstants.Mask(0)] = new MessageRelay(IntConstants.Mask(1) != 0, IntConstants.Mask(0), value);
            nodes.biwkvfrcvyegatfngodgenuxiopvjf(valueRelays);
        }
        if (payload != null) {
            ExprBase[] payloadRelays = new ExprBase[IntConstants.Mask(1)];
            payloadRelays[IntConstants.Mask(0)] = new MessageRelay(IntConstants.Mask(1) != 0, IntConstants.Mask(1), payload);
            nodes.biwkvfrcvyegatfngodgenuxiopvjf(payloadRelays);
        }
        expression = new ExpressionList(nodes);
    }
    /// <summary>
    /// Each accessor passes this as the sole argument under its own key; the cast throws if the
    /// dispatched result is of another type.
    /// </summary>
    public EncodedText GetSource() {
        string o = "\uE6F0";
        object[] a = new object[1];
        a[0] = this;
        return (EncodedText)Dispatcher2.Invoke(o, a);
    }
    public Payload GetLeft() {
        string o = "\uE6F1";
        object[] a = new object[1];
        a[0] = this;
        return (Payload)Dispatcher2.Invoke(o, a);
    }
    public ExprResult GetMatch() {
        string o = "\uE6F2";
        object[] a = new object[1];
        a[0] = this;
        return (ExprResult)Dispatcher2.Invoke(o, a);
    }
    private ExprResult GetResultAt(int index) {
        string o = "\uE6F3";
        object[] a = new object[2];
        a[0] = this;
        // The index is boxed as the second argument.
        a[1] = index;
        return (ExprResult)Dispatcher2.Invoke(o, a);
    }
    /// <summary>
    /// Simplification is handed to the dispatcher like the accessors rather than computed here.
    /// </summary>
    public override ExprResult Simplify() {
        string o = "\uE6F4";
        object[] a = new object[1];
        a[0] = this;
        return (ExprResult)Dispatcher2.Invoke(o, a);
    }
}
