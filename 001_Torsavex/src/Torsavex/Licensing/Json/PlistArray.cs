using System.Collections.Generic;

namespace Torsavex.Licensing.Json
{
    /// <summary>
    /// A property list array.
    /// </summary>
    internal sealed class PlistArray
    {
        public IList<object> Items { get; } = new List<object>();
    }
}
