/// <summary>
/// Pairs a required non-null name with an untyped value. Add either appends into an array value or
/// replaces the value, and ToString writes the pair as "name":value through a JsonWriter that uses
/// this node's Indented flag.
/// </summary>
internal sealed class JsonProperty : JsonNode
{
    private string _name;
    private object _value;

    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    public object Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
        }
    }

    public override bool IsProperty
    {
        get
        {
            return true;
        }
    }

    public JsonProperty(string name)
    {
        if (name == null)
        {
            throw new System.ArgumentNullException("name");
        }
        Name = name;
    }

    public JsonProperty(string name, object value) : this(name)
    {
        Value = value;
    }

    /// <summary>
    /// When Value is an array the item is appended, so adding 1 and then 2 to a property holding []
    /// gives [1,2]. Any other Value, null included, is overwritten by the new item.
    /// </summary>
    public override void Add(object value)
    {
        if (Value is JsonArray)
        {
            ((JsonArray)Value).Add(value);
        } else
        {
            Value = value;
        }
    }

    public override string ToString()
    {
        var writer = new JsonWriter
        {
            Indented = Indented
        };
        writer.WriteProperty(this);
        return writer.ToString();
    }
}
