using System;

internal abstract class JsonNode
{
    private bool indented;

    public abstract void Add(object value);

    /// <summary>
    /// Create an instance of JsonObject from string
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public static JsonNode Parse(string json)
    {
        if (json == null)
            throw new ArgumentNullException("json");

        var parser = new qqdebwcy();

        return parser.wnyhbexh(json);
    }

    /// <summary>
    /// Is this value an object
    /// </summary>
    public virtual bool IsObject
    {
        get { return false; }
    }

    /// <summary>
    /// Is this object an array
    /// </summary>
    public virtual bool IsArray
    {
        get { return false; }
    }

    /// <summary>
    /// Is this value a value (not an object or array)
    /// </summary>
    public virtual bool IsValue
    {
        get { return false; }
    }

    public bool Indented
    {
        get { return indented; }
    }
}
