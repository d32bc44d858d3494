/// <summary>
/// A context that does its work only after Start is called.
/// </summary>
internal interface ReportingContext
{
    void Start();
}
