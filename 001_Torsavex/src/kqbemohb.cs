/*
 * Extension that posts a request as JSON to a URI and deserializes the reply body into the
 * response type, using the same settings and converters in both directions. Only
 * HttpRequestException is turned into LicensingUnavailableException; cancellation and JSON errors
 * propagate unchanged.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torsavex.Licensing;
using Torsavex.Licensing.Service;
using Newtonsoft.Json;

internal static class kqbemohb
{
    public static async Task<TResponse> nerxxrsk<TRequest, TResponse>(this HttpClient client, string requestUri, TRequest request, CancellationToken cancellationToken = default (CancellationToken))
    {
        try
        {
            var serializerSettings = new JsonSerializerSettings
            {
                Formatting = kqbemozy.uchkjgxh
            };
            serializerSettings.Converters.Add(new kqbemohc());
            serializerSettings.Converters.Add(new kqbemohd());
            serializerSettings.Converters.Add(new kqbemohe());
            var content = new StringContent(JsonConvert.SerializeObject(request, serializerSettings), Encoding.UTF8, pwqccixa.lgrwcyfq);
            string responseText;
            // The body is read whatever the status code, so an error reply is still deserialized
            // into TResponse.
            using (var response = await client.PostAsync(requestUri, content, cancellationToken))
                responseText = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<TResponse>(responseText, serializerSettings);
        }
        catch (HttpRequestException ex)
        {
            throw new LicensingUnavailableException(Message.pgejguza, ex);
        }
    }
    
    private static ServiceErrorCode GetErrorCode(int? code)
    {
        // A missing code maps to Undefined; any integer, named or not, is converted through
        // Enum.ToObject.
        return !code.HasValue ? ServiceErrorCode.Undefined : (ServiceErrorCode) Enum.ToObject(typeof(ServiceErrorCode), code.Value);
    }
}
