/// <summary>
/// Builds a fixed set of 58 AlgorithmIdentifier values once, when the type is first used, and
/// exposes them as static read-only fields. Text for each value comes from StringTable3.GetString
/// with an integer key. Some values are used directly, and others are made by combining an earlier
/// field with another looked-up string, so the identifiers form a few families under shared roots.
/// Text08, Text13, Text14, Text35, Text45 and Text50 serve as roots, and the keys 16480, 16511,
/// 16390 and 16389 are appended under more than one of them.
/// </summary>
internal abstract class StringTable
{
    /// <summary>
    /// Text01 through Text08 are each built from a single lookup with no prefix; Text08 is also the
    /// root for Text09 to Text12.
    /// </summary>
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

    /// <summary>
    /// Root for two families: Text14 and Text35 each extend it with one more lookup.
    /// </summary>
    public static readonly AlgorithmIdentifier Text13;

    /// <summary>
    /// Root for Text15 through Text34, so every value in that range carries both the Text13 text
    /// and the Text14 suffix.
    /// </summary>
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

    public static readonly AlgorithmIdentifier Text33;

    public static readonly AlgorithmIdentifier Text34;

    /// <summary>
    /// Extends Text13 with key 16480 and is itself the root for Text36 through Text42.
    /// </summary>
    public static readonly AlgorithmIdentifier Text35;

    public static readonly AlgorithmIdentifier Text36;

    public static readonly AlgorithmIdentifier Text37;

    public static readonly AlgorithmIdentifier Text38;

    public static readonly AlgorithmIdentifier Text39;

    public static readonly AlgorithmIdentifier Text40;

    public static readonly AlgorithmIdentifier Text41;

    public static readonly AlgorithmIdentifier Text42;

    public static readonly AlgorithmIdentifier Text43;

    public static readonly AlgorithmIdentifier Text44;

    /// <summary>
    /// Root for Text46 through Text48.
    /// </summary>
    public static readonly AlgorithmIdentifier Text45;

    public static readonly AlgorithmIdentifier Text46;

    public static readonly AlgorithmIdentifier Text47;

    public static readonly AlgorithmIdentifier Text48;

    public static readonly AlgorithmIdentifier Text49;

    public static readonly AlgorithmIdentifier Text50;

    /// <summary>
    /// Root for Text51 through Text58.
    /// </summary>
    public static readonly AlgorithmIdentifier Text51;

    public static readonly AlgorithmIdentifier Text52;

    public static readonly AlgorithmIdentifier Text53;

    public static readonly AlgorithmIdentifier Text54;

    public static readonly AlgorithmIdentifier Text55;

    public static readonly AlgorithmIdentifier Text56;

    public static readonly AlgorithmIdentifier Text57;

    public static readonly AlgorithmIdentifier Text58;

    /// <summary>
    /// Protected on an abstract class, so only derived types can construct it; no instance is
    /// needed to read the static fields.
    /// </summary>
    protected StringTable()
    {
    }

    /// <summary>
    /// Runs once, before the first access to any static member, and assigns every field exactly
    /// once; the assignment order matters because later fields read earlier ones.
    /// </summary>
    static StringTable()
    {
        // Plain lookups take the key's string as the whole identifier text.
        Text01 = new AlgorithmIdentifier(StringTable3.GetString(16584));
        Text02 = new AlgorithmIdentifier(StringTable3.GetString(16499));
        Text03 = new AlgorithmIdentifier(StringTable3.GetString(16449));
        Text04 = new AlgorithmIdentifier(StringTable3.GetString(16811));
        Text05 = new AlgorithmIdentifier(StringTable3.GetString(16881));
        Text06 = new AlgorithmIdentifier(StringTable3.GetString(16859));
        Text07 = new AlgorithmIdentifier(StringTable3.GetString(16681));
        Text08 = new AlgorithmIdentifier(StringTable3.GetString(16867));
        // Text08 must already be assigned here; if these lines moved above the Text08 line, they
        // would read the field's default null instead of the root value.
        Text09 = new AlgorithmIdentifier(Text08 + StringTable3.GetString(16480));
        Text10 = new AlgorithmIdentifier(Text08 + StringTable3.GetString(16511));
        Text11 = new AlgorithmIdentifier(Text08 + StringTable3.GetString(16390));
        Text12 = new AlgorithmIdentifier(Text08 + StringTable3.GetString(16389));
        // Text13 starts a new root and is not built on any earlier field.
        Text13 = new AlgorithmIdentifier(StringTable3.GetString(16384));
        // Text14 must be assigned before Text15 through Text34 read it.
        Text14 = new AlgorithmIdentifier(Text13 + StringTable3.GetString(16505));
        // Builds on two levels: Text15 combines Text13, the key 16505 string and the key 16480
        // string, in that order.
        Text15 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16480));
        Text16 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16511));
        Text17 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16390));
        Text18 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16389));
        Text19 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16500));
        Text20 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16426));
        Text21 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16425));
        Text22 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16506));
        Text23 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16645));
        Text24 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16640));
        Text25 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16668));
        Text26 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16434));
        Text27 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16394));
        Text28 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16398));
        Text29 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16598));
        Text30 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16594));
        Text31 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16430));
        Text32 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16821));
        Text33 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16817));
        Text34 = new AlgorithmIdentifier(Text14 + StringTable3.GetString(16781));
        // Uses key 16480, the same key appended to Text08 for Text09 and to Text14 for Text15, but
        // attaches it directly to Text13, skipping Text14.
        Text35 = new AlgorithmIdentifier(Text13 + StringTable3.GetString(16480));
        // Key 16480 is applied a second time here: Text36 combines Text13 with the 16480 string
        // twice.
        Text36 = new AlgorithmIdentifier(Text35 + StringTable3.GetString(16480));
        Text37 = new AlgorithmIdentifier(Text35 + StringTable3.GetString(16511));
        Text38 = new AlgorithmIdentifier(Text35 + StringTable3.GetString(16390));
        Text39 = new AlgorithmIdentifier(Text35 + StringTable3.GetString(16389));
        Text40 = new AlgorithmIdentifier(Text35 + StringTable3.GetString(16500));
        Text41 = new AlgorithmIdentifier(Text35 + StringTable3.GetString(16426));
        Text42 = new AlgorithmIdentifier(Text35 + StringTable3.GetString(16425));
        // Text43 and Text44 are standalone lookups with no prefix and no dependents.
        Text43 = new AlgorithmIdentifier(StringTable3.GetString(16420));
        Text44 = new AlgorithmIdentifier(StringTable3.GetString(16777));
        // Text45 needs to be assigned before the three lines after it.
        Text45 = new AlgorithmIdentifier(StringTable3.GetString(16791));
        // The Text45 family takes only the suffixes for keys 16511, 16390 and 16594, unlike the
        // roots that also take 16480 and 16389.
        Text46 = new AlgorithmIdentifier(Text45 + StringTable3.GetString(16511));
        Text47 = new AlgorithmIdentifier(Text45 + StringTable3.GetString(16390));
        Text48 = new AlgorithmIdentifier(Text45 + StringTable3.GetString(16594));
        // Text49 is another standalone lookup with no dependents.
        Text49 = new AlgorithmIdentifier(StringTable3.GetString(16695));
        // Text50 must be assigned before Text51 through Text58.
        Text50 = new AlgorithmIdentifier(StringTable3.GetString(16400));
        // Text51 through Text57 use the same seven suffix keys, in the same order, as Text15
        // through Text21 and Text36 through Text42.
        Text51 = new AlgorithmIdentifier(Text50 + StringTable3.GetString(16480));
        Text52 = new AlgorithmIdentifier(Text50 + StringTable3.GetString(16511));
        Text53 = new AlgorithmIdentifier(Text50 + StringTable3.GetString(16390));
        Text54 = new AlgorithmIdentifier(Text50 + StringTable3.GetString(16389));
        Text55 = new AlgorithmIdentifier(Text50 + StringTable3.GetString(16500));
        Text56 = new AlgorithmIdentifier(Text50 + StringTable3.GetString(16426));
        Text57 = new AlgorithmIdentifier(Text50 + StringTable3.GetString(16425));
        // Key 16506 extends Text50 here as it extends Text14 for Text22; this last assignment
        // completes all 58 fields.
        Text58 = new AlgorithmIdentifier(Text50 + StringTable3.GetString(16506));
    }
}
