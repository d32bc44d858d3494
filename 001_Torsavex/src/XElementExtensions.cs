using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

/// <summary>
/// Class that contains extension methods for XElement
/// </summary>
static class XElementExtensions
{
    #region XElementExtension

    /// <summary>
    /// Each reader takes an attribute name on the given element, so callers keep attribute names
    /// consistent with the writers.
    /// </summary>
    public static string GetStringValue(this XElement element, string attributeName)
    {
        XAttribute attribute = element.Attribute(attributeName);
        return attribute == null ? null : attribute.Value;
    }

    public static byte[] GetBytesValue(this XElement element, string attributeName)
    {
        string value = element.GetStringValue(attributeName);
        return string.IsNullOrEmpty(value) ? null : Convert.FromBase64String(value);
    }

    public static byte[] GetElementBytes(this XElement element)
    {
        return string.IsNullOrEmpty(element.Value) ? null : Convert.FromBase64String(element.Value);
    }

    /// <summary>
    /// The default is used in place of the attribute's value; it is empty when the caller omits it.
    /// </summary>
    public static string GetValueOrDefault(this XElement element, string attributeName, string defaultValue = "")
    {
        return element.GetStringValue(attributeName) ?? defaultValue;
    }

    /// <summary>
    /// Nullable, so a missing or unreadable date can come back as null rather than a fixed date.
    /// </summary>
    public static DateTime? GetDateTimeValue(this XElement element, string attributeName)
    {
        string value = element.GetStringValue(attributeName);
        return string.IsNullOrEmpty(value) ? (DateTime?)null : XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.RoundtripKind);
    }

    /// <summary>
    /// Static rather than an extension; used to write dates in a form the date reader can parse
    /// back.
    /// </summary>
    public static string FormatDateTime(DateTime time)
    {
        return XmlConvert.ToString(time, XmlDateTimeSerializationMode.RoundtripKind);
    }
    /// <summary>
    /// The values of the child elements of the named element, or null if there is no such element.
    /// </summary>
    public static string[] GetStringArray(this XElement element, string elementName)
    {
        XElement list = element.Element(elementName);
        return list == null ? null : list.Elements().Select(e => e.Value).ToArray();
    }

    /// <summary>
    /// The Base64 content of the named child element, or null if it is missing or empty.
    /// </summary>
    public static byte[] GetByteArray(this XElement element, string elementName)
    {
        XElement child = element.Element(elementName);
        return child == null ? null : child.GetElementBytes();
    }

    /// <summary>
    /// The text of the named child element, or null if there is no such element.
    /// </summary>
    public static string GetTextValue(this XElement element, string elementName)
    {
        XElement child = element.Element(elementName);
        return child == null ? null : child.Value;
    }
    #endregion XElementExtension
}
