/*
 * Posts a request as JSON and turns the reply into a typed object. One settings object registers
 * the duration, byte and timestamp converters for both writing and reading. The body is first read
 * as vnydakyo, and a reported failure throws vnydakzq with a code from MapErrorCode before the
 * HTTP status is checked. Transport failures surface as vnydakzq with code 503.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

internal static class HttpClientJsonExtensions
{
    public static async Task<TResponse> PostJsonAsync<TRequest, TResponse>(this HttpClient client, string requestUri, TRequest request, CancellationToken cancellationToken = default(CancellationToken))
    {
        JsonSerializerSettings settingsBuilder = new JsonSerializerSettings();
        settingsBuilder.Converters = new List<JsonConverter>
        {
            new DurationConverter(),
            new ByteDataConverter(),
            new TimestampConverter()
        };
        JsonSerializerSettings settings = settingsBuilder;
        try
        {
            StringContent content = new StringContent(JsonConvert.SerializeObject(request, settings), Encoding.UTF8, vnydalay.kaikkoud("", 59910));
            HttpResponseMessage response = await client.PostAsync(requestUri, content, cancellationToken);
            // The body is read as text once and reused for both the status check and the typed
            // result.
            string body = await response.Content.ReadAsStringAsync();
            if (!string.IsNullOrEmpty(body))
            {
                vnydakyo status = JsonConvert.DeserializeObject<vnydakyo>(body, settings);
                // Only an explicit failure that carries a message throws here. Otherwise the HTTP
                // status decides.
                if (status.Success == false && status.Message != null)
                {
                    throw new vnydakzq(status.Message, HttpClientJsonExtensions.MapErrorCode(status.Code), null);
                }
            }
            // A non-2xx reply throws HttpRequestException here, which the catch below turns into
            // vnydakzq with code 503.
            response.EnsureSuccessStatusCode();
            TResponse result = JsonConvert.DeserializeObject<TResponse>(body, settings);
            return result;
        }
        catch (HttpRequestException exception)
        {
            // Only HttpRequestException is wrapped, so cancellation and JSON parsing errors
            // propagate unchanged.
            throw new vnydakzq(exception.Message, 503, exception);
        }
    }
    
    /// <summary>
    /// Maps a server code to the code carried by vnydakzq. Null gives 0, and 401, 500 and 525 to
    /// 529 keep their value. 523 becomes 400 and 524 becomes 102, while 102 and 400 pass through.
    /// Any other value, for example 404 or 200, becomes 500.
    /// </summary>
    private static int MapErrorCode(int? code)
    {
        if (code == null)
        {
            return 0;
        }
        int value = code.GetValueOrDefault();
        if (value > 400)
        {
            switch (value)
            {
                case 401:
                    return 401;
                case 500:
                    return 500;
                case 523:
                    return 400;
                case 524:
                    return 102;
                case 525:
                    return 525;
                case 526:
                    return 526;
                case 527:
                    return 527;
                case 528:
                    return 528;
                case 529:
                    return 529;
                default:
                    return 500;
            }
        }
        if (value == 102)
        {
            return 102;
        }
        if (value == 400)
        {
            return 400;
        }
        return 500;
    }
}
