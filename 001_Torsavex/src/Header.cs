/*
 * Pairs a KeyBlob with a Payload built from an expression, from a raw byte array, or privately
 * from a two-item node collection unwrapped through KeyBlob.Wrap and Payload.Wrap. First, Content,
 * ToEnvelope, Describe and the static Wrap each pass the instance or value to Dispatcher2.Invoke
 * and cast the result.
 */
using System;

sealed class Header : ExprBase
{
    // Fields
    private readonly KeyBlob p_current;
    private readonly Payload p_target;

    // Methods
    public static Header Wrap(object value)
    {
        string ss = "\uE6B8";
        object[] oo = { value };
        return (Header)Dispatcher2.Invoke(ss, oo);
    }

    public Header(KeyBlob current, ExprBase target)
    {
        // The target is wrapped in a new Payload, while current is stored as given without a null
        // check.
        this.p_target = new Payload(target);
        this.p_current = current;
    }

    public Header(KeyBlob current, byte[] master)
    {
        this.p_target = new Payload(master);
        this.p_current = current;
    }

    private Header(NodeCollectionBase array)
    {
        if (array.Length != IntConstants.Mask(2))
        {
            // Unlike the matching check in Segment, this one also supplies a parameter name as the
            // exception's second argument.
            throw new ArgumentException(StringDecoder.DecodeString("", 59230) + array.Length, StringDecoder.DecodeString("", 61725));
        }
        this.p_current = KeyBlob.Wrap(array[IntConstants.Mask(0)]);
        this.p_target = Payload.Wrap(array[IntConstants.Mask(1)]);
    }

    // Properties
    public KeyBlob First
    {
        get
        {
            string ss = "\uE6B9";
            object[] oo = { this };
            return (KeyBlob)Dispatcher2.Invoke(ss, oo);
        }
    }

    public ExprResult ToEnvelope()
    {
        string ss = "\uE6BA";
        object[] oo = { this };
        return (ExprResult)Dispatcher2.Invoke(ss, oo);
    }

    public Payload Content
    {
        get
        {
            string ss = "\uE6BB";
            object[] oo = { this };
            return (Payload)Dispatcher2.Invoke(ss, oo);
        }
    }

    public override ExprResult Describe()
    {
        string ss = "\uE6BC";
        object[] oo = { this };
        return (ExprResult)Dispatcher2.Invoke(ss, oo);
    }
}
