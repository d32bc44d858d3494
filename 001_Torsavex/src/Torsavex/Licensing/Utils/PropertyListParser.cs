using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Torsavex.Licensing.Json;

namespace Torsavex.Licensing.Utils
{
    /// <summary>
    /// Reads an XML property list into dictionaries, arrays, strings, numbers, booleans, dates and data.
    /// </summary>
    internal static class PropertyListParser
    {
        public static object Parse(string text)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(new StringReader(text), settings))
            {
                var root = XDocument.Load(reader).Root;
                var value = root?.Name.LocalName == "plist" ? root.Elements().FirstOrDefault() : root;
                return value == null ? null : ReadValue(value);
            }
        }

        private static object ReadValue(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "dict":
                    var dictionary = new PlistDictionary();
                    string key = null;
                    foreach (var child in element.Elements())
                    {
                        if (child.Name.LocalName == "key")
                            key = child.Value;
                        else if (key != null)
                        {
                            dictionary.Values[key] = ReadValue(child);
                            key = null;
                        }
                    }
                    return dictionary;
                case "array":
                    var array = new PlistArray();
                    foreach (var child in element.Elements())
                        array.Items.Add(ReadValue(child));
                    return array;
                case "integer":
                    return long.TryParse(element.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : (object)element.Value;
                case "real":
                    return double.Parse(element.Value, CultureInfo.InvariantCulture);
                case "true":
                    return true;
                case "false":
                    return false;
                case "date":
                    return DateTime.Parse(element.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                case "data":
                    return Convert.FromBase64String(string.Concat(element.Value.Where(c => !char.IsWhiteSpace(c))));
                default:
                    return element.Value;
            }
        }
    }
}
