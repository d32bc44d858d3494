/*
 * Maps protobuf Timestamp to and from JSON using only an object with seconds and nanos properties.
 * Reading walks the object's properties and builds a new Timestamp, and writing emits the same
 * two-field object.
 */
namespace Torsavex.Licensing.Service.Converters;

using System;
using Torsavex.Licensing.Service;
using Newtonsoft.Json;
using Timestamp = Google.Protobuf.WellKnownTypes.Timestamp;

internal sealed class TimestampConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Timestamp);
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        // Only the object form is accepted. A null, string or number token throws a JsonException.
        if (reader.TokenType != JsonToken.StartObject)
            throw new JsonException();

        var seconds = 0d;
        var nanoseconds = 0;
        // Loops until EndObject and ignores unrecognised property names. Missing or null fields
        // default to 0.
        while (reader.Read())
        {
            if (reader.TokenType == JsonToken.EndObject)
                break;

            if (reader.TokenType != JsonToken.PropertyName)
                continue;

            var propertyName = reader.Value!.ToString();
            if (propertyName == "seconds")
                seconds = reader.ReadAsDouble().GetValueOrDefault();
            else if (propertyName == "nanos")
                nanoseconds = reader.ReadAsInt32().GetValueOrDefault();
        }

        return new Timestamp
        {
            Seconds = Convert.ToInt64(seconds),
            Nanos = nanoseconds
        };
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        var timeStamp = (Timestamp)value;
        // Emits seconds then nanos, which matches what ReadJson expects.
        writer.WriteStartObject();
        writer.WritePropertyName("seconds");
        writer.WriteValue(timeStamp.Seconds);
        writer.WritePropertyName("nanos");
        writer.WriteValue(timeStamp.Nanos);
        writer.WriteEndObject();
    }
}
