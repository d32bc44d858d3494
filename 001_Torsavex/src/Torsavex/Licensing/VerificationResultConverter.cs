/*
 * JSON converter for VerificationResult types. When writing, it rebuilds the value as a
 * PublicVerificationResult from its License and Failures and serializes that copy with a separate
 * serializer.
 */
using Torsavex.Licensing.Service;
using Newtonsoft.Json;
using System;

namespace Torsavex.Licensing
{
    internal sealed class VerificationResultConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(VerificationResult).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return true;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            VerificationResult result = (VerificationResult)value;

            // Only License and Failures are carried over, so no other member of the incoming
            // result is written.
            result = new PublicVerificationResult(result.License, result.Failures);
            // The new serializer takes only the caller's contract resolver, not its converters or
            // other settings; with TypeNameHandling.All the output includes a $type entry for
            // PublicVerificationResult.
            new JsonSerializer
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ContractResolver = serializer.ContractResolver,
                DefaultValueHandling = DefaultValueHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.All,
            }.Serialize(writer, result);
        }
    }
}
