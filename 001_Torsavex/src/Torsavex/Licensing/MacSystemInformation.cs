/*
 * Declares the Mac system-information fields: platform and display property maps, plus processor
 * feature and Ethernet card lists.
 */
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed partial class MacSystemInformation : ISystemInformation
    {
        private Dictionary<string, string> _platformProperties;
        private string[] _processorFeatures;
        private string[] _ethernetCards;
        private Dictionary<string, object> _displayProperties;
    }
}
