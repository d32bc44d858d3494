/*
 * Converts vnydakzn values to and from JSON for Newtonsoft.Json. Reading accepts a base64 string
 * or an array of integers. Writing always emits an integer array, so a written value is read back
 * through the array branch.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

internal sealed class ByteDataConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(vnydakzn);
    }
    
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.String)
        {
            // A string token is decoded as base64, and malformed text makes
            // Convert.FromBase64String throw FormatException.
            return vnydakzn.ikmgruoz(Convert.FromBase64String((string)reader.Value));
        }
        if (reader.TokenType == JsonToken.StartArray)
        {
            List<byte> bytes = new List<byte>();
            while (reader.Read())
            {
                if (reader.TokenType == JsonToken.EndArray)
                {
                    return vnydakzn.ikmgruoz(bytes.ToArray());
                }
                // Non-integer tokens inside the array are skipped, and Convert.ToByte throws
                // OverflowException outside 0 to 255, for example on 300.
                if (reader.TokenType == JsonToken.Integer)
                {
                    bytes.Add(Convert.ToByte(reader.Value));
                }
            }
        }
        // Any other token, such as null, or an array that never closes, yields vnydakzn.pcynovbg.
        return vnydakzn.pcynovbg;
    }
    
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        byte[] bytes = ((vnydakzn)value).ikmgruoy();
        // Each byte becomes its own number, so the bytes 1 and 255 are written as [1,255].
        writer.WriteStartArray();
        for (int index = 0; index < bytes.Length; index++)
        {
            byte current = bytes[index];
            writer.WriteValue(current);
        }
        writer.WriteEndArray();
    }
}
