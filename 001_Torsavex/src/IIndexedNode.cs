/// <summary>
/// Serializable node with a Depth that returns children by index, either explicit or not.
/// </summary>
internal interface IIndexedNode : ISerializableNode
{
    int Depth { get; }

    ISerializableNode GetChild(int index, bool isExplicit);
}
