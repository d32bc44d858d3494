namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides queries against Windows Management Instrumentation
    /// </summary>
    internal static class WmiQuery
    {
    }
}
