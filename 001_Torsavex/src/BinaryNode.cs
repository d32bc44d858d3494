/// <summary>
/// Holds one binary tree node: a flag, a 16-bit weight and two child links.
/// </summary>
internal sealed class BinaryNode {
    internal bool Marked;
    internal ushort Weight;
    internal BinaryNode Left;
    internal BinaryNode Right;
    public BinaryNode() {
    }
}
