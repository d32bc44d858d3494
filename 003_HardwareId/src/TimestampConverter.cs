/*
 * Converts vnydakzp timestamps for Newtonsoft.Json. Reading accepts only an object with two named
 * properties that fill lxywlunx and lxywluny. Writing produces the same object shape from those
 * two fields.
 */
using System;
using Newtonsoft.Json;

internal sealed class TimestampConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(vnydakzp);
    }
    
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        // Unlike the duration and byte converters, any other token, including null, throws
        // JsonException rather than giving a default.
        if (reader.TokenType != JsonToken.StartObject)
        {
            throw new JsonException();
        }
        double firstValue = 0;
        int secondValue = 0;
        while (reader.Read())
        {
            if (reader.TokenType == JsonToken.EndObject)
            {
                break;
            }
            if (reader.TokenType != JsonToken.PropertyName)
            {
                continue;
            }
            string propertyName = reader.Value.ToString();
            // Names are compared exactly, so case must match. A property that matches neither name
            // is skipped.
            if (!(propertyName == vnydalay.kaikkoud("", 62409)))
            {
                if (propertyName == vnydalay.kaikkoud("", 59340))
                {
                    secondValue = reader.ReadAsInt32() ?? default(int);
                }
                continue;
            }
            // The value is read as a double and later rounded by Convert.ToInt64 with halves to
            // even, so 7.5 becomes 8 and 6.5 becomes 6.
            firstValue = reader.ReadAsDouble() ?? default(double);
        }
        // Properties absent from the object leave their field at zero.
        return new vnydakzp
        {
            lxywlunx = Convert.ToInt64(firstValue),
            lxywluny = secondValue
        };
    }
    
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        vnydakzp timestamp = (vnydakzp)value;
        writer.WriteStartObject();
        writer.WritePropertyName(vnydalay.kaikkoud("", 59811));
        writer.WriteValue(timestamp.lxywlunx);
        writer.WritePropertyName(vnydalay.kaikkoud("", 57427));
        writer.WriteValue(timestamp.lxywluny);
        writer.WriteEndObject();
    }
}
