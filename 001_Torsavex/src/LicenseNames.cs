/// <summary>
/// Offers twenty-one shared LicenseName values, each built once in the static constructor by
/// passing a string literal and a numeric argument to StringDecoder.Decode and wrapping the result.
/// Callers read the fields directly, and the class holds no instance state.
/// </summary>
internal abstract class LicenseNames
{
    /// <summary>
    /// Every field is readonly and is set only in the static constructor.
    /// </summary>
    public static readonly LicenseName Name00;
    public static readonly LicenseName Name01;
    public static readonly LicenseName Name02;
    public static readonly LicenseName Name03;
    public static readonly LicenseName Name04;
    public static readonly LicenseName Name05;
    public static readonly LicenseName Name06;
    public static readonly LicenseName Name07;
    public static readonly LicenseName Name08;
    public static readonly LicenseName Name09;
    public static readonly LicenseName Name10;
    public static readonly LicenseName Name11;
    public static readonly LicenseName Name12;
    public static readonly LicenseName Name13;
    public static readonly LicenseName Name14;
    public static readonly LicenseName Name15;
    public static readonly LicenseName Name16;
    public static readonly LicenseName Name17;
    public static readonly LicenseName Name18;
    public static readonly LicenseName Name19;
    public static readonly LicenseName Name20;

    /// <summary>
    /// Runs once, before the first access to any field, so callers never see an unassigned value;
    /// if Decode or a LicenseName constructor throws here, later accesses throw
    /// TypeInitializationException.
    /// </summary>
    static LicenseNames()
    {
        Name00 = new LicenseName(StringDecoder.Decode(@"", 57606));
        Name01 = new LicenseName(StringDecoder.Decode(@"", 62128));
        Name02 = new LicenseName(StringDecoder.Decode(@"", 57581));
        Name03 = new LicenseName(StringDecoder.Decode(@"", 61562));
        Name04 = new LicenseName(StringDecoder.Decode(@"", 62673));
        Name05 = new LicenseName(StringDecoder.Decode(@"", 58021));
        Name06 = new LicenseName(StringDecoder.Decode(@"", 59302));
        Name07 = new LicenseName(StringDecoder.Decode(@"", 62787));
        Name08 = new LicenseName(StringDecoder.Decode(@"", 59855));
        Name09 = new LicenseName(StringDecoder.Decode(@"", 62608));
        Name10 = new LicenseName(StringDecoder.Decode(@"", 61204));
        Name11 = new LicenseName(StringDecoder.Decode(@"", 61061));
        Name12 = new LicenseName(StringDecoder.Decode(@"", 59197));
        Name13 = new LicenseName(StringDecoder.Decode(@"", 58944));
        Name14 = new LicenseName(StringDecoder.Decode(@"", 63385));
        Name15 = new LicenseName(StringDecoder.Decode(@"", 63737));
        Name16 = new LicenseName(StringDecoder.Decode(@"", 60041));
        Name17 = new LicenseName(StringDecoder.Decode(@"", 63191));
        Name18 = new LicenseName(StringDecoder.Decode(@"", 63116));
        // Passes the same two arguments as Name17, as Name20 does with Name18's.
        Name19 = new LicenseName(StringDecoder.Decode(@"", 63191));
        Name20 = new LicenseName(StringDecoder.Decode(@"", 63116));
    }

    /// <summary>
    /// Protected, so only derived classes can create instances.
    /// </summary>
    protected LicenseNames() { }
}
