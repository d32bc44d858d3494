/*
 * Holds curve parameters, a forward result, one or two encoded texts and raw bytes as an
 * expression node, filled either by parsing a node collection or from values passed in directly.
 * The parsing constructor checks a header entry, then reuses ready-built ChainedLink and
 * ValuePair2 entries or builds them from raw sub-collections. Every property, GetRawBytes and
 * BuildDescriptor hand this instance to Dispatcher2.Invoke under its own key and cast the result.
 */
using System;

internal sealed class KeyBuilder : ExprBase
{
    private LinkSource _source;
    private CurveParameters _curve;
    private ForwardResult _forward;
    private EncodedText _primaryText;
    private EncodedText _secondaryText;
    private byte[] _rawBytes;

    public KeyBuilder(NodeCollectionBase nodes)
    {
        // A missing header, a header of another node type, or one whose Value differs from
        // EncodedText.HeaderTag throws ArgumentException before any field is set.
        ChildRef header = nodes[IntConstants.Mask(0)] as ChildRef;
        if (header == null || !header.Value.Equals(EncodedText.HeaderTag))
            throw new ArgumentException(StringDecoder.DecodeString("", 60372));

        ChainedLink link = null;

        // The link entry may already be a ChainedLink; otherwise it is built from two
        // sub-collections, the one at Mask(1) and the one at Mask(2).
        if (nodes[IntConstants.Mask(2)] is ChainedLink)
            link = (ChainedLink)nodes[IntConstants.Mask(2)];
        else
            link = new ChainedLink(new LinkSource((NodeCollectionBase)nodes[IntConstants.Mask(1)]), (NodeCollectionBase)nodes[IntConstants.Mask(2)]);

        _curve = link.Parameters;

        // This must run after _curve is set, because the fallback ValuePair2 is built from that
        // curve.
        if (nodes[IntConstants.Mask(3)] is ValuePair2)
            _forward = ((ValuePair2)nodes[IntConstants.Mask(3)]).Result;
        else
            _forward = new ValuePair2(_curve, (ExprRef)nodes[IntConstants.Mask(3)]).Result;

        // The hard cast throws InvalidCastException if this entry is not a ChildRef.
        _primaryText = ((ChildRef)nodes[IntConstants.Mask(5)]).Value;
        _rawBytes = link.GetRawBytes();

        // Only a collection of this exact count supplies the secondary text; any other count
        // leaves it null.
        if (nodes.Count == IntConstants.Mask(32))
            _secondaryText = ((ChildRef)nodes[IntConstants.Mask(9)]).Value;
    }

    public KeyBuilder(CurveParameters curve, ForwardResult forward, EncodedText primaryText, EncodedText secondaryText)
        : this(curve, forward, primaryText, secondaryText, null)
    {
    }

    public KeyBuilder(CurveParameters curve, ForwardResult forward, EncodedText primaryText, EncodedText secondaryText, byte[] rawBytes)
    {
        _curve = curve;
        _forward = forward;
        _primaryText = primaryText;
        _secondaryText = secondaryText;
        _rawBytes = rawBytes;

        // Only KeyPair and Descriptor curves produce a LinkSource; any other curve type leaves
        // _source null.
        if (curve is KeyPair)
        {
            _source = new LinkSource(((KeyPair)curve).Data);
        }
        else if (curve is Descriptor)
        {
            Descriptor descriptor = (Descriptor)curve;
            _source = new LinkSource(descriptor.Value1, descriptor.Value2, descriptor.Value3, descriptor.Value4);
        }
    }

    public CurveParameters PrimaryValue
    {
        get
        {
            // The getter passes a one-element argument array holding this instance; a dispatcher
            // result of another type makes the cast throw InvalidCastException.
            string key = "\uE6A2";
            object[] args = new object[1];
            args[0] = this;
            return (CurveParameters)Dispatcher2.Invoke(key, args);
        }
    }

    public ForwardResult SecondaryValue
    {
        get
        {
            string key = "\uE6A3";
            object[] args = new object[1];
            args[0] = this;
            return (ForwardResult)Dispatcher2.Invoke(key, args);
        }
    }

    public EncodedText TertiaryValue
    {
        get
        {
            string key = "\uE6A4";
            object[] args = new object[1];
            args[0] = this;
            return (EncodedText)Dispatcher2.Invoke(key, args);
        }
    }

    public EncodedText QuaternaryValue
    {
        get
        {
            string key = "\uE6A5";
            object[] args = new object[1];
            args[0] = this;
            return (EncodedText)Dispatcher2.Invoke(key, args);
        }
    }

    public byte[] GetRawBytes()
    {
        string key = "\uE6A6";
        object[] args = new object[1];
        args[0] = this;
        return (byte[])Dispatcher2.Invoke(key, args);
    }

    public override ExprResult BuildDescriptor()
    {
        string key = "\uE6A7";
        object[] args = new object[1];
        args[0] = this;
        return (ExprResult)Dispatcher2.Invoke(key, args);
    }
}
