/*
 * Validates license text with an XmlLicenseManager bound to the caller's context, following the
 * same two paths as the StringLicenseManager variant. A registered kubsflpd service supplies text
 * for a kubsflpj factory around qngqlfto, and then hears of success through xogvljrz or of failure
 * through xogvljsa. Without the service, qngqlfto is the factory.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class kubsflol : kubsflqa
    {
        public override ILicense kodbaafq(string licenses, ILicenseContext context, Type type, object instance)
        {
            var licenseManager = new XmlLicenseManager();
            licenseManager.CurrentContext = context;
            var component = (kubsflpd)LicenseServices.Current.GetService(typeof(kubsflpd));

            if (component != null)
            {
                return ValidateWithComponent(licenseManager, component, licenses, type, instance);
            }

            licenseManager.LicenseFactory = qngqlfto;
            return licenseManager.Validate(licenses, type, instance);
        }

        ILicense ValidateWithComponent(XmlLicenseManager manager, kubsflpd contextual, string licenses, Type type, object instance)
        {
            string text = contextual.xogvljry(licenses);
            manager.LicenseFactory = new kubsflpj(qngqlfto, text);

            try
            {
                var result = manager.Validate(licenses, type, instance);

                if (result != null)
                {
                    contextual.xogvljrz(text, result);
                }

                return result;
            }
            catch (Exception exception)
            {
                contextual.xogvljsa(text, exception);
                // The caught exception is rethrown unchanged, so callers see the same failure the
                // service recorded.
                throw;
            }
        }
    }
}
