/*
 * Holds an ordered list of arbitrary values and turns it into JSON text by handing the list to
 * JsonWriter, which writes each item according to its runtime type. Enumeration passes straight
 * through to the backing list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class JsonArray : JsonNode, IEnumerable<object>
{
    private readonly List<object> items;

    public List<object> Items
    {
        get
        {
            return this.items;
        }
    }

    /// <summary>
    /// Boolean to represent if this is an array
    /// </summary>
    public override bool IsArray
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Create a new JsonArray object
    /// </summary>
    public JsonArray()
    {
        this.items = new List<object>();
    }

    /// <summary>
    /// Appends any value, null included, with no type check. JsonWriter later writes null as null
    /// and writes an unrecognised type as quoted text.
    /// </summary>
    public override void Add(object value)
    {
        this.Items.Add(value);
    }

    public override string ToString()
    {
        var writer = new JsonWriter();

        writer.PrettyPrint = this.Indented;
        writer.WriteArray(this);

        return writer.ToString();
    }

    /// <summary>
    /// The list's struct enumerator is boxed by the cast and still walks the items in order.
    /// </summary>
    public System.Collections.Generic.IEnumerator<object> GetEnumerator()
    {
        return (System.Collections.Generic.IEnumerator<object>)Items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return (System.Collections.IEnumerator)Items.GetEnumerator();
    }
}
