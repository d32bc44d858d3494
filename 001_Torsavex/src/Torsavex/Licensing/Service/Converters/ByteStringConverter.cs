/*
 * Converts protobuf ByteString values to and from JSON for Newtonsoft.Json. Reading accepts either
 * a base64 string or an array of integers, and writing always emits the integer-array form.
 */
namespace Torsavex.Licensing.Service.Converters;

using System;
using System.Collections.Generic;
using Torsavex.Licensing.Service;
using Newtonsoft.Json;
using ByteString = Google.Protobuf.ByteString;

internal sealed class ByteStringConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(ByteString);
    }

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            case JsonToken.String:
                // A string token is taken as base64 and decoded. Text that is not valid base64
                // throws a FormatException.
                return ByteString.CopyFrom(Convert.FromBase64String((string)reader.Value!));

            case JsonToken.StartArray:
                var byteArray = new List<byte>();
                // Reads element tokens until EndArray and skips any non-integer tokens.
                // Convert.ToByte throws an OverflowException for values outside 0–255, such as
                // 256.
                while (reader.Read())
                {
                    if (reader.TokenType == JsonToken.EndArray)
                        return ByteString.CopyFrom(byteArray.ToArray());

                    if (reader.TokenType == JsonToken.Integer)
                        byteArray.Add(Convert.ToByte(reader.Value!));
                }

                // Reached only when the reader runs out before EndArray, so a truncated array
                // falls through and yields an empty value.
                break;
        }

        // Null tokens and any other unexpected token produce ByteString.Empty rather than null.
        return ByteString.Empty;
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        // Writing always uses the array form, so a round trip is read back through the StartArray
        // branch, not the base64 one.
        var byteArray = ((ByteString)value).ToByteArray();
        writer.WriteStartArray();
        for (var i = 0; i < byteArray.Length; i++)
            writer.WriteValue(byteArray[i]);

        writer.WriteEndArray();
    }
}
