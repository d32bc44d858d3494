/*
 * Posts an object as a JSON body and deserializes the reply using the Duration, ByteString and
 * Timestamp converters. The response body is first probed as a ServiceError. If it reports failure
 * with a message, a ServiceException with a mapped code is thrown before the HTTP status is even
 * checked. A non-success status without such a body, or a transport failure, surfaces as an
 * HttpRequestException, which is wrapped as Unavailable. Other exceptions, such as JSON parse
 * errors, propagate unwrapped.
 */
namespace Torsavex.Licensing.Service;

using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

static class HttpClientExtensions
{
    public static async Task<TResult> PostJsonAsync<TParam, TResult>(this HttpClient client, string uri, TParam param,
        CancellationToken cancellationToken = default)
    {
        try
        {
            // The request is serialized with default settings, so the custom converters apply only
            // to reading the response.
            var content = new StringContent(JsonConvert.SerializeObject(param), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(uri, content, cancellationToken);
            var responseText = await response.Content.ReadAsStringAsync();
            var settings = new JsonSerializerSettings
            {
                Converters =
                    new System.Collections.Generic.List<JsonConverter>
                    {
                        new Torsavex.Licensing.Service.Converters.DurationConverter(),
                        new Torsavex.Licensing.Service.Converters.ByteStringConverter(),
                        new Torsavex.Licensing.Service.Converters.TimestampConverter()
                    }
            };

            // An empty body skips the error probe. If the status is successful, deserializing the
            // empty text gives a null or default TResult.
            if (!string.IsNullOrEmpty(responseText))
            {
                var errorResult = JsonConvert.DeserializeObject<Torsavex.Licensing.Service.Types.ServiceError>(responseText, settings);
                // A body counts as a service error only when Success is false and a Message is
                // present. Otherwise control moves on to the status check.
                if (errorResult.Success == false && errorResult.Message != null)
                    throw new ServiceException(errorResult.Message, GetServiceErrorCodeFromCode(errorResult.Code), null);
            }

            response.EnsureSuccessStatusCode();

            var result = JsonConvert.DeserializeObject<TResult>(responseText, settings);
            return result;
        }
        catch (HttpRequestException ex)
        {
            // Covers both failures from PostAsync and the non-success status raised by
            // EnsureSuccessStatusCode, so a 404 with no error body ends up here as Unavailable.
            throw new ServiceException(ex.Message, ServiceErrorCode.Unavailable, ex);
        }
    }

    /// <summary>
    /// A null code yields Unknown. The codes 102 and 524 map to Timeout, 400 and 523 to BadRequest,
    /// and 525 to 529 to the resource-specific values. Every other code, for example 200, 404 or
    /// 503, falls through to ServerError.
    /// </summary>
    private static ServiceErrorCode GetServiceErrorCodeFromCode(int? errorCode)
    {
        if (!errorCode.HasValue)
            return ServiceErrorCode.Unknown;

        return (errorCode.Value) switch
        {
            102 => ServiceErrorCode.Timeout,
            400 => ServiceErrorCode.BadRequest,
            > 400 => errorCode.Value switch
            {
                401 => ServiceErrorCode.Unauthorized,
                500 => ServiceErrorCode.ServerError,
                523 => ServiceErrorCode.BadRequest,
                524 => ServiceErrorCode.Timeout,
                525 => ServiceErrorCode.ResourceNotFound,
                526 => ServiceErrorCode.ResourceAlreadyExists,
                527 => ServiceErrorCode.ResourceAccessDenied,
                528 => ServiceErrorCode.ResourceExhausted,
                529 => ServiceErrorCode.ResourceInvalidState,
                _ => ServiceErrorCode.ServerError
            },
            _ => ServiceErrorCode.ServerError
        };
    }
}
