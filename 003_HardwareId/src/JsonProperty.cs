using System;

internal sealed class JsonProperty : JsonNode
{
    private string name;
    private object value;

    /// <summary>
    /// Returns the name of this pair
    /// </summary>
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// Returns the value of this property
    /// </summary>
    public object Value
    {
        get { return this.value; }
        set { this.value = value; }
    }

    /// <summary>
    /// Returns a boolean to represent if this is a value or not
    /// </summary>
    public override bool IsValue
    {
        get { return true; }
    }

    /// <summary>
    /// Create a new pair with the given name
    /// </summary>
    /// <param name="name"></param>
    public JsonProperty(string name)
    {
        if (name == null)
            throw new ArgumentNullException("name");

        this.Name = name;
    }

    /// <summary>
    /// Create a new pair with the given name and value
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public JsonProperty(string name, object value)
        : this(name)
    {
        this.Value = value;
    }

    public override void Add(object value)
    {
        if (this.Value is JsonArray)
        {
            ((JsonArray)this.Value).Add(value);
            return;
        }

        this.Value = value;
    }

    public override string ToString()
    {
        var writer = new JsonWriter();

        writer.PrettyPrint = this.Indented;
        writer.WriteProperty(this);

        return writer.ToString();
    }
}
