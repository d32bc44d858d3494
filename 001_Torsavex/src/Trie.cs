/// <summary>
/// Node types for a binary tree: leaves hold a Symbol, and TreeBranch pairs a zero and one child.
/// </summary>
internal sealed class TreeNode
{
    internal bool IsLeaf;
    internal ushort Symbol;
    internal TreeNode Left;
    internal TreeNode Right;
}

internal sealed class TreeBranch
{
    internal TreeNode ZeroChild;
    internal TreeNode OneChild;
}
