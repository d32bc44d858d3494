/// <summary>
/// Binary tree node with a leaf flag, a 16-bit symbol and child links.
/// </summary>
internal sealed class TreeNode
{
    internal bool IsLeaf;

    internal ushort Symbol;
    internal TreeNode Left;
    internal TreeNode Right;
}
