using System.Net.Http;
using System.Net.Http.Headers;
using Torsavex.Licensing.Service;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides extensions for reading and writing to HTTP services.
    /// </summary>
    internal static class HttpClientExtensions
    {
    }
}
