using System.Net.Http;
using Newtonsoft.Json;

namespace Torsavex.Licensing.Service.Types
{
    // Error returned by the licensing service
    internal sealed class ServiceError
    {
        public bool? Success { get; set; }
        /// <summary>
        /// Nullable so that an error without a code deserializes as null and maps to Undefined.
        /// </summary>
        public int? Code { get; set; }
        public string Message { get; set; }
    }
}
