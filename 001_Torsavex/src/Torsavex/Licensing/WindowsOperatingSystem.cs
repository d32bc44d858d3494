/*
 * Overrides the core-count lookup for Windows. It reads the Win32_Processor rows through
 * SystemInformationService and takes the first NumberOfCores value that parses to a positive
 * number. If no row gives one, or the query throws, it falls back to the base class count.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.Versioning;

namespace Torsavex.Licensing
{
    [SupportedOSPlatform("Windows")]
    internal sealed class WindowsOperatingSystem : OperatingSystemAbstract
    {
        protected override int ProcNumbOfCores()
        {
            int result = 0;
            try
            {
                IEnumerable<IDictionary<string, object>> obj = SystemInformationService.GetWindowsSystemInformation("Win32_Processor");
                foreach (IDictionary<string, object> onePieceObj in obj)
                {
                    object temp;
                    if (!onePieceObj.TryGetValue("NumberOfCores", out temp)) continue;

                    int value = ParseIntOrDefault(Convert.ToString(temp));
                    if (value > 0)
                    {
                        result = value;
                        break;
                    }
                }
            }
            catch (Exception) { }  // eat it
            // A result of 0 covers both "no usable row" and a swallowed exception, so either case
            // defers to the base implementation.
            return result > 0 ? result : base.ProcNumbOfCores();
        }
    }
}
