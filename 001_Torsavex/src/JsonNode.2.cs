/// <summary>
/// Base for the JSON tree nodes. Each Is* flag is false here and overridden to true by the matching
/// subclass. Indented is the flag each node hands to its writer in ToString, and Parse passes
/// non-null text to a JsonParser.
/// </summary>
internal abstract class JsonNode
{
    private bool _indented;

    public static JsonNode Parse(string text)
    {
        if (text == null)
        {
            throw new System.ArgumentNullException("text");
        }
        var parser = new JsonParser();
        return parser.Parse(text);
    }

    public virtual bool IsObject
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsArray
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsProperty
    {
        get
        {
            return false;
        }
    }

    public bool Indented
    {
        get
        {
            return _indented;
        }
        set
        {
            _indented = value;
        }
    }

    protected JsonNode()
    {
    }

    public abstract void Add(object value);
}
