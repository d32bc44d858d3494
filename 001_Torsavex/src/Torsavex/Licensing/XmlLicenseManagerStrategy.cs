/*
 * Validates a license string with a new XmlLicenseManager bound to the given context. If an
 * ILicenseRetrievingService is registered, the license text it returns is fed through a
 * RetrievedLicenseFactory and the service is told of the outcome; otherwise the plain
 * XmlLicenseFactory is used.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class XmlLicenseManagerStrategy : LicenseManagerStrategy
    {
        public override ILicense Validate(string license, ILicenseContext context, Type licenseType, object instance)
        {
            var manager = new XmlLicenseManager();
            manager.CurrentContext = context;
            var licenseRetrievingService = (ILicenseRetrievingService)LicenseServices.Current.GetService(typeof(ILicenseRetrievingService));
            if (licenseRetrievingService is not null)
                return ForwardRetrievedLicenseToValidate(manager, licenseRetrievingService, license, licenseType, instance);

            manager.LicenseFactory = XmlLicenseFactory;
            return manager.Validate(license, licenseType, instance);
        }

        private ILicense ForwardRetrievedLicenseToValidate(XmlLicenseManager manager, ILicenseRetrievingService licenseRetrievingService, string license, Type licenseType, object instance)
        {
            string retrievedLicense = licenseRetrievingService.GetXmlLicense(license);
            manager.LicenseFactory = new RetrievedLicenseFactory(XmlLicenseFactory, retrievedLicense);
            try
            {
                ILicense result = manager.Validate(license, licenseType, instance);
                // A null result counts as neither success nor failure, so neither callback runs.
                if (result is not null)
                    licenseRetrievingService.RegisterSuccessfulLicense(retrievedLicense, result);
                return result;
            }
            catch (Exception exception)
            {
                // The service hears of the failure before the exception is rethrown with its
                // original stack.
                licenseRetrievingService.UnsuccessfulLicense(retrievedLicense, exception);
                throw;
            }
        }
    }
}
