/*
 * Read-side converter that captures the current JSON value as compact text and lets
 * LicenseExtension.pqdeaocb build an object of the requested type from it.
 */
using System;
using Torsavex.Licensing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal sealed class kqbemohd : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return false;
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var json = JToken.Load(reader).ToString(Formatting.None);
        return LicenseExtension.pqdeaocb(objectType, json);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
    }
}
