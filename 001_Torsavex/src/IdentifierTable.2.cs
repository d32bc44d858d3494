/// <summary>
/// Builds a fixed tree of ObjectIdentifier values once, in the static constructor. Each child's
/// text is its parent's ToString() followed by a suffix from StringDecoder.Decode. The fields are
/// readonly, so each is assigned once there and then only read through the class name. There are
/// four levels: Root, its direct children, the Group3Branch and Group3Node chain, and fourteen
/// leaves under Group3Node.
/// </summary>
internal sealed class IdentifierTable
{
    public static readonly ObjectIdentifier Root;
    public static readonly ObjectIdentifier RootA;
    public static readonly ObjectIdentifier RootB;
    public static readonly ObjectIdentifier RootC;
    public static readonly ObjectIdentifier Group1;
    public static readonly ObjectIdentifier Group1A;
    public static readonly ObjectIdentifier Group1B;
    public static readonly ObjectIdentifier Group1C;
    public static readonly ObjectIdentifier Group2;
    public static readonly ObjectIdentifier Group2A;
    public static readonly ObjectIdentifier Group2B;
    public static readonly ObjectIdentifier Group3;
    public static readonly ObjectIdentifier Group3Branch;
    public static readonly ObjectIdentifier Group3Node;
    public static readonly ObjectIdentifier Group3Node1;
    public static readonly ObjectIdentifier Group3Node2;
    public static readonly ObjectIdentifier Group3Node3;
    public static readonly ObjectIdentifier Group3Node4;
    public static readonly ObjectIdentifier Group3Node5;
    public static readonly ObjectIdentifier Group3Node6;
    public static readonly ObjectIdentifier Group3Node7;
    public static readonly ObjectIdentifier Group3Node8;
    public static readonly ObjectIdentifier Group3Node9;
    public static readonly ObjectIdentifier Group3Node10;
    public static readonly ObjectIdentifier Group3Node11;
    public static readonly ObjectIdentifier Group3Node12;
    public static readonly ObjectIdentifier Group3Node13;
    public static readonly ObjectIdentifier Group3Node14;
    /// <summary>
    /// The order of assignments matters because each child reads its parent's field. If a child ran
    /// before its parent, the parent would still be null, and `?.ToString()` would give null.
    /// String concatenation treats null as empty, so the child would get only its suffix and no
    /// prefix, with no exception raised.
    /// </summary>
    static IdentifierTable()
    {
        // Root has no prefix. Every other identifier here builds on Root's text, directly or
        // through a parent.
        Root = new ObjectIdentifier(StringDecoder.Decode(@"", 62387));
        // RootA, RootB and RootC are leaves directly under Root.
        RootA = new ObjectIdentifier(Root?.ToString() + StringDecoder.Decode(@"", 63447));
        RootB = new ObjectIdentifier(Root?.ToString() + StringDecoder.Decode(@"", 63236));
        RootC = new ObjectIdentifier(Root?.ToString() + StringDecoder.Decode(@"", 58765));
        // Group1 comes first, and then its three children build on it.
        Group1 = new ObjectIdentifier(Root?.ToString() + StringDecoder.Decode(@"", 60677));
        Group1A = new ObjectIdentifier(Group1?.ToString() + StringDecoder.Decode(@"", 62459));
        Group1B = new ObjectIdentifier(Group1?.ToString() + StringDecoder.Decode(@"", 57729));
        Group1C = new ObjectIdentifier(Group1?.ToString() + StringDecoder.Decode(@"", 58315));
        Group2 = new ObjectIdentifier(Root?.ToString() + StringDecoder.Decode(@"", 62852));
        Group2A = new ObjectIdentifier(Group2?.ToString() + StringDecoder.Decode(@"", 60387));
        // This call passes the same Decode arguments as Group1A but has a different parent, so
        // only the prefix differs.
        Group2B = new ObjectIdentifier(Group2?.ToString() + StringDecoder.Decode(@"", 62459));
        Group3 = new ObjectIdentifier(Root?.ToString() + StringDecoder.Decode(@"", 57704));
        // Group3Branch and Group3Node form a chain, and each passes the same Decode arguments as
        // the one before.
        Group3Branch = new ObjectIdentifier(Group3?.ToString() + StringDecoder.Decode(@"", 60387));
        Group3Node = new ObjectIdentifier(Group3Branch?.ToString() + StringDecoder.Decode(@"", 60387));
        // The fourteen leaves all share Group3Node as prefix. Group3Node1 through Group3Node4
        // reuse the Decode arguments of Group2A, Group1A, Group1B and Group1C.
        Group3Node1 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 60387));
        Group3Node2 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 62459));
        Group3Node3 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 57729));
        Group3Node4 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 58315));
        Group3Node5 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 62765));
        Group3Node6 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 59750));
        Group3Node7 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 63707));
        Group3Node8 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 62810));
        Group3Node9 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 63595));
        Group3Node10 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 58783));
        Group3Node11 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 62183));
        Group3Node12 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 60918));
        Group3Node13 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 58095));
        Group3Node14 = new ObjectIdentifier(Group3Node?.ToString() + StringDecoder.Decode(@"", 59075));
    }

    /// <summary>
    /// The private constructor means no instance can be created from outside the class.
    /// </summary>
    private IdentifierTable()
    { }
}
