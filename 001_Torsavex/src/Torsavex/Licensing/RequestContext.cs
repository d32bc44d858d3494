using Newtonsoft.Json;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Holds the outcome of a service request
    /// </summary>
    internal sealed class RequestContext
    {
        public bool? Success { get; set; }
        public int? Code { get; set; }
        public string Message { get; set; }
    }
}
