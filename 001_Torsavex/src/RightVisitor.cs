/*
 * Its one operation, Merge, forwards this visitor with a node, a source and a list to
 * CallDispatcher.Invoke.
 */
using System.Security.Cryptography;

internal sealed class RightVisitor : VisitorBase {
	public Node Merge(Node node, ByteSource source, ListBase list) {
		return (Node) CallDispatcher.Invoke("", new object[] { this, node, source, list });
	}
}
