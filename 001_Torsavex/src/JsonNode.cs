/*
 * Base type whose subclasses report their kind through the Is* flags and define what Add means,
 * while Indented is read when they render themselves.
 */
using System;

internal abstract class JsonNode
{
	private bool indented;

	public abstract void Add(object value);

	public static JsonNode Parse(string text)
	{
		// Rejects null before any parsing.
		if (text == null)
		{
			throw new ArgumentNullException(StringTable.Get("", 61045));
		}
		JsonParser parser = new JsonParser();
		return parser.Parse(text);
	}

	public virtual bool IsObject => false;

	public virtual bool IsArray => false;

	public virtual bool IsProperty => false;

	public bool Indented
	{
		get
		{
			return indented;
		}
		set
		{
			indented = value;
		}
	}

	protected JsonNode()
	{
	}
}
