/*
 * Both operations, encoding a signed byte against a ByteSource and composing a Node, pass this
 * visitor and their arguments to CallDispatcher.Invoke.
 */
using System.Security.Cryptography;

internal sealed class ByteVisitor : VisitorBase {
	public sbyte[] EncodeBytes(sbyte value, ByteSource source) {
		return (sbyte[]) CallDispatcher.Invoke("", new object[] { this, value, source });
	}

	public Node Compose(Node node, ByteSource source, ListBase list) {
		return (Node) CallDispatcher.Invoke("", new object[] { this, node, source, list });
	}
}
