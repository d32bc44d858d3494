/// <summary>
/// A mutable name and value pair with no validation.
/// </summary>
internal struct NameValuePair2
{
    public string Name;
    public string Value;
}
