/*
 * Posts a request as JSON and turns the reply into a typed result or a licensing exception. The
 * body is camel-cased with null properties left out. A success reply is deserialized into
 * TResponse, while a failure reply is read as a ServiceError whose numeric code selects the
 * exception type. Transport failures from HttpClient are rewrapped as LicensingServiceException,
 * with the original as the inner exception.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Torsavex.Licensing.Service.Errors;
using Torsavex.Licensing.Service.Types;

namespace Torsavex.Licensing.Service
{
    internal static class HttpClientExtensions
    {
        // Extension method that simulates PostAsJsonAsync
        public static async Task<TResponse> PostAsJsonAsync<TRequest, TResponse>(this HttpClient httpClient, string requestUri, TRequest value, CancellationToken cancellationToken = default)
        {
            var jsonSerializerSettings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
            };

            var content = new StringContent(JsonConvert.SerializeObject(value, jsonSerializerSettings), Encoding.UTF8, "application/json");

            HttpResponseMessage response = null;
            var responseText = string.Empty;
            try
            {
                response = await httpClient.PostAsync(requestUri, content, cancellationToken);
                // The body is read before the status check because both the error path and the
                // success path parse it.
                responseText = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    // A failure body that deserializes to null falls back to an exception carrying
                    // the raw response text.
                    var serviceError = JsonConvert.DeserializeObject<ServiceError>(responseText);

                    if (serviceError != null)
                    {
                        // Two codes get their own exception types; any other code, including a
                        // missing one mapped to Undefined, becomes a plain
                        // LicensingServiceException with the service's message.
                        switch (GetServiceErrorCode(serviceError.Code))
                        {
                            case ServiceErrorCode.RTULimitExceeded:
                                throw new RTULimitExceededException(serviceError.Message);

                            case ServiceErrorCode.LicenseActivationLimitExceeded:
                                throw new LicenseActivationLimitExceededException(serviceError.Message);

                            default:
                                throw new LicensingServiceException(serviceError.Message);
                        }
                    }
                    else
                        throw new LicensingServiceException(responseText);
                }

                return JsonConvert.DeserializeObject<TResponse>(responseText);
            }
            catch (HttpRequestException rhs)
            {
                // Only HttpRequestException is caught here, so the licensing exceptions thrown
                // above pass through unchanged.
                throw new LicensingServiceException("Licensing service request failed.", rhs);
            }
        }

        private static ServiceErrorCode GetServiceErrorCode(int? errorCode)
        { 
            // A null code maps to Undefined; any integer is cast without a range check, so an
            // unlisted value lands in the default case of the caller's switch.
            return errorCode.HasValue ? (ServiceErrorCode)errorCode.Value : ServiceErrorCode.Undefined;
        }
    }
}
