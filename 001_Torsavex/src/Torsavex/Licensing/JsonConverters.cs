/*
 * Provides three Newtonsoft.Json converters. DateTimeOffset values are written in round-trip form,
 * TimeSpan values in the general long form, and enums by name. Each converter parses with the
 * invariant culture when reading. The DateTimeOffset and TimeSpan converters also accept their
 * nullable forms and read a null or empty string as null only for those.
 */
#pragma warning disable
using System;
using Newtonsoft.Json;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Torsavex.Licensing
{
    internal sealed class DateTimeOffsetJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTimeOffset) ||
                   objectType == typeof(DateTimeOffset?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Only the nullable target may turn empty input into null.
            bool isNullable = objectType == typeof(DateTimeOffset?);

            // If the reader already parsed a date token, that value is returned as a DateTimeOffset;
            // depending on the serializer's date parsing setting it may arrive as a DateTime,
            // which is converted.
            if (reader.TokenType == JsonToken.Date)
            {
                return reader.Value is DateTime
                    ? (object)new DateTimeOffset((DateTime)reader.Value)
                    : reader.Value;
            }

            // Any other token is taken as a string; IsNullOrEmpty also covers a null token, but
            // for a non-nullable target DateTimeOffset.Parse throws on null or empty text.
            var text = (string)reader.Value;

            return string.IsNullOrEmpty(text) && isNullable
                ? null
                : (object)DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The "o" format keeps the offset and full tick precision, so ReadJson can parse it
            // back.
            writer.WriteValue(((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture));
        }
    }

    internal sealed class TimeSpanJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(TimeSpan) ||
                   objectType == typeof(TimeSpan?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Date)
            {
                return reader.Value;
            }

            var text = (string)reader.Value;

            // Empty or null text gives null only for TimeSpan?; for plain TimeSpan, Parse throws.
            return string.IsNullOrEmpty(text) && objectType == typeof(TimeSpan?)
                ? null
                : (object)TimeSpan.Parse(text, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The "G" format always includes days, so 90 minutes is written as 0:01:30:00.0000000.
            writer.WriteValue(((TimeSpan)value).ToString("G", CultureInfo.InvariantCulture));
        }
    }

    internal sealed class EnumStringJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Applies to every enum type, so one instance covers all enums a serializer meets.
            return objectType.IsEnum;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Enum.Parse is case-sensitive here, accepts a comma list or numeric text, and throws
            // on a null or unknown name.
            return Enum.Parse(objectType, (string)reader.Value);
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A flags combination is written as a comma list, and a value with no name is written
            // as its number.
            writer.WriteValue(((Enum)value).ToString());
        }
    }
}
