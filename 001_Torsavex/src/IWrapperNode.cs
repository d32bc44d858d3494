/// <summary>
/// Serializable node that wraps another node, which Unwrap returns.
/// </summary>
internal interface IWrapperNode : ISerializableNode
{
    ISerializableNode Unwrap();
}
