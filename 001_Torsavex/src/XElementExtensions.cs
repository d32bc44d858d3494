using System;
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
        return (string)Dispatcher2.Invoke("\uE145", new object[] { element, attributeName });
    }

    public static byte[] GetBytesValue(this XElement element, string attributeName)
    {
        return (byte[])Dispatcher2.Invoke("\uE146", new object[] { element, attributeName });
    }

    public static byte[] GetElementBytes(this XElement element)
    {
        return (byte[])Dispatcher2.Invoke("\uE147", new object[] { element });
    }

    /// <summary>
    /// The default is used in place of the attribute's value; it is empty when the caller omits it.
    /// </summary>
    public static string GetValueOrDefault(this XElement element, string attributeName, string defaultValue = "")
    {
        return (string)Dispatcher2.Invoke("\uE148", new object[] { element, attributeName, defaultValue });
    }

    /// <summary>
    /// Nullable, so a missing or unreadable date can come back as null rather than a fixed date.
    /// </summary>
    public static DateTime? GetDateTimeValue(this XElement element, string attributeName)
    {
        return (DateTime?)Dispatcher2.Invoke("\uE149", new object[] { element, attributeName });
    }

    /// <summary>
    /// Static rather than an extension; used to write dates in a form the date reader can parse
    /// back.
    /// </summary>
    public static string FormatDateTime(DateTime time)
    {
        return (string)Dispatcher2.Invoke("\uE14A", new object[] { time });
    }
    #endregion XElementExtension
}
