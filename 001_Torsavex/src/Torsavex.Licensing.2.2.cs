/// <summary>
/// Holds twenty-one shared DataKey values, each built once from what StringDecoder.Decode returns
/// for a string and a number. Other code reads them as static fields, and the runtime runs the
/// static constructor before the first access to any of them, so callers need no setup step.
/// </summary>
internal abstract class DataKeys
{
    public static readonly DataKey Key01;

    public static readonly DataKey Key02;

    public static readonly DataKey Key03;

    public static readonly DataKey Key04;

    public static readonly DataKey Key05;

    public static readonly DataKey Key06;

    public static readonly DataKey Key07;

    public static readonly DataKey Key08;

    public static readonly DataKey Key09;

    public static readonly DataKey Key10;

    public static readonly DataKey Key11;

    public static readonly DataKey Key12;

    public static readonly DataKey Key13;

    public static readonly DataKey Key14;

    public static readonly DataKey Key15;

    public static readonly DataKey Key16;

    public static readonly DataKey Key17;

    public static readonly DataKey Key18;

    public static readonly DataKey Key19;

    public static readonly DataKey Key20;

    public static readonly DataKey Key21;

    /// <summary>
    /// Protected and empty, so this abstract type is only constructed through a subclass; the keys
    /// are static and shared by all instances.
    /// </summary>
    protected DataKeys()
    {
    }

    /// <summary>
    /// The runtime runs this once per application domain; if any Decode call throws, the type fails
    /// to initialize and every later access to these fields throws TypeInitializationException.
    /// </summary>
    static DataKeys()
    {
        Key01 = new DataKey(StringDecoder.Decode("", 63412));
        Key02 = new DataKey(StringDecoder.Decode("", 62611));
        Key03 = new DataKey(StringDecoder.Decode("", 62754));
        Key04 = new DataKey(StringDecoder.Decode("", 63470));
        Key05 = new DataKey(StringDecoder.Decode("", 60069));
        Key06 = new DataKey(StringDecoder.Decode("", 62932));
        Key07 = new DataKey(StringDecoder.Decode("", 63673));
        Key08 = new DataKey(StringDecoder.Decode("", 63538));
        Key09 = new DataKey(StringDecoder.Decode("", 58274));
        Key10 = new DataKey(StringDecoder.Decode("", 61639));
        Key11 = new DataKey(StringDecoder.Decode("", 61691));
        Key12 = new DataKey(StringDecoder.Decode("", 62588));
        Key13 = new DataKey(StringDecoder.Decode("", 59327));
        Key14 = new DataKey(StringDecoder.Decode("", 57972));
        Key15 = new DataKey(StringDecoder.Decode("", 59609));
        Key16 = new DataKey(StringDecoder.Decode("", 60694));
        Key17 = new DataKey(StringDecoder.Decode("", 62884));
        Key18 = new DataKey(StringDecoder.Decode("", 61633));
        Key19 = new DataKey(StringDecoder.Decode("", 62447));
        // Key20 gets the same arguments as Key18, and Key21 below gets those of Key19.
        Key20 = new DataKey(StringDecoder.Decode("", 61633));
        Key21 = new DataKey(StringDecoder.Decode("", 62447));
    }
}
