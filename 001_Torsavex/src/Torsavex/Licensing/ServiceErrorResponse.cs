/*
 * Holds the JSON error body returned by the license service; every member is nullable, so absent
 * fields stay null.
 */
#pragma warning disable
using Torsavex.Licensing.Service;
using System.Net.Http;

#pragma warning disable

namespace Torsavex.Licensing
{
    internal sealed class ServiceErrorResponse
    {
        public bool? Success { get; set; }

        public int? Code { get; set; }

        public string Message { get; set; }
    }
}
