using Torsavex.Licensing;

/// <summary>
/// Registers this library's builders and information services with the current LicenseServices
/// instance.
/// </summary>
internal sealed class LicenseServiceRegistrar
{
    /// <summary>
    /// Adds the custom services to the LicenseServices class.
    /// </summary>
    public static void RegisterServices()
    {
        // Builders are registered per license type, while the information services are shared
        // singletons.
        var custom = LicenseServices.Current;
        //Add license builders.
        custom.AddService(typeof(ILicenseBuilderProvider<StringLicense>), new StringLicenseBuilderProvider());
        custom.AddService(typeof(ILicenseBuilderProvider<XmlLicense>), new XmlLicenseBuilderProvider());
        //Add environment information.
        custom.AddService(typeof(IEnvironmentInformation), EnvironmentInformation.Instance);
        //Add system information.
        custom.AddService(typeof(ISystemInformation), HardwareSystemInformation.Instance);
        //Add network information.
        custom.AddService(typeof(INetworkInformation), NetworkInformation.Instance);
    }
}
