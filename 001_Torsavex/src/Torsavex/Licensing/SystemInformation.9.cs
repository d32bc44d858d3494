/*
 * Exposes one shared SystemInformation instance through ISystemInformation, created when the type
 * initializes.
 */
using System.Management;
using System.Net.NetworkInformation;

namespace Torsavex.Licensing
{
    internal sealed partial class SystemInformation : ISystemInformation
    {
        public static readonly ISystemInformation Instance = new SystemInformation();
    }
}
