/*
 * Converts vnydakzo durations for Newtonsoft.Json. Reading accepts either a bare integer, treated
 * as milliseconds, or an object whose two named properties fill cfurnglf and cfurnglg. Writing
 * always produces the object form from those two fields.
 */
using System;
using Newtonsoft.Json;

internal sealed class DurationConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(vnydakzo);
    }
    
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Integer)
        {
            // An integer passes through TimeSpan.FromMilliseconds, so 1500 becomes 1.5 seconds
            // before vnydakzo.niwlypki builds the value.
            return vnydakzo.niwlypki(TimeSpan.FromMilliseconds((double)(long)reader.Value));
        }
        if (reader.TokenType == JsonToken.StartObject)
        {
            double firstValue = default(double);
            int secondValue = default(int);
            while (reader.Read())
            {
                if (reader.TokenType == JsonToken.EndObject)
                {
                    break;
                }
                // Only property names are examined, and plain values of unrecognised properties
                // are stepped over by the next Read.
                if (reader.TokenType != JsonToken.PropertyName)
                {
                    continue;
                }
                string propertyName = reader.Value.ToString();
                if (propertyName == vnydalay.kaikkoud("", 58999))
                {
                    // ReadAsDouble consumes the value, and a null value leaves zero.
                    firstValue = reader.ReadAsDouble() ?? default(double);
                }
                else if (propertyName == vnydalay.kaikkoud("", 60409))
                {
                    secondValue = reader.ReadAsInt32() ?? default(int);
                }
            }
            return new vnydakzo
            {
                cfurnglf = Convert.ToInt64(firstValue),
                cfurnglg = secondValue
            };
        }
        // Any other token, including null, gives a zero-length duration instead of throwing.
        return vnydakzo.niwlypki(TimeSpan.Zero);
    }
    
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        vnydakzo duration = (vnydakzo)value;
        writer.WriteStartObject();
        writer.WritePropertyName(vnydalay.kaikkoud("", 59656));
        writer.WriteValue(duration.cfurnglf);
        writer.WritePropertyName(vnydalay.kaikkoud("", 61517));
        writer.WriteValue(duration.cfurnglg);
        writer.WriteEndObject();
    }
}
