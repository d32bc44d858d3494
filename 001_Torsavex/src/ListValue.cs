#pragma warning disable
internal sealed class ListValue : DataValue {
    private int count;
    public int Count {
        get {
            return count;
        }
    }
    /// <summary>
    /// The count is stored as given, with no range check, and it only shapes the bracket suffix.
    /// </summary>
    public ListValue(NamedType type, int count) : base(type) {
        this.count = count;
    }
    public override int Kind {
        get {
            return 3;
        }
    }
    public override string Description {
        get {
            return string.Concat(base.Description, GetRankSuffix());
        }
    }
    /// <summary>
    /// This is the same text as Description, followed by ", " and the assembly name.
    /// </summary>
    public override string ExtendedDescription {
        get {
            return string.Concat(base.Description, GetRankSuffix(), ", ", Assembly.Name);
        }
    }
    /// <summary>
    /// Builds "[" plus one comma per dimension beyond the first, then "]": a count of 3 gives
    /// "[,,]", while a count of 1, 0 or below gives "[]".
    /// </summary>
    private string GetRankSuffix() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append("[");
        for (int index = 0; index < count; index++) {
            if (index < count - 1) {
                builder.Append(",");
            }
        }
        builder.Append("]");
        return builder.ToString();
    }
}
#pragma warning restore
