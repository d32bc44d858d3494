/*
 * Maps an ECDsaKeySize value, or the length of a byte array, to a key profile object that holds
 * one elliptic-curve domain and its base point. Each profile constructor builds its curve from
 * table strings, so every factory call constructs and parses a fresh instance. The two
 * length-based lookups use different length tables, so callers must pick the one that matches the
 * kind of bytes they hold.
 */
using System;

internal static class EcdsaProfileFactory
{
    /// <summary>
    /// Each enum value yields a new profile of the matching size; any value outside the five listed
    /// cases, including a cast integer, throws ArgumentException.
    /// </summary>
    public static KeyProfile CreateProfile(Torsavex.Licensing.ECDsaKeySize keySize)
    {
        switch(keySize)
        {
            case Torsavex.Licensing.ECDsaKeySize.KeySize112bit: return new Ecdsa112Profile();
            case Torsavex.Licensing.ECDsaKeySize.KeySize192bit: return new Ecdsa192Profile();
            case Torsavex.Licensing.ECDsaKeySize.KeySize256bit: return new Ecdsa256Profile();
            case Torsavex.Licensing.ECDsaKeySize.KeySize384bit: return new Ecdsa384Profile();
            case Torsavex.Licensing.ECDsaKeySize.KeySize521bit: return new Ecdsa521Profile();
            default: throw new System.ArgumentException(StringTable3.Get(11649));
        }
    }
    
    /// <summary>
    /// Chooses the profile by array length alone; the content is not inspected. For example, a
    /// 65-byte array falls in 64–65 and returns Ecdsa256Profile. A null array throws on the Length
    /// read before any range test.
    /// </summary>
    public static KeyProfile ProfileFromPrimaryBytes(byte[] bytes)
    {
        int length = bytes.Length;
        if((length >= 28) && (length <= 29)) { return new Ecdsa112Profile(); }
        if((length >= 48) && (length <= 49)) { return new Ecdsa192Profile(); }
        if((length >= 64) && (length <= 65)) { return new Ecdsa256Profile(); }
        if((length >= 96) && (length <= 97)) { return new Ecdsa384Profile(); }
        // The 521-bit range is wider (130–133) than the two-value ranges above it, so it accepts
        // four lengths.
        if((length >= 130) && (length <= 133)) { return new Ecdsa521Profile(); }
        // Any length outside all five ranges, such as 50, ends here, and the length is formatted
        // into the message.
        throw new System.ArgumentException(string.Format(StringTable3.Get(11753), length));
    }
    
    /// <summary>
    /// Uses a length table separate from the primary one, and the two overlap. A 48-byte array
    /// gives Ecdsa192Profile in the primary lookup but Ecdsa384Profile here. A 65-byte array gives
    /// Ecdsa256Profile there but Ecdsa521Profile here.
    /// </summary>
    public static KeyProfile ProfileFromSecondaryBytes(byte[] bytes)
    {
        int length = bytes.Length;
        if((length >= 12) && (length <= 14)) { return new Ecdsa112Profile(); }
        if((length >= 23) && (length <= 25)) { return new Ecdsa192Profile(); }
        if((length >= 32) && (length <= 33)) { return new Ecdsa256Profile(); }
        if((length >= 48) && (length <= 49)) { return new Ecdsa384Profile(); }
        if((length >= 65) && (length <= 66)) { return new Ecdsa521Profile(); }
        throw new System.ArgumentException(string.Format(StringTable3.Get(11714), length));
    }
}

/// <summary>
/// Holds the 112-bit curve. Unlike the larger profiles, it assembles the curve from separate prime
/// and coefficient strings rather than one parsed component string.
/// </summary>
internal sealed class Ecdsa112Profile : KeyProfile
{
    private byte[] data;
    
    public Torsavex.Licensing.ECDsaKeySize KeySize
    {
        get{return Torsavex.Licensing.ECDsaKeySize.KeySize112bit;}
    }
    
    private CurveParameters parameters;
    
    public byte[] Data
    {
        get{return data;}
    }
    
    public CurveParameters Parameters
    {
        get{return parameters;}
    }
    
    private KeyPoint point;
    
    public KeyPoint Point
    {
        get{return point;}
    }
    
    private string label;
    
    public string Label
    {
        get{return label;}
    }
    
    public Ecdsa112Profile()
    {
        ByteBuffer prime;
        ByteBuffer coefficientA;
        ByteBuffer coefficientB;
        ByteBuffer order;
        KeyGenState basePoint;
        // This ByteBuffer call passes no radix, while the prime and coefficients below pass 16, so
        // the table strings must suit each form.
        data = NumberConverter.ToBytes(new ByteBuffer(StringTable3.Get(11580)));
        label = StringTable3.Get(11927);
        prime = new ByteBuffer(StringTable3.Get(12031), 16);
        coefficientA = new ByteBuffer(StringTable3.Get(11954), 16);
        coefficientB = new ByteBuffer(StringTable3.Get(11598), 16);
        order = new ByteBuffer(StringTable3.Get(11968), 16);
        // The curve is built from the prime and the a and b coefficients only. The order is kept
        // apart and is attached to the base point instead.
        parameters = new CurveDomain(prime, coefficientA, coefficientB);
        // The base point is hex-decoded to bytes, then decoded against this curve, so the curve
        // must exist before this step.
        basePoint = parameters.DecodePoint(HexDecoder.Decode(StringTable3.Get(11603)));
        // No cofactor is passed here, unlike the four-argument KeyPoint calls in the other
        // profiles.
        point = new KeyPoint(parameters, basePoint, order);
    }
}

internal sealed class Ecdsa192Profile : KeyProfile
{
    private byte[] data;
    
    public Torsavex.Licensing.ECDsaKeySize KeySize
    {
        get{return Torsavex.Licensing.ECDsaKeySize.KeySize192bit;}
    }
    
    private CurveParameters parameters;
    
    public byte[] Data
    {
        get{return data;}
    }
    
    public CurveParameters Parameters
    {
        get{return parameters;}
    }
    
    private KeyPoint point;
    
    public KeyPoint Point
    {
        get{return point;}
    }
    
    private string label;
    
    public string Label
    {
        get{return label;}
    }
    
    public Ecdsa192Profile()
    {
        KeyComponents components;
        // Like the 112-bit and 256-bit profiles, this uses the ByteBuffer constructor with no
        // radix. The 384-bit and 521-bit profiles pass 16.
        data = NumberConverter.ToBytes(new ByteBuffer(StringTable3.Get(11813)));
        label = StringTable3.Get(11895);
        // A single table string supplies the curve, base point, order and cofactor. Parameters and
        // Point both take their curve from this same components.Curve instance.
        components = NumberParser.Parse(StringTable3.Get(12207));
        parameters = components.Curve;
        point = new KeyPoint(components.Curve, components.BasePoint, components.Order, components.Cofactor);
    }
}

internal sealed class Ecdsa256Profile : KeyProfile
{
    private byte[] data;
    
    public Torsavex.Licensing.ECDsaKeySize KeySize
    {
        get{return Torsavex.Licensing.ECDsaKeySize.KeySize256bit;}
    }
    
    private CurveParameters parameters;
    
    public byte[] Data
    {
        get{return data;}
    }
    
    public CurveParameters Parameters
    {
        get{return parameters;}
    }
    
    private KeyPoint point;
    
    public KeyPoint Point
    {
        get{return point;}
    }
    
    private string label;
    
    public string Label
    {
        get{return label;}
    }
    
    public Ecdsa256Profile()
    {
        KeyComponents components;
        data = NumberConverter.ToBytes(new ByteBuffer(StringTable3.Get(12197)));
        label = StringTable3.Get(12279);
        components = NumberParser.Parse(StringTable3.Get(12065));
        parameters = components.Curve;
        point = new KeyPoint(components.Curve, components.BasePoint, components.Order, components.Cofactor);
    }
}

internal sealed class Ecdsa384Profile : KeyProfile
{
    private byte[] data;
    
    public Torsavex.Licensing.ECDsaKeySize KeySize
    {
        get{return Torsavex.Licensing.ECDsaKeySize.KeySize384bit;}
    }
    
    private CurveParameters parameters;
    
    public byte[] Data
    {
        get{return data;}
    }
    
    public CurveParameters Parameters
    {
        get{return parameters;}
    }
    
    private KeyPoint point;
    
    public KeyPoint Point
    {
        get{return point;}
    }
    
    private string label;
    
    public string Label
    {
        get{return label;}
    }
    
    public Ecdsa384Profile()
    {
        KeyComponents components;
        // The radix is 16 here, so the table string is read as hexadecimal digits.
        data = NumberConverter.ToBytes(new ByteBuffer(StringTable3.Get(12087), 16));
        label = StringTable3.Get(10375);
        components = NumberParser.Parse(StringTable3.Get(10417));
        parameters = components.Curve;
        point = new KeyPoint(components.Curve, components.BasePoint, components.Order, components.Cofactor);
    }
}

internal sealed class Ecdsa521Profile : KeyProfile
{
    private byte[] data;
    
    public Torsavex.Licensing.ECDsaKeySize KeySize
    {
        get{return Torsavex.Licensing.ECDsaKeySize.KeySize521bit;}
    }
    
    private CurveParameters parameters;
    
    public byte[] Data
    {
        get{return data;}
    }
    
    public CurveParameters Parameters
    {
        get{return parameters;}
    }
    
    private KeyPoint point;
    
    public KeyPoint Point
    {
        get{return point;}
    }
    
    private string label;
    
    public string Label
    {
        get{return label;}
    }
    
    public Ecdsa521Profile()
    {
        KeyComponents components;
        // As in the 384-bit profile, the data string is parsed with radix 16 before it is
        // converted to bytes.
        data = NumberConverter.ToBytes(new ByteBuffer(StringTable3.Get(10455), 16));
        label = StringTable3.Get(10523);
        components = NumberParser.Parse(StringTable3.Get(10928));
        parameters = components.Curve;
        point = new KeyPoint(components.Curve, components.BasePoint, components.Order, components.Cofactor);
    }
}
