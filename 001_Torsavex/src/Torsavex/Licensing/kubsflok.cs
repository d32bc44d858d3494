/*
 * Validates license text with a StringLicenseManager bound to the caller's context. When
 * LicenseServices supplies a kubsflpd service, its xogvljry result and qngqlfto go into a kubsflpj
 * factory. The service is then notified through xogvljrz for a non-null license or xogvljsa for
 * any exception. Otherwise qngqlfto serves directly as the factory.
 */
namespace Torsavex.Licensing
{
    internal sealed class kubsflok : kubsflqa
    {
        public override ILicense kodbaafq(string licenses, ILicenseContext context, System.Type type, object instance)
        {
            var licenseManager = new StringLicenseManager();
            licenseManager.CurrentContext = context;
            var component = (kubsflpd)LicenseServices.Current.GetService(typeof(kubsflpd));

            if (component != null)
            {
                return ValidateWithComponent(licenseManager, component, licenses, type, instance);
            }

            licenseManager.LicenseFactory = qngqlfto;
            return licenseManager.Validate(licenses, type, instance);
        }

        ILicense ValidateWithComponent(StringLicenseManager manager, kubsflpd contextual, string licenses, System.Type type, object instance)
        {
            string text = contextual.xogvljry(licenses);
            // The factory is replaced for this manager only, so the text from xogvljry travels
            // with each license it creates.
            manager.LicenseFactory = new kubsflpj(qngqlfto, text);

            try
            {
                var result = manager.Validate(licenses, type, instance);

                if (result != null)
                {
                    // A null license is returned without calling xogvljrz, so the service is
                    // notified only of actual licenses or of exceptions.
                    contextual.xogvljrz(text, result);
                }

                return result;
            }
            catch (System.Exception exception)
            {
                contextual.xogvljsa(text, exception);
                // A bare throw rethrows the original exception with its stack trace after the
                // service has been told of the failure.
                throw;
            }
        }
    }
}
