/*
 * Registers the string and XML license builder providers with the current license services, then
 * adds a system information service chosen for the running operating system: Windows, Linux or
 * macOS.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class LicenseServicesInitializer
    {
        public static void Initialize()
        {
            var services = LicenseServices.Current;
            services.AddService(typeof(ILicenseBuilderProvider<StringLicense>), new StringLicenseBuilderProvider());
            services.AddService(typeof(ILicenseBuilderProvider<XmlLicense>), new XmlLicenseBuilderProvider());

            ISystemInformation systemInformation = null;

            if (OperatingSystem.IsWindows())
                systemInformation = new Win32SystemInformation();
            else if (OperatingSystem.IsLinux())
                systemInformation = new LinuxSystemInformation();
            else if (OperatingSystem.IsMacOS())
                systemInformation = new MacOSSystemInformation();

            // On any other platform no system information service is registered.
            if (systemInformation != null)
                LicenseServices.Current.AddService(typeof(ISystemInformation), systemInformation);
        }
    }
}
