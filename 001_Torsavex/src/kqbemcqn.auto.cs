internal sealed class KeyPaths
{
    /// <summary>
    /// The private constructor blocks instances; the class is only a holder for these static names.
    /// </summary>
    private KeyPaths()
    { }
    public static readonly kqbemooq Root = new kqbemooq(kqbemory.uivysowt(31838));
    /// <summary>
    /// Static initializers run in textual order, so a parent must be declared above its children.
    /// If a child is moved above its parent, the parent is still null, `?.` yields null,
    /// string.Concat treats that as empty, and the child silently gets only its own segment.
    /// </summary>
    public static readonly kqbemooq RootFirst = new kqbemooq(string.Concat(Root?.ToString(), kqbemory.uivysowt(28874)));
    public static readonly kqbemooq RootSecond = new kqbemooq(string.Concat(Root?.ToString(), kqbemory.uivysowt(19267)));
    public static readonly kqbemooq RootThird = new kqbemooq(string.Concat(Root?.ToString(), kqbemory.uivysowt(23474)));
    public static readonly kqbemooq RootFourth = new kqbemooq(string.Concat(Root?.ToString(), kqbemory.uivysowt(23481)));
    /// <summary>
    /// The same segment number appears under different parents (21441 here and under RootFifth).
    /// Each full name is still distinct because it carries its parent's prefix.
    /// </summary>
    public static readonly kqbemooq RootFourthA = new kqbemooq(string.Concat(RootFourth?.ToString(), kqbemory.uivysowt(21441)));
    public static readonly kqbemooq RootFourthB = new kqbemooq(string.Concat(RootFourth?.ToString(), kqbemory.uivysowt(22028)));
    public static readonly kqbemooq RootFourthC = new kqbemooq(string.Concat(RootFourth?.ToString(), kqbemory.uivysowt(43413)));
    public static readonly kqbemooq RootFifth = new kqbemooq(string.Concat(Root?.ToString(), kqbemory.uivysowt(41301)));
    public static readonly kqbemooq RootFifthNested = new kqbemooq(string.Concat(RootFifth?.ToString(), kqbemory.uivysowt(41248)));
    public static readonly kqbemooq RootFifthA = new kqbemooq(string.Concat(RootFifth?.ToString(), kqbemory.uivysowt(21441)));
    public static readonly kqbemooq RootSixth = new kqbemooq(string.Concat(Root?.ToString(), kqbemory.uivysowt(47992)));
    /// <summary>
    /// The segment 41248 is appended once per level: RootSixthNested3 is RootSixth plus 41248 three
    /// times. The A–M entries hang off the second level, not the third.
    /// </summary>
    public static readonly kqbemooq RootSixthNested = new kqbemooq(string.Concat(RootSixth?.ToString(), kqbemory.uivysowt(41248)));
    public static readonly kqbemooq RootSixthNested2 = new kqbemooq(string.Concat(RootSixthNested?.ToString(), kqbemory.uivysowt(41248)));
    public static readonly kqbemooq RootSixthNested3 = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(41248)));
    /// <summary>
    /// These children all share the RootSixthNested2 prefix, so changing that entry renames every
    /// one of them.
    /// </summary>
    public static readonly kqbemooq RootSixthNested2A = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(21441)));
    public static readonly kqbemooq RootSixthNested2B = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(22028)));
    public static readonly kqbemooq RootSixthNested2C = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(43413)));
    public static readonly kqbemooq RootSixthNested2D = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(47937)));
    public static readonly kqbemooq RootSixthNested2E = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(47938)));
    public static readonly kqbemooq RootSixthNested2F = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(47943)));
    public static readonly kqbemooq RootSixthNested2G = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(47944)));
    public static readonly kqbemooq RootSixthNested2H = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(48810)));
    public static readonly kqbemooq RootSixthNested2I = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(47071)));
    public static readonly kqbemooq RootSixthNested2J = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(47002)));
    public static readonly kqbemooq RootSixthNested2K = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(46937)));
    public static readonly kqbemooq RootSixthNested2L = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(46798)));
    public static readonly kqbemooq RootSixthNested2M = new kqbemooq(string.Concat(RootSixthNested2?.ToString(), kqbemory.uivysowt(46733)));
}
