/*
 * Its one operation, Combine, forwards this visitor with a node, a source and a list to
 * CallDispatcher.Invoke.
 */
using System.Security.Cryptography;

internal sealed class LeftVisitor : VisitorBase {
	public Node Combine(Node node, ByteSource source, ListBase list) {
		return (Node) CallDispatcher.Invoke("", new object[] { this, node, source, list });
	}
}
