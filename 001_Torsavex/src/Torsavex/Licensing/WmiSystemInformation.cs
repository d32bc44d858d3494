/*
 * Keeps product properties, ethernet card and disk serial arrays, and hardware properties for
 * ISystemInformation; every field starts null.
 */
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed partial class WmiSystemInformation : ISystemInformation
    {
        private Dictionary<string, string> productProperties = (Dictionary<string, string>)null;
        private string[] ethernetCards;
        private string[] diskSerialNumbers;
        private Dictionary<string, object> hardwareProperties;
    }
}
