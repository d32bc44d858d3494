/// <summary>
/// Holds an ordered list of untyped JSON array elements. Add appends to Items, and ToString renders
/// the array through a new JsonWriter that takes this node's Indented flag and the writer's default
/// four-space indent.
/// </summary>
internal sealed class JsonArray : JsonNode
{
    private System.Collections.Generic.List<object> _items;

    public System.Collections.Generic.List<object> Items
    {
        get
        {
            return _items;
        }
        set
        {
            _items = value;
        }
    }

    public override bool IsArray
    {
        get
        {
            return true;
        }
    }

    public JsonArray()
    {
        Items = new System.Collections.Generic.List<object>();
    }

    public override void Add(object value)
    {
        Items.Add(value);
    }

    public override string ToString()
    {
        var writer = new JsonWriter
        {
            Indented = Indented
        };
        writer.WriteArray(this);
        return writer.ToString();
    }
}
