/*
 * A sealed SignatureNode whose constructor requires left and right to be both null or both set.
 * When they are set, it links declaringNode to targetNode and then to the parameters' Root. Every
 * other member packs its arguments into an object array, calls Dispatcher2.Invoke with its own
 * key, and casts the returned object.
 */
using System;

internal sealed class Token : SignatureNode
{
	/// <summary>
	/// Chains to the four-argument constructor, with the flag taken from the comparison
	/// IntConstants.Mask(0) != 0.
	/// </summary>
	public Token(CurveParameters parameters, TypeRef left, TypeRef right) : this(parameters, left, right, IntConstants.Mask(0) != 0)
	{
	}

	public Token(CurveParameters parameters, TypeRef left, TypeRef right, bool flag) : base(parameters, left, right, flag)
	{
		// Rejects a half-specified pair: exactly one null throws, while both null is accepted and
		// skips linking.
		if ((left == null) != (right == null))
		{
			throw new System.ArgumentException(StringDecoder.Get("李썤灷젫溴", 58410));
		}
		if (left != null)
		{
			// Linking runs only after the base constructor has finished, so it uses whatever
			// declaringNode and targetNode hold at that point.
			TypeLinks.Link(declaringNode, targetNode);
			TypeLinks.Link(declaringNode, parameters.Root);
		}
	}

	protected internal override bool IsUnresolved
	{
		get
		{
			object[] args = new object[1] { this };
			return (bool)Dispatcher2.Invoke("\uE3B0", args);
		}
	}

	/// <summary>
	/// Static, so the object array carries only the two results and no Token.
	/// </summary>
	private static void Substitute(ForwardResult source, ForwardResult target)
	{
		object[] args = new object[2] { source, target };
		Dispatcher2.Invoke("\uE3B1", args);
	}

	public override ForwardResult Substitute(ForwardResult result)
	{
		object[] args = new object[2] { this, result };
		return (ForwardResult)Dispatcher2.Invoke("\uE3B2", args);
	}

	internal Token SubstituteExact(Token token)
	{
		object[] args = new object[2] { this, token };
		return (Token)Dispatcher2.Invoke("\uE3B3", args);
	}

	public override ForwardResult Instantiate(ForwardResult result)
	{
		object[] args = new object[2] { this, result };
		return (ForwardResult)Dispatcher2.Invoke("\uE3B4", args);
	}

	internal Token InstantiateExact(Token token)
	{
		object[] args = new object[2] { this, token };
		return (Token)Dispatcher2.Invoke("\uE3B5", args);
	}

	public override ForwardResult GetElementType()
	{
		object[] args = new object[1] { this };
		return (ForwardResult)Dispatcher2.Invoke("\uE3B6", args);
	}

	public override ForwardResult GetGenericDefinition()
	{
		object[] args = new object[1] { this };
		return (ForwardResult)Dispatcher2.Invoke("\uE3B7", args);
	}

	internal override void Validate()
	{
		object[] args = new object[1] { this };
		Dispatcher2.Invoke("\uE3B8", args);
	}
}
