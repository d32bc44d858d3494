/*
 * Posts a request object as JSON to a URL and turns the reply into a typed response or an
 * exception, with three JSON converters giving the wire shapes of three custom value types.
 * PostJsonAsync serializes the request and parses the reply with one settings object, so each
 * custom type is written and read through the same converter. The reply body is checked first as
 * an error envelope, then the HTTP status is checked, and only then is the body parsed into the
 * caller's type. Failures leave as cjfovxqo, carrying a code from MapErrorCode or 503 for
 * transport and status errors.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

internal static class HttpClientJsonExtensions {
	public static async Task<TResponse> PostJsonAsync<TRequest, TResponse>(this HttpClient client, string url, TRequest request, CancellationToken cancellationToken = default(CancellationToken)) {
        try {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.Converters = new List<JsonConverter>() { new TimeStampJsonConverter(), new ByteDataJsonConverter(), new TimeCounterJsonConverter() };
            StringContent content = new StringContent(JsonConvert.SerializeObject((object) request, settings), System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, content, cancellationToken);
            string text = await response.Content.ReadAsStringAsync();
            if (!string.IsNullOrEmpty(text)) {
                cjfovxpm result = JsonConvert.DeserializeObject<cjfovxpm>(text, settings);
                // The envelope check runs before the status check, so a failure message in the
                // body wins over the HTTP status. A failed reply with a null Message, or an empty
                // body, falls through to EnsureSuccessStatusCode instead.
                if (result.Success == false) {
                    if (result.Message != null) {
                        throw new cjfovxqo(result.Message, MapErrorCode(result.Code), null);
                    }
                }
            }

            // A non-success status throws HttpRequestException, which the catch below reports with
            // code 503. For example, a 404 reply with no envelope message reaches the caller as
            // 503.
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<TResponse>(text, settings);
        } catch (HttpRequestException ex) {
            throw new cjfovxqo(ex.Message, 503, ex);
        }
    }

    /// <summary>
    /// A missing code gives 0, 523 becomes 400 and 524 becomes 102. The other listed codes pass
    /// through unchanged, and any other value becomes 500, so 418 maps to 500.
    /// </summary>
    private static int MapErrorCode(int? code) {
        if (!code.HasValue) {
            return 0;
        }

        switch (code.GetValueOrDefault()) {
            case 523: return 400;
            case 524: return 102;
            case 400: return 400;
            case 401: return 401;
            case 102: return 102;
            case 525: return 525;
            case 526: return 526;
            case 527: return 527;
            case 528: return 528;
            case 529: return 529;
            case 500: return 500;
            default: return 500;
        }
    }
}

internal sealed class TimeStampJsonConverter: JsonConverter {
	public override bool CanConvert(Type objectType) {
        return objectType == typeof(cjfovxqm);
    }

	/// <summary>
	/// An object gives a value built from its two members, and a member that is missing stays 0.
	/// "$timeticks" is read as a double and rounded by Convert.ToInt64, so 2.5 gives 2 and 3.5
	/// gives 4. A bare integer is taken as milliseconds and passed to cjfovxqm.aqxydluj, and any
	/// other token gives aqxydluj(TimeSpan.Zero).
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
        if (reader.TokenType == Newtonsoft.Json.JsonToken.StartObject) {
            double ticks = 0.0;
            int counter = 0;
            while (reader.Read()) {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.EndObject) {
                    break;
                }

                if (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName) {
                    switch (reader.Value.ToString()) {
                        case "$timeticks":
                            ticks = reader.ReadAsDouble().GetValueOrDefault();
                            break;
                        case "$timecounter":
                            counter = reader.ReadAsInt32().GetValueOrDefault();
                            break;
                    }
                }
            }

            return new cjfovxqm() {xsgsqkhm = Convert.ToInt64(ticks), xsgsqkhn = counter};
        } else {
            if (reader.TokenType == Newtonsoft.Json.JsonToken.Integer) {
                return cjfovxqm.aqxydluj(TimeSpan.FromMilliseconds((double) (long) reader.Value));
            }
        }

        return cjfovxqm.aqxydluj(TimeSpan.Zero);
    }

	/// <summary>
	/// Always writes the object form, so the integer form is only ever read, never produced.
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
        cjfovxqm timeStamp = (cjfovxqm) value;
        writer.WriteStartObject();
        writer.WritePropertyName("$timeticks");
        writer.WriteValue(timeStamp.xsgsqkhm);
        writer.WritePropertyName("$timecounter");
        writer.WriteValue(timeStamp.xsgsqkhn);
        writer.WriteEndObject();
    }
}

internal sealed class ByteDataJsonConverter: JsonConverter {
	public override bool CanConvert(Type objectType) {
        return objectType == typeof(cjfovxql);
    }

	/// <summary>
	/// Non-integer array elements are skipped, and an integer outside 0 to 255 makes Convert.ToByte
	/// throw OverflowException. A string is decoded as Base64 and throws FormatException if it is
	/// malformed. Any other token, or an array whose end is never reached, returns
	/// cjfovxql.oqsepkgi.
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
        if (reader.TokenType == Newtonsoft.Json.JsonToken.StartArray) {
            List<byte> bytes = new List<byte>();
            while (reader.Read()) {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.EndArray) {
                    return cjfovxql.gsquecwu(bytes.ToArray());
                }

                if (reader.TokenType == Newtonsoft.Json.JsonToken.Integer) {
                    bytes.Add(Convert.ToByte(reader.Value));
                }
            }
        } else {
            if (reader.TokenType == Newtonsoft.Json.JsonToken.String) {
                return cjfovxql.gsquecwu(Convert.FromBase64String((string) reader.Value));
            }
        }

        return cjfovxql.oqsepkgi;
    }

	/// <summary>
	/// Writes one number per byte, so bytes 1 and 255 become [1,255] rather than a Base64 string,
	/// although reading accepts both forms.
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
        byte[] bytes;
        byte current;
        int index;
        bytes = ((cjfovxql) value).gsquecwt();
        writer.WriteStartArray();
        for (index = 0; index < bytes.Length; index += 1) {
            current = bytes[index];
            writer.WriteValue(current);
        }

        writer.WriteEndArray();
    }
}

internal sealed class TimeCounterJsonConverter: JsonConverter {
	public override bool CanConvert(Type objectType) {
        return objectType == typeof(cjfovxqn);
    }

	/// <summary>
	/// Uses the same member names and rounding as TimeStampJsonConverter but for cjfovxqn. A token
	/// that is not an object throws JsonException instead of falling back to a default value.
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
        if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject) {
            throw new JsonException();
        }

        double ticks = 0.0;
        int counter = 0;
        while (reader.Read()) {
            if (reader.TokenType == Newtonsoft.Json.JsonToken.EndObject) {
                break;
            }

            if (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName) {
                switch (reader.Value.ToString()) {
                    case "$timeticks":
                        ticks = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "$timecounter":
                        counter = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                }
            }
        }

        return new cjfovxqn() {xgtahiip = Convert.ToInt64(ticks), xgtahiiq = counter};
    }

	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
        cjfovxqn timeCounter = (cjfovxqn) value;
        writer.WriteStartObject();
        writer.WritePropertyName("$timeticks");
        writer.WriteValue(timeCounter.xgtahiip);
        writer.WritePropertyName("$timecounter");
        writer.WriteValue(timeCounter.xgtahiiq);
        writer.WriteEndObject();
    }
}
