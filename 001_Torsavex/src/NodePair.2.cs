/// <summary>
/// Holds two tree nodes as one object, with no behavior.
/// </summary>
internal sealed class NodePair
{
    internal TreeNode First;
    internal TreeNode Second;
}
