/// <summary>
/// A context that does its work only after WriteReport is called.
/// </summary>
internal interface ReportingContext
{
    void WriteReport();
}
