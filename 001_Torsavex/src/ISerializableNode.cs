/// <summary>
/// Base contract for nodes that expose their Base64Codec form through GetNode.
/// </summary>
internal interface ISerializableNode
{
    Base64Codec GetNode();
}
