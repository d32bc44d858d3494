/*
 * A binary node built from a key header and an optional pair of children. The constructors check
 * and register the children; every other member passes this instance and its arguments to
 * CallDispatcher.Invoke and casts the result.
 */
using System;
using System.Security;
using System.Security.Cryptography;

internal sealed class ExpressionNode : NodeBase {
	/// <summary>
	/// Derives the flag from ResourceLookup3.GetInt(0), passing true only when that value is
	/// non-zero.
	/// </summary>
	public ExpressionNode(KeyHeader header, ChildNode left, ChildNode right)
									: this(header, left, right, ResourceLookup3.GetInt(0) != 0) {
	}

	public ExpressionNode(KeyHeader header, ChildNode left, ChildNode right, bool flag)
									: base(header, left, right, flag) {
		// This check runs after the base constructor. Exactly one null child throws, while two
		// nulls or two children pass.
		if ((null == left && null != right) || (null != left && null == right))
			throw new System.ArgumentException(MessageResolver.GetMessage("", 61840));

		// Reads LeftChild, RightChild and Header.Key from the base rather than from the
		// parameters.
		if (null != left)
			{Diagnostics.Register(LeftChild, RightChild); Diagnostics.Register(LeftChild, Header.Key);}
	}

	protected internal override bool IsTerminal {
		get {return (bool) CallDispatcher.Invoke("", new object[] { this });}
	}

	private static void Connect(Node first, Node second) {
		CallDispatcher.Invoke("", new object[] { first, second });
	}

	public override Node TransformLeft(Node node) {
		return (Node) CallDispatcher.Invoke("", new object[] { this, node });
	}

	internal ExpressionNode JoinLeft(ExpressionNode other) {
		return (ExpressionNode) CallDispatcher.Invoke("", new object[] { this, other });
	}

	public override Node TransformRight(Node node) {
		return (Node) CallDispatcher.Invoke("", new object[] { this, node });
	}

	internal ExpressionNode JoinRight(ExpressionNode other) {
		return (ExpressionNode) CallDispatcher.Invoke("", new object[] { this, other });
	}

	public override Node Simplify() {
		return (Node) CallDispatcher.Invoke("", new object[] { this });
	}

	public override Node Normalize() {
		return (Node) CallDispatcher.Invoke("", new object[] { this });
	}

	internal override void Complete() {
		CallDispatcher.Invoke("", new object[] { this });
	}
}
