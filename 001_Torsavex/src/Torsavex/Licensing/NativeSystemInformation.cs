/*
 * Holds six dictionaries for ISystemInformation, one with string values for product properties and
 * five with object values for product, OS, processor, memory and CPU details, each starting null.
 */
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed partial class NativeSystemInformation : ISystemInformation
    {
        private Dictionary<string, string> productProperties = (Dictionary<string, string>)null;
        private Dictionary<string, object> productDetails = (Dictionary<string, object>)null;
        private Dictionary<string, object> operatingSystemInfo = (Dictionary<string, object>)null;
        private Dictionary<string, object> processorInfo = (Dictionary<string, object>)null;
        private Dictionary<string, object> memoryInfo = (Dictionary<string, object>)null;
        private Dictionary<string, object> cpuInfo = (Dictionary<string, object>)null;
    }
}
