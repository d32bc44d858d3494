/// <summary>
/// Groups two tree node references, a primary and a secondary, in one object.
/// </summary>
internal sealed class NodePair {
    internal BinaryNode Primary;
    internal BinaryNode Secondary;
    public NodePair() {
    }
}
