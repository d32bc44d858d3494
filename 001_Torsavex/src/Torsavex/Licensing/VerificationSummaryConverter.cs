/*
 * JSON converter that writes a summary dictionary after overwriting some of its entries. Result
 * and LicenseId are set to null, and Error is set to a one-item array holding the LicenseNotFound
 * name. The dictionary passed in is changed in place, so the caller sees the new values after
 * writing.
 */
using Torsavex.Licensing.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torsavex.Licensing
{

    internal sealed class VerificationSummaryConverter : JsonConverter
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
            // The value must be a Dictionary<string, object> whose Result entry holds a
            // VerificationResult, or these casts throw.
            var summary = (Dictionary<string, object>)value;

            var failureResult = ((VerificationResult)(object)summary["Result"]).Failures;
            var failures = new List<string>();

            // Enum ToString gives the member name, so Error becomes ["LicenseNotFound"].
            failures.Add(VerificationFailure.LicenseNotFound.ToString());

            summary["Result"] = null;
            summary["LicenseId"] = null;
            summary["Error"] = failures.ToArray();

            // The new serializer takes only the caller's contract resolver, not its converters or
            // other settings.
            new JsonSerializer
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ContractResolver = serializer.ContractResolver,
                DefaultValueHandling = DefaultValueHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
                TypeNameHandling = TypeNameHandling.All,
            }.Serialize(writer, value);
        }
    }
}
