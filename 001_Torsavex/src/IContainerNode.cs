/// <summary>
/// Serializable node that returns an inner ISerializableNode through Unwrap.
/// </summary>
internal interface IContainerNode : ISerializableNode
{
    ISerializableNode Unwrap();
}
