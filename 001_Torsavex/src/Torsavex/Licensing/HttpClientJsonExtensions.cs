/*
 * Posts a request as JSON and reads the JSON reply. When the license service answers with an error
 * status, it turns the service's error body into typed exceptions. The request is serialized with
 * null members left out and sent with a fixed content type. A success body is deserialized into
 * TResponse. On a failing status, the already read body is parsed as a ServiceErrorResponse and
 * mapped through ToServiceErrorCode.
 */
#pragma warning disable
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Torsavex.Licensing.Service;

using System.Linq.Expressions;
using System.Threading;

#pragma warning disable

namespace Torsavex.Licensing
{
    internal static class HttpClientJsonExtensions
    {
        public static async Task<TResponse> PostAsJsonAsync<TRequest, TResponse>(
            this HttpClient client,
            string requestUri,
            TRequest request,
            CancellationToken token = default)
        {
            // The same settings are used for the request and both replies, so null members are
            // skipped on each side.
            var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
            var json = JsonConvert.SerializeObject(request, settings);
            var content = new StringContent(json, Encoding.UTF8, lmsfghmz.obehuwys(4989));
            var response = await client.PostAsync(requestUri, content, token);
            // The body is read before the status check so the error text is still at hand in the
            // catch block.
            var responseText = await response.Content.ReadAsStringAsync();

            try
            {
                var successResponse = response.EnsureSuccessStatusCode();
                var successText = await successResponse.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<TResponse>(successText, settings);
            }
            catch (HttpRequestException exception)
            {
                try
                {
                    var error = JsonConvert.DeserializeObject<ServiceErrorResponse>(responseText, settings);

                    // Only a body that parses and reports Success as false becomes a typed
                    // exception; any other body falls through to rethrow the original
                    // HttpRequestException.
                    if (error?.Success == false)
                        switch (ToServiceErrorCode(error.Code))
                        {
                            case ServiceErrorCode.AccountNotFound:
                                throw new AccountNotFoundException();
                            case ServiceErrorCode.AccountDisabled:
                                throw new AccountDisabledException();
                            case ServiceErrorCode.UsageApproval:
                                throw new UsageApprovalException();
                            default:
                                // Unmapped codes, including a missing one, go to the int
                                // constructor, which formats the code into the message.
                                throw new LicenseServerException(error.Code ?? lmsfghna.obehuwyw(0));
                        }
                }
                finally
                {
                    responseText = null;
                }

                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// For example, -32002 maps to AccountDisabled; every other value, and null, maps to
        /// UnknownError.
        /// </summary>
        private static ServiceErrorCode ToServiceErrorCode(int? code)
        {
            return code switch
            {
                -32001 => ServiceErrorCode.AccountNotFound,
                -32002 => ServiceErrorCode.AccountDisabled,
                -32003 => ServiceErrorCode.UsageApproval,
                _ => ServiceErrorCode.UnknownError,
            };
        }
    }
}
