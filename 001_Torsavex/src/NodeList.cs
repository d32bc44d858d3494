/*
 * A list holding a node array and a separate head node. Its getters and setters pass this
 * instance, plus any new value, to CallDispatcher.Invoke instead of reading the fields here.
 */
using System.Security.Cryptography;

internal sealed class NodeList : ListBase {
	private Node[] nodes;

	private Node head;

	internal Node[] GetNodes() {
		return (Node[]) CallDispatcher.Invoke("", new object[] { this });
	}

	internal void SetNodes(Node[] values) {
		CallDispatcher.Invoke("", new object[] { this, values });
	}

	internal Node GetHead() {
		return (Node) CallDispatcher.Invoke("", new object[] { this });
	}

	internal void SetHead(Node value) {
		CallDispatcher.Invoke("", new object[] { this, value });
	}
}
