using System.Collections.Generic;
using System.Reflection;
using Torsavex.Licensing;

/// <summary>
/// Implements ISystemInformation, covering operating system, machine identity, memory, processors,
/// network cards, disks, motherboard, BIOS and display data. Every property and helper passes its
/// arguments to gaohjexx.ioqrfqgq and casts the result. Instance properties pass this, and the
/// static helpers pass null in its place. The private fields have the same types as the values
/// returned by Properties, LoadEthernetCards, LoadDiskSerials and LoadDisplayProperties.
/// </summary>
internal sealed class gaohjenj : ISystemInformation
{
    /// <summary>
    /// Has the same string-to-string dictionary type that LoadProperties and the Properties
    /// property return.
    /// </summary>
    private Dictionary<string, string> properties;

    private string[] ethernetCards;

    private string[] diskSerials;

    /// <summary>
    /// Uses object values, unlike properties, so display entries need not be strings.
    /// </summary>
    private Dictionary<string, object> displayProperties;

    public string OperatingSystem => (string)gaohjexx.ioqrfqgq(4667577, MethodBase.GetCurrentMethod(), this, null);

    public string SystemName => (string)gaohjexx.ioqrfqgq(4639964, null, this, null);

    public string SystemUuid => (string)gaohjexx.ioqrfqgq(4611984, null, this, null);

    public string SystemManufacturer => (string)gaohjexx.ioqrfqgq(4619847, null, this, null);

    public string SystemProductName => (string)gaohjexx.ioqrfqgq(4611206, null, this, null);

    /// <summary>
    /// Unboxing requires an exact type match, so the call must return a boxed long here; a boxed
    /// int would throw InvalidCastException.
    /// </summary>
    public long TotalPhysicalMemory => (long)gaohjexx.ioqrfqgq(4611093, null, this, null);

    public long CurrentMemoryUsage => (long)gaohjexx.ioqrfqgq(4611400, null, this, null);

    /// <summary>
    /// The same exact-type rule applies: the result must be a boxed int.
    /// </summary>
    public int ProcessorCount => (int)gaohjexx.ioqrfqgq(4612824, null, this, null);

    public int LogicalProcessorCount => (int)gaohjexx.ioqrfqgq(4612712, null, this, null);

    public string ProcessorId => (string)gaohjexx.ioqrfqgq(4613106, null, this, null);

    public string ProcessorName => (string)gaohjexx.ioqrfqgq(4611964, null, this, null);

    public string ProcessorType => (string)gaohjexx.ioqrfqgq(4612868, null, this, null);

    public string ProcessorArchitecture => (string)gaohjexx.ioqrfqgq(4612179, null, this, null);

    public string[] ProcessorFeatures => (string[])gaohjexx.ioqrfqgq(4612606, null, this, null);

    public string[] EthernetCards => (string[])gaohjexx.ioqrfqgq(4612462, null, this, null);

    public string[] DiskSerialNumbers => (string[])gaohjexx.ioqrfqgq(4613854, null, this, null);

    public string MotherboardSerialNumber => (string)gaohjexx.ioqrfqgq(4613818, null, this, null);

    public string BiosSerialNumber => (string)gaohjexx.ioqrfqgq(4613638, null, this, null);

    /// <summary>
    /// DisplayProperties exposes the value as IDictionary&lt;string, object&gt;, while the helper
    /// that loads it returns a concrete Dictionary.
    /// </summary>
    public IDictionary<string, object> DisplayProperties => (IDictionary<string, object>)gaohjexx.ioqrfqgq(4612340, MethodBase.GetCurrentMethod(), this, null);

    private Dictionary<string, string> Properties => (Dictionary<string, string>)gaohjexx.ioqrfqgq(4614134, MethodBase.GetCurrentMethod(), this, null);

    /// <summary>
    /// Static helpers pass null where the instance properties pass this, so their results depend
    /// only on their own arguments.
    /// </summary>
    private static Dictionary<string, string> LoadProperties()
    {
        return (Dictionary<string, string>)gaohjexx.ioqrfqgq(4611636, MethodBase.GetCurrentMethod(), null, null);
    }

    /// <summary>
    /// AddProperty and ParseLine return nothing and take the dictionary to fill as their first
    /// argument, so their results land in the caller's map.
    /// </summary>
    private static void AddProperty(Dictionary<string, string> target, string key, string value)
    {
        gaohjexx.ioqrfqgq(4602340, MethodBase.GetCurrentMethod(), null, new object[3] { target, key, value });
    }

    private static void ParseLine(Dictionary<string, string> target, string line)
    {
        gaohjexx.ioqrfqgq(4603064, MethodBase.GetCurrentMethod(), null, new object[2] { target, line });
    }

    /// <summary>
    /// Unlike the other static helpers, ReadValue passes null instead of the current method.
    /// </summary>
    private static string ReadValue(string key)
    {
        return (string)gaohjexx.ioqrfqgq(4603349, null, null, new object[1] { key });
    }

    private static string[] LoadEthernetCards()
    {
        return (string[])gaohjexx.ioqrfqgq(4604394, MethodBase.GetCurrentMethod(), null, null);
    }

    private static string[] LoadDiskSerials()
    {
        return (string[])gaohjexx.ioqrfqgq(4605816, MethodBase.GetCurrentMethod(), null, null);
    }

    private static Dictionary<string, object> LoadDisplayProperties()
    {
        return (Dictionary<string, object>)gaohjexx.ioqrfqgq(4606960, MethodBase.GetCurrentMethod(), null, null);
    }
}
