/*
 * Holds a Segment expression made of a start and an end EncodedText, plus a shared base whose
 * static constructor makes one call to Dispatcher2. A Segment is built either from two checked
 * values or, privately, from a node collection whose first two items are unwrapped through
 * ChildRef. Wrap, Start, End and Describe each pass a key string and an argument array to
 * Dispatcher2.Invoke and cast the object it returns.
 */
using System;

internal abstract class SharedBase
{
    //Fields
    public static readonly KeyAlgorithm Default;

    // Methods
    protected SharedBase()
    {
    }

    /// <summary>
    /// Runs once, before the first instance is created or static member is read, and passes an
    /// empty argument array.
    /// </summary>
    static SharedBase()
    {
        string ss = "\uE6BD";
        object[] oo = { };
        Dispatcher2.Invoke(ss, oo);
    }
}

sealed class Segment : ExprBase
{
    //Fields
    private EncodedText p_start;
    private EncodedText p_end;

    // Methods
    public static Segment Wrap(object value)
    {
        // The dispatcher's result is cast to Segment, so an object of another type throws
        // InvalidCastException.
        string ss = "\uE6BE";
        object[] oo = { value };
        return (Segment)Dispatcher2.Invoke(ss, oo);
    }

    public Segment(EncodedText start, EncodedText end)
    {
        // Nulls are rejected before the range checks, so Value is never read through a null
        // reference.
        if (start == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString("", 58012));
        }
        if (end == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString("", 61162));
        }
        // Only a Value strictly greater than IntConstants.Mask(0) is accepted; the same decoded
        // parameter name serves both of start's exceptions.
        if (start.Value <= IntConstants.Mask(0))
        {
            throw new ArgumentException(StringDecoder.DecodeString("", 62665), StringDecoder.DecodeString("", 58012));
        }
        if (end.Value <= IntConstants.Mask(0))
        {
            throw new ArgumentException(StringDecoder.DecodeString("", 57517), StringDecoder.DecodeString("", 61162));
        }
        this.p_start = start;
        this.p_end = end;
    }

    private Segment(NodeCollectionBase array)
    {
        // The actual Length is appended to the message when the count differs from
        // IntConstants.Mask(2).
        if (array.Length != IntConstants.Mask(2))
        {
            throw new ArgumentException(StringDecoder.DecodeString("", 59230) + array.Length);
        }
        this.p_start = ChildRef.Wrap(array[IntConstants.Mask(0)]).Value;
        this.p_end = ChildRef.Wrap(array[IntConstants.Mask(1)]).Value;
    }

    // Properties
    public EncodedText Start
    {
        get
        {
            string ss = "\uE6BF";
            object[] oo = { this };
            return (EncodedText)Dispatcher2.Invoke(ss, oo);
        }
    }

    public EncodedText End
    {
        get
        {
            string ss = "\uE6C0";
            object[] oo = { this };
            return (EncodedText)Dispatcher2.Invoke(ss, oo);
        }
    }

    public override ExprResult Describe()
    {
        string ss = "\uE6C1";
        object[] oo = { this };
        return (ExprResult)Dispatcher2.Invoke(ss, oo);
    }
}
