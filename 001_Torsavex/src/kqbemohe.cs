/*
 * Read-side converter for objects wrapped as a "$type" name plus a "Content" value; both are
 * passed, with Content as compact JSON, to pqdeaoki.ritlvpow together with the requested type.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal sealed class kqbemohe : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return false;
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var token = JToken.Load(reader);
        // A token with no Content property makes the ToString call throw NullReferenceException.
        return pqdeaoki.ritlvpow(objectType, token["$type"].Value<string>(), token["Content"].ToString(Formatting.None));
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
    }
}
