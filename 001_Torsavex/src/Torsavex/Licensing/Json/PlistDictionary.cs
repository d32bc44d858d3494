using System.Collections.Generic;

namespace Torsavex.Licensing.Json
{
    /// <summary>
    /// A property list dictionary: its keys with their values.
    /// </summary>
    internal sealed class PlistDictionary
    {
        public IDictionary<string, object> Values { get; } = new Dictionary<string, object>();

        public object this[string key] => Values.TryGetValue(key, out var value) ? value : null;
    }
}
