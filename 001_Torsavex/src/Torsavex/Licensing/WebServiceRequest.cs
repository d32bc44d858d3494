/*
 * Declares the Success, Code and Message fields of a web service reply.
 */
using System.Net.Http;
using Torsavex.Licensing.Service;
using Newtonsoft.Json;

namespace Torsavex.Licensing
{
    internal static class WebServiceRequest
    {
    }

    internal sealed class ServiceResponse
    {
        /// <summary>
        /// Nullable, so null means unset, which differs from false or 0.
        /// </summary>
        public bool? Success { get; set; }

        public int? Code { get; set; }

        public string Message { get; set; }
    }
}
