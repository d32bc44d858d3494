/*
 * Fills LicenseServices.Current with the services the licensing code looks up: the two license
 * builder providers are always added, then one system, environment and network information
 * implementation chosen by the running OS. Windows, macOS and Linux each get their own set, and
 * the first two share the default network implementation. On any other OS the three information
 * services are not registered here.
 */
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
	internal sealed class PlatformServiceRegistration
	{
		public static void Register()
		{
			var services = Torsavex.Licensing.LicenseServices.Current;

			services.AddService(typeof(ILicenseBuilderProvider<StringLicense>), new StringLicenseBuilderProvider());
			services.AddService(typeof(ILicenseBuilderProvider<XmlLicense>), new XmlLicenseBuilderProvider());

			ISystemInformation info = null;
			IEnvironmentInformation environment = null;
			INetworkInformation network = null;

			// The OS checks run in the order Windows, OSX, Linux, and the first match wins.
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				info = new SystemInformation();
				environment = new WindowsEnvironmentInformation();
				network = new DefaultNetworkInformation();
			}
			else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			{
				info = new SystemInformation_MacOs();
				environment = new MacEnvironmentInformation();
				network = new DefaultNetworkInformation();
			}
			else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			{
				info = new LinuxSystemInformation();
				environment = new LinuxEnvironmentInformation();
				network = new LinuxNetworkInformation();
			}

			if (info != null)
			{
				Torsavex.Licensing.LicenseServices.Current.AddService(typeof(ISystemInformation), info);
			}

			if (environment != null)
			{
				Torsavex.Licensing.LicenseServices.Current.AddService(typeof(IEnvironmentInformation), environment);
			}

			if (network != null)
			{
				Torsavex.Licensing.LicenseServices.Current.AddService(typeof(INetworkInformation), network);
			}
		}
	}
}
