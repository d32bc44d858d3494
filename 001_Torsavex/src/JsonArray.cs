/*
 * Holds a JSON array as a list of arbitrary values. Add appends to the list, and enumeration walks
 * it in insertion order. ToString renders the array through a fresh JsonWriter that copies this
 * node's Indented flag.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class JsonArray : JsonNode, IEnumerable<object>, IEnumerable
{
	private readonly List<object> items;

	public List<object> Items => items;

	public override bool IsArray => true;

	public int Count => Items.Count;

	public JsonArray()
	{
		items = new List<object>();
	}

	public override void Add(object value)
	{
		Items.Add(value);
	}

	public override string ToString()
	{
		JsonWriter writer = new JsonWriter();
		writer.Indented = Indented;
		// A new writer per call means each ToString starts from an empty buffer at nesting depth
		// zero.
		JsonWriter writer2 = writer;
		writer2.WriteArray(this);
		return writer2.ToString();
	}

	public IEnumerator<object> GetEnumerator()
	{
		return Items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return Items.GetEnumerator();
	}
}
