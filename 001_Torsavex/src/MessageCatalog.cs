/// <summary>
/// Holds twenty-one shared identifiers, each built once in the static constructor. Each one is made
/// by fetching a string from StringTable3 by integer key and passing it to the AlgorithmIdentifier
/// constructor. The fields are read-only after that, so every reader sees the same instances. Being
/// abstract with a protected constructor, the class can be derived from but never created directly.
/// </summary>
internal abstract class MessageCatalog
{
    public static readonly AlgorithmIdentifier Message01;
    public static readonly AlgorithmIdentifier Message02;
    public static readonly AlgorithmIdentifier Message03;
    public static readonly AlgorithmIdentifier Message04;
    public static readonly AlgorithmIdentifier Message05;
    public static readonly AlgorithmIdentifier Message06;
    public static readonly AlgorithmIdentifier Message07;
    public static readonly AlgorithmIdentifier Message08;
    public static readonly AlgorithmIdentifier Message09;
    public static readonly AlgorithmIdentifier Message10;
    public static readonly AlgorithmIdentifier Message11;
    public static readonly AlgorithmIdentifier Message12;
    public static readonly AlgorithmIdentifier Message13;
    public static readonly AlgorithmIdentifier Message14;
    public static readonly AlgorithmIdentifier Message15;
    public static readonly AlgorithmIdentifier Message16;
    public static readonly AlgorithmIdentifier Message17;
    public static readonly AlgorithmIdentifier Message18;
    public static readonly AlgorithmIdentifier Message19;
    public static readonly AlgorithmIdentifier Message20;
    public static readonly AlgorithmIdentifier Message21;

    /// <summary>
    /// Protected, so only derived types can run it; the class keeps no instance state of its own.
    /// </summary>
    protected MessageCatalog()
    {
    }

    /// <summary>
    /// Runs once, before the first use of any field here, and assigns the fields in the order
    /// written. If a GetString call or an AlgorithmIdentifier constructor throws here, the failure
    /// surfaces as a type initialization error on that first access.
    /// </summary>
    static MessageCatalog()
    {
        Message01 = new AlgorithmIdentifier(StringTable3.GetString(40888));
        Message02 = new AlgorithmIdentifier(StringTable3.GetString(40742));
        Message03 = new AlgorithmIdentifier(StringTable3.GetString(40919));
        Message04 = new AlgorithmIdentifier(StringTable3.GetString(39077));
        Message05 = new AlgorithmIdentifier(StringTable3.GetString(40821));
        Message06 = new AlgorithmIdentifier(StringTable3.GetString(39045));
        Message07 = new AlgorithmIdentifier(StringTable3.GetString(40953));
        Message08 = new AlgorithmIdentifier(StringTable3.GetString(40710));
        Message09 = new AlgorithmIdentifier(StringTable3.GetString(40761));
        Message10 = new AlgorithmIdentifier(StringTable3.GetString(40804));
        Message11 = new AlgorithmIdentifier(StringTable3.GetString(40842));
        Message12 = new AlgorithmIdentifier(StringTable3.GetString(40859));
        Message13 = new AlgorithmIdentifier(StringTable3.GetString(40788));
        Message14 = new AlgorithmIdentifier(StringTable3.GetString(40936));
        Message15 = new AlgorithmIdentifier(StringTable3.GetString(39063));
        Message16 = new AlgorithmIdentifier(StringTable3.GetString(40775));
        Message17 = new AlgorithmIdentifier(StringTable3.GetString(40902));
        Message18 = new AlgorithmIdentifier(StringTable3.GetString(39092));
        Message19 = new AlgorithmIdentifier(StringTable3.GetString(40727));
        // Message20 uses key 39092, the same as Message18, and Message21 below uses 40727 like
        // Message19. Each pair is therefore built from the same looked-up string, yet the two
        // remain separate instances.
        Message20 = new AlgorithmIdentifier(StringTable3.GetString(39092));
        Message21 = new AlgorithmIdentifier(StringTable3.GetString(40727));
    }
}
