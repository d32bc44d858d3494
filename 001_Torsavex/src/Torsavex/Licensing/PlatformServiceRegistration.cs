using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
	internal sealed class PlatformServiceRegistration
	{
		public static void Register()
		{
			var services = Torsavex.Licensing.LicenseServices.Current;

			services.AddService(typeof(ILicenseBuilderProvider<StringLicense>), new wohvulrx());
			services.AddService(typeof(ILicenseBuilderProvider<XmlLicense>), new wohvulsx());

			ISystemInformation info = null;
			IEnvironmentInformation environment = null;
			INetworkInformation network = null;

			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				info = new wohvultl();
				environment = new wohvulti();
				network = new wohvultj();
			}
			else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			{
				info = new wohvultx();
				environment = new wohvultu();
				network = new wohvultv();
			}
			else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			{
				info = new wohvuluc();
				environment = new wohvultz();
				network = new wohvulua();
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
