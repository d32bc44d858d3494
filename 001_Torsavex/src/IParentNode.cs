/// <summary>
/// Serializable node that returns an inner node through Unwrap.
/// </summary>
internal interface IParentNode : ISerializableNode
{
    ISerializableNode Unwrap();
}
