/*
 * Holds four required values and an optional byte array, set through a chain of constructors in
 * which each adds one argument and the last does all checks and assignments. Every accessor, the
 * equality check and the hash code do no work here: each passes a key string and the instance to
 * Dispatcher2.Invoke and casts the returned object to its own type.
 */
using System;

internal sealed class EcPoint
{
    internal CurveParameters Header;
    internal byte[] Body;
    internal ForwardResult Footer;
    internal EncodedText Seal;
    internal EncodedText Token;

    /// <summary>
    /// Supplies EncodedText.gonpygadmuhsqwmpxnfyulbxdcqobp as the token for callers that omit it.
    /// </summary>
    public EcPoint(CurveParameters header, ForwardResult footer, EncodedText seal)
        : this(header, footer, seal, EncodedText.gonpygadmuhsqwmpxnfyulbxdcqobp)
    {
    }

    /// <summary>
    /// Supplies null for body, which the full constructor accepts without a check.
    /// </summary>
    public EcPoint(CurveParameters header, ForwardResult footer, EncodedText seal, EncodedText token)
        : this(header, footer, seal, token, null)
    {
    }

    public EcPoint(CurveParameters header, ForwardResult footer, EncodedText seal, EncodedText token, byte[] body)
    {
        // Throws ArgumentNullException on the first null required argument, before any field is
        // assigned.
        if (header == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 62665));
        }
        if (footer == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 57927));
        }
        if (seal == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 60288));
        }
        if (token == null)
        {
            throw new ArgumentNullException(StringDecoder.Get("", 59432));
        }
        Header = header;
        Footer = footer;
        Seal = seal;
        Token = token;
        // Body is the only argument not checked for null, and it is stored as returned by
        // ByteConverter.cv.
        Body = ByteConverter.cv(body);
    }

    public CurveParameters Parameters
    {
        // If Invoke returns another type, this cast throws InvalidCastException.
        get { return (CurveParameters)Dispatcher2.Invoke("\uE4D5", new object[] { this }); }
    }

    public ForwardResult Result
    {
        get { return (ForwardResult)Dispatcher2.Invoke("\uE4D6", new object[] { this }); }
    }

    public EncodedText SealValue
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4D7", new object[] { this }); }
    }

    public EncodedText TagHandle
    {
        get { return (EncodedText)Dispatcher2.Invoke("\uE4D8", new object[] { this }); }
    }

    public byte[] GetBody()
    {
        return (byte[])Dispatcher2.Invoke("\uE4D9", new object[] { this });
    }

    public override bool Equals(object obj)
    {
        // obj is forwarded as given, null included; if Invoke returns null, the unboxing cast to
        // bool throws.
        return (bool)Dispatcher2.Invoke("\uE4DA", new object[] { this, obj });
    }

    protected bool EqualsPoint(EcPoint other)
    {
        return (bool)Dispatcher2.Invoke("\uE4DB", new object[] { this, other });
    }

    public override int GetHashCode()
    {
        return (int)Dispatcher2.Invoke("\uE4DC", new object[] { this });
    }
}
