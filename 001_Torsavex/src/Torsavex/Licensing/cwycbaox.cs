/*
 * Three Json.NET converters send TrialRestriction, UsageRestriction and Features through
 * SerializationHelper, whose string form is XML. Reading loads the JSON object, compacts it to
 * text and passes that to FromString with an assembly-qualified type name. Writing turns the value
 * into an XML string, converts that XML to JSON and writes it raw. The classes differ only in the
 * type they handle.
 */
using System;
using System.Xml.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torsavex.Licensing
{
    /// <summary>
    /// This class helps us with json serialization/deserialization
    /// </summary>
    internal sealed class TrialRestrictionConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // This is an exact match, so subclasses of TrialRestriction are not claimed by this
            // converter.
            return (objectType == typeof(TrialRestriction));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jobj = JObject.Load(reader);
            var encodedValue = jobj.ToString(Formatting.None);
            // The name is the type's full name, then a comma and space, then
            // TorsavexLicensingPlatform.AssemblyName, which lets the helper resolve the type by
            // name.
            return SerializationHelper.FromString(typeof(TrialRestriction).FullName + ", " + TorsavexLicensingPlatform.AssemblyName, encodedValue);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var encodedValue = SerializationHelper.ToString(typeof(TrialRestriction).FullName + ", " + TorsavexLicensingPlatform.AssemblyName, value);
            // Parsing throws unless the helper's output is well-formed XML with a single root
            // element.
            var xElement = XElement.Parse(encodedValue);
            // SerializeXNode keeps the root element as the outer JSON property, so the fields end
            // up nested under the element name.
            var jObject = JObject.Parse(JsonConvert.SerializeXNode(xElement));
            // WriteRaw emits the indented text from ToString() as it is, without the writer
            // checking it.
            writer.WriteRaw(jObject.ToString());
        }
    }

    /// <summary>
    /// This class helps us with json serialization/deserialization
    /// </summary>
    internal sealed class UsageRestrictionConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(UsageRestriction));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jobj = JObject.Load(reader);
            var encodedValue = jobj.ToString(Formatting.None);
            return SerializationHelper.FromString(typeof(UsageRestriction).FullName + ", " + TorsavexLicensingPlatform.AssemblyName, encodedValue);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // These are the same steps as the trial converter, with UsageRestriction as the type.
            var encodedValue = SerializationHelper.ToString(typeof(UsageRestriction).FullName + ", " + TorsavexLicensingPlatform.AssemblyName, value);
            var xElement = XElement.Parse(encodedValue);
            var jObject = JObject.Parse(JsonConvert.SerializeXNode(xElement));
            writer.WriteRaw(jObject.ToString());
        }
    }

    /// <summary>
    /// This class helps us with json serialization/deserialization
    /// </summary>
    internal sealed class FeaturesConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(Features));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jobj = JObject.Load(reader);
            var encodedValue = jobj.ToString(Formatting.None);
            return SerializationHelper.FromString(typeof(Features).FullName + ", " + TorsavexLicensingPlatform.AssemblyName, encodedValue);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // These are the same steps again, keyed to Features.
            var encodedValue = SerializationHelper.ToString(typeof(Features).FullName + ", " + TorsavexLicensingPlatform.AssemblyName, value);
            var xElement = XElement.Parse(encodedValue);
            var jObject = JObject.Parse(JsonConvert.SerializeXNode(xElement));
            writer.WriteRaw(jObject.ToString());
        }
    }
}
