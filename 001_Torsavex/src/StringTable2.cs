/// <summary>
/// Builds a tree of thirty-two shared identifiers in its static constructor. Each field is either a
/// root string from StringTable3 or an existing field extended by another looked-up string. Text01
/// is the root: Text02 to Text06 and Text28 extend it, Text07 to Text27 extend Text06, and Text29
/// to Text32 extend Text28. Because children read their parent field, the assignments must stay in
/// parent-before-child order. The private constructor leaves the class usable only through these
/// static fields.
/// </summary>
internal sealed class StringTable2
{
    public static readonly AlgorithmIdentifier Text01;
    public static readonly AlgorithmIdentifier Text02;
    public static readonly AlgorithmIdentifier Text03;
    public static readonly AlgorithmIdentifier Text04;
    public static readonly AlgorithmIdentifier Text05;
    public static readonly AlgorithmIdentifier Text06;
    public static readonly AlgorithmIdentifier Text07;
    public static readonly AlgorithmIdentifier Text08;
    public static readonly AlgorithmIdentifier Text09;
    public static readonly AlgorithmIdentifier Text10;
    public static readonly AlgorithmIdentifier Text11;
    public static readonly AlgorithmIdentifier Text12;
    public static readonly AlgorithmIdentifier Text13;
    public static readonly AlgorithmIdentifier Text14;
    public static readonly AlgorithmIdentifier Text15;
    public static readonly AlgorithmIdentifier Text16;
    public static readonly AlgorithmIdentifier Text17;
    public static readonly AlgorithmIdentifier Text18;
    public static readonly AlgorithmIdentifier Text19;
    public static readonly AlgorithmIdentifier Text20;
    public static readonly AlgorithmIdentifier Text21;
    public static readonly AlgorithmIdentifier Text22;
    public static readonly AlgorithmIdentifier Text23;
    public static readonly AlgorithmIdentifier Text24;
    public static readonly AlgorithmIdentifier Text25;
    public static readonly AlgorithmIdentifier Text26;
    public static readonly AlgorithmIdentifier Text27;
    public static readonly AlgorithmIdentifier Text28;
    public static readonly AlgorithmIdentifier Text29;
    public static readonly AlgorithmIdentifier Text30;
    public static readonly AlgorithmIdentifier Text31;
    public static readonly AlgorithmIdentifier Text32;

    /// <summary>
    /// Private and empty, so no instances are ever made; all access goes through the static fields.
    /// </summary>
    private StringTable2()
    {
    }

    /// <summary>
    /// Runs once before the first field access, executing the assignments top to bottom. That order
    /// is what makes Text01, Text06 and Text28 already assigned by the time their children read
    /// them.
    /// </summary>
    static StringTable2()
    {
        // Text01 is the only field built from a bare lookup; every other field starts from Text01,
        // either directly or through Text06 or Text28.
        Text01 = new AlgorithmIdentifier(StringTable3.GetString(40460));
        Text02 = new AlgorithmIdentifier(Text01 + StringTable3.GetString(40464));
        Text03 = new AlgorithmIdentifier(Text01 + StringTable3.GetString(40557));
        Text04 = new AlgorithmIdentifier(Text01 + StringTable3.GetString(40530));
        Text05 = new AlgorithmIdentifier(Text01 + StringTable3.GetString(40879));
        // Text06 appends key 40469, and Text07 below appends that same key again to Text06, so
        // Text07 carries that suffix twice after Text01.
        Text06 = new AlgorithmIdentifier(Text01 + StringTable3.GetString(40469));
        Text07 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40469));
        Text08 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40475));
        Text09 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40470));
        Text10 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40512));
        Text11 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40543));
        Text12 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40518));
        Text13 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40517));
        Text14 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40574));
        Text15 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40570));
        Text16 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40538));
        Text17 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40534));
        Text18 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40526));
        Text19 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40522));
        Text20 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40864));
        Text21 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40892));
        Text22 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40872));
        Text23 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40868));
        Text24 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40566));
        Text25 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40562));
        Text26 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40550));
        Text27 = new AlgorithmIdentifier(Text06 + StringTable3.GetString(40546));
        // Text28 appends key 40470, the same suffix Text09 adds under Text06. Text29 to Text32
        // then reuse the keys of Text07 to Text10 in order (40469, 40475, 40470, 40512), giving
        // Text28 a branch that mirrors the first four children of Text06.
        Text28 = new AlgorithmIdentifier(Text01 + StringTable3.GetString(40470));
        Text29 = new AlgorithmIdentifier(Text28 + StringTable3.GetString(40469));
        Text30 = new AlgorithmIdentifier(Text28 + StringTable3.GetString(40475));
        Text31 = new AlgorithmIdentifier(Text28 + StringTable3.GetString(40470));
        Text32 = new AlgorithmIdentifier(Text28 + StringTable3.GetString(40512));
    }
}
