/*
 * Pairs a required name with a value of any type, possibly null. Add and ToString let the property
 * be filled and rendered like the other nodes.
 */
using System;

internal sealed class JsonProperty : JsonNode
{
	private string name;
	private object value;

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public object Value
	{
		get
		{
			return value;
		}
		set
		{
			this.value = value;
		}
	}

	public override bool IsProperty => true;

	public JsonProperty(string name)
	{
		// The name check runs in both constructors, because the two-argument form chains here
		// first.
		if (name == null)
		{
			throw new ArgumentNullException(StringTable.Get("", 63711));
		}
		Name = name;
	}

	public JsonProperty(string name, object value)
		: this(name)
	{
		Value = value;
	}

	/// <summary>
	/// If the value is a JsonArray, the item is appended to it. Otherwise the item replaces the
	/// value, so calling Add twice on a non-array property keeps only the last item.
	/// </summary>
	public override void Add(object item)
	{
		if (Value is JsonArray)
		{
			((JsonArray)Value).Add(item);
		}
		else
		{
			Value = item;
		}
	}

	public override string ToString()
	{
		JsonWriter writer = new JsonWriter();
		writer.Indented = Indented;
		JsonWriter writer2 = writer;
		writer2.WriteProperty(this);
		return writer2.ToString();
	}
}
