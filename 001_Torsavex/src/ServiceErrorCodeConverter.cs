/*
 * Json.NET converter that reads a JSON value as an integer and turns it into a ServiceErrorCode,
 * and writes the enum back as its integer value.
 */
using System;
using System.Globalization;
using Torsavex.Licensing.Service;
using Newtonsoft.Json;

internal sealed class ServiceErrorCodeConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return false;
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var code = Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture);
        // Enum.ToObject accepts any integer, so a code with no named member still yields a
        // ServiceErrorCode value instead of throwing.
        return (ServiceErrorCode) Enum.ToObject(typeof(ServiceErrorCode), code);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteValue((int) value);
    }
}
