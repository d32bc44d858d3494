/*
 * Abstract node whose serialization and resolution are both done by CallDispatcher, which gets
 * this node as its first argument.
 */
using System.Security.Cryptography;

internal abstract class NodeBase : Node
{
	protected internal abstract bool IsActive
	{
		get;
	}

	protected internal NodeBase(KeyHeader header, ChildNode firstChild, ChildNode secondChild, bool flag) : base(header, firstChild, secondChild, flag)
	{
	}

	public override byte[] ToBytes()
	{
		return (byte[])CallDispatcher.Invoke("\uE392", new object[]
		{
			this
		});
	}

	/// <summary>
	/// The source goes after this node in the argument array, and the dispatcher's result is cast
	/// to Node.
	/// </summary>
	public override Node Resolve(ByteSource source)
	{
		return (Node)CallDispatcher.Invoke("\uE393", new object[]
		{
			this,
			source
		});
	}
}
