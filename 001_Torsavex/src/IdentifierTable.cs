/// <summary>
/// Holds a fixed tree of Identifier values that is built once when the type first initialises and
/// is never instantiated. Root comes straight from StringTable; every other field concatenates its
/// parent's ToString() result with one more StringTable entry, so each identifier extends its
/// parent's text. The fields depend on static initialisers running in textual order, so every
/// parent is assigned before any child reads it. Moving a child above its parent would make the
/// parent read as null; the ?. would then yield null, and Concat would silently produce only the
/// suffix.
/// </summary>
internal sealed class IdentifierTable
{
    /// <summary>
    /// The private constructor stops instances from being created, so the type is used only through
    /// its static fields.
    /// </summary>
    private IdentifierTable()
	{
    }

    public static readonly Identifier Root = new Identifier(StringTable.Get(3820));

    /// <summary>
    /// The same pattern repeats for every field below: parent text plus one table string.
    /// </summary>
    public static readonly Identifier RootChild1 = new Identifier(string.Concat(Root?.ToString(), StringTable.Get(3792)));

    public static readonly Identifier RootChild2 = new Identifier(string.Concat(Root?.ToString(), StringTable.Get(3787)));

    public static readonly Identifier RootChild3 = new Identifier(string.Concat(Root?.ToString(), StringTable.Get(3790)));

    public static readonly Identifier GroupA = new Identifier(string.Concat(Root?.ToString(), StringTable.Get(3777)));

    public static readonly Identifier GroupAItem1 = new Identifier(string.Concat(GroupA?.ToString(), StringTable.Get(3780)));

    public static readonly Identifier GroupAItem2 = new Identifier(string.Concat(GroupA?.ToString(), StringTable.Get(3385)));

    public static readonly Identifier GroupAItem3 = new Identifier(string.Concat(GroupA?.ToString(), StringTable.Get(3390)));

    public static readonly Identifier GroupB = new Identifier(string.Concat(Root?.ToString(), StringTable.Get(3379)));

    public static readonly Identifier GroupBItem1 = new Identifier(string.Concat(GroupB?.ToString(), StringTable.Get(3382)));

    /// <summary>
    /// Entry 3780 is also appended under GroupA and GroupCNode; only the parent prefix sets these
    /// results apart.
    /// </summary>
    public static readonly Identifier GroupBItem2 = new Identifier(string.Concat(GroupB?.ToString(), StringTable.Get(3780)));

    public static readonly Identifier GroupC = new Identifier(string.Concat(Root?.ToString(), StringTable.Get(3371)));

    /// <summary>
    /// Entry 3382 is appended again on each of the next three lines. Each time the parent is the
    /// previous field, so the chain grows one level deeper per line.
    /// </summary>
    public static readonly Identifier GroupCChild = new Identifier(string.Concat(GroupC?.ToString(), StringTable.Get(3382)));

    public static readonly Identifier GroupCNode = new Identifier(string.Concat(GroupCChild?.ToString(), StringTable.Get(3382)));

    public static readonly Identifier NodeItem1 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(3382)));

    public static readonly Identifier NodeItem2 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(3780)));

    public static readonly Identifier NodeItem3 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(3385)));

    public static readonly Identifier NodeItem4 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(3390)));

    public static readonly Identifier NodeItem5 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(3372)));

    public static readonly Identifier NodeItem6 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(3440)));

    public static readonly Identifier NodeItem7 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(2555)));

    public static readonly Identifier NodeItem8 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(2549)));

    public static readonly Identifier NodeItem9 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(2535)));

    public static readonly Identifier NodeItem10 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(2513)));

    public static readonly Identifier NodeItem11 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(2498)));

    public static readonly Identifier NodeItem12 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(824)));

    public static readonly Identifier NodeItem13 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(6338)));

    /// <summary>
    /// This is the last field and the last child of GroupCNode.
    /// </summary>
    public static readonly Identifier NodeItem14 = new Identifier(string.Concat(GroupCNode?.ToString(), StringTable.Get(4860)));
}
