namespace Torsavex.Licensing
{
    /// <summary>
    /// The error details of a service reply.
    /// </summary>
    internal sealed class ErrorInfo
    {
    }
}
