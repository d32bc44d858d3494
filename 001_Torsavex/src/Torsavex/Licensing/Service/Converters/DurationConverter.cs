/*
 * Maps protobuf Duration to and from JSON. A bare integer is read as milliseconds, an object is
 * read field by field from its seconds and nanos properties, and any other token gives a zero
 * duration. Writing always emits the seconds/nanos object, so values written here are read back
 * through the object path, not the millisecond one.
 */
namespace Torsavex.Licensing.Service.Converters;

using System;
using Torsavex.Licensing.Service;
using Newtonsoft.Json;
using Duration = Google.Protobuf.WellKnownTypes.Duration;

internal sealed class DurationConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Duration);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        // Example: the integer 1500 becomes 1.5 seconds, which is Seconds 1 and Nanos 500000000.
        // The cast expects the reader to have boxed the number as a long.
        return reader.TokenType switch
        {
            JsonToken.Integer => Duration.FromTimeSpan(TimeSpan.FromMilliseconds((long)reader.Value!)),
            JsonToken.StartObject => ReadDurationValue(reader),
            _ => Duration.FromTimeSpan(TimeSpan.Zero)
        };
    }

    /// <summary>
    /// Advances the reader until EndObject. Property names other than seconds and nanos are
    /// ignored, and fields that are missing or null stay 0 through GetValueOrDefault.
    /// </summary>
    private static Duration ReadDurationValue(JsonReader reader)
    {
        var seconds = 0d;
        var nanoseconds = 0;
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

        return new Duration
        {
            Seconds = Convert.ToInt64(seconds),
            Nanos = nanoseconds
        };
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        var duration = (Duration)value;
        // Writes seconds before nanos, which is the same shape that ReadDurationValue parses.
        writer.WriteStartObject();
        writer.WritePropertyName("seconds");
        writer.WriteValue(duration.Seconds);
        writer.WritePropertyName("nanos");
        writer.WriteValue(duration.Nanos);
        writer.WriteEndObject();
    }
}
