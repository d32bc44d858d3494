/*
 * Posts a request object as JSON and reads the reply as a typed response. Non-success status codes
 * and HTTP transport failures both become ServiceErrorException. For error replies the body is
 * parsed as a ServiceResponse to take its code and message, and a missing code becomes
 * GenericError.
 */
using Torsavex.Licensing.Service;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Torsavex.Licensing
{
    internal static class HttpClientExtensions
    {
        public static async Task<TResponse> PostJsonAsync<TRequest, TResponse>(this HttpClient client, string requestUri, TRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The body is sent as UTF-8 with the application/json media type.
            var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

            try
            {
                var response = await client.PostAsync(requestUri, content, cancellationToken);
                var responseContent = await response.Content.ReadAsStringAsync();
                var settings = new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                // If the error body deserializes to null, both the code and the message are null,
                // so the code falls back to GenericError.
                if (!response.IsSuccessStatusCode)
                {
                    var error = JsonConvert.DeserializeObject<ServiceResponse>(responseContent, settings);
                    throw new ServiceErrorException(ToErrorCode(error?.Code), error?.Message);
                }

                return JsonConvert.DeserializeObject<TResponse>(responseContent, settings);
            }
            catch (HttpRequestException hre)
            {
                // Transport failures carry no service code, so GenericError is used together with
                // the exception's own message.
                throw new ServiceErrorException(ToErrorCode(null), hre.Message);
            }
        }

        /// <summary>
        /// Any present integer is cast directly, so for example a code of 7 becomes
        /// (ServiceErrorCode)7 whether or not that value has a name.
        /// </summary>
        private static ServiceErrorCode ToErrorCode(int? code) =>
            code == null ? ServiceErrorCode.GenericError : (ServiceErrorCode) code;
    }
}
