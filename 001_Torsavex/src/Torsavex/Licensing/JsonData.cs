/*
 * Defines a small JSON tree model. JsonProperty pairs a name with a value, and JsonArray holds an
 * ordered list of values. Both render themselves by copying their own Indent flag onto a fresh
 * JsonWriter. Parse hands the input text to efcrdmcn and returns whatever its ceigupxq call
 * yields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torsavex.Licensing;

internal abstract class JsonData
{
	private bool indent;

	public virtual bool IsObject => false;

	public virtual bool IsArray => false;

	public virtual bool IsProperty => false;

	public bool Indent
	{
		get
		{
			return indent;
		}
		set
		{
			indent = value;
		}
	}

	public abstract void Add(object item);

	/// <summary>
	/// A null string throws before any parser is created, so the parser never sees null input.
	/// </summary>
	public static JsonData Parse(string json)
	{
		if (json == null)
		{
			throw new ArgumentNullException("Can't load from null string.");
		}
		efcrdmcn parser = new efcrdmcn();
		return parser.ceigupxq(json);
	}
}
internal sealed class JsonProperty : JsonData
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
		if (name == null)
		{
			throw new ArgumentNullException("Name is required.");
		}
		Name = name;
	}

	public JsonProperty(string name, object value)
		: this(name)
	{
		Value = value;
	}

	/// <summary>
	/// When the current value is a JsonArray, the item is appended to it, so repeated Adds
	/// accumulate. Otherwise the item replaces the old value: Add(1) then Add(2) on a fresh
	/// property leaves Value as 2.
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

	/// <summary>
	/// Indent set on this property affects only this rendering, because a new writer is built on
	/// each call.
	/// </summary>
	public override string ToString()
	{
		JsonWriter writer = new JsonWriter();
		writer.Indent = Indent;
		writer.WriteProperty(this);
		return writer.ToString();
	}
}
internal sealed class JsonArray : JsonData, IEnumerable<object>, IEnumerable
{
	private readonly List<object> items;

	/// <summary>
	/// This exposes the live list, so changes made through it show up in Count, enumeration and
	/// ToString output.
	/// </summary>
	public List<object> Items => items;

	public override bool IsArray => true;

	public int Count => Items.Count;

	public JsonArray()
	{
		items = new List<object>();
	}

	public override void Add(object item)
	{
		Items.Add(item);
	}

	public override string ToString()
	{
		JsonWriter writer = new JsonWriter();
		writer.Indent = Indent;
		writer.WriteArray(this);
		return writer.ToString();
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
