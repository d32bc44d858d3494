/*
 * JSON converter for ErrorInfo and its derived types. Reading yields an empty ErrorInfo, and
 * writing ignores the value and always emits the same fixed message object.
 */
using Torsavex.Licensing.Service;
using Newtonsoft.Json;
using System;

namespace Torsavex.Licensing
{
    internal sealed class ErrorInfoConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(ErrorInfo).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Skip consumes the whole value, including nested objects, so the reader ends up past
            // it.
            reader.Skip();
            return new ErrorInfo();
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The new serializer carries over only the caller's contract resolver; with
            // TypeNameHandling.All it also writes a $type entry for the anonymous object.
            new JsonSerializer
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ContractResolver = serializer.ContractResolver,
                DefaultValueHandling = DefaultValueHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.All,
            }.Serialize(writer, new { Message = "Missing license fields" });
        }
    }
}
