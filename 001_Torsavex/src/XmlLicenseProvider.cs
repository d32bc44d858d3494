/*
 * Validates XML license text through an XmlLicenseManager given the caller's context. When the
 * services provide an ILicenseStore, validation is wrapped so the store is told the current key
 * and later receives either the valid license or the exception. Without a store, the manager takes
 * this provider's LicenseFactory unchanged.
 */
using System;

using Torsavex.Licensing;

internal sealed class XmlLicenseProvider : LicenseValidator2
{
    public override ILicense Validate(String text, ILicenseContext context, Type type, Object instance)
    {
        XmlLicenseManager manager = new XmlLicenseManager();
        manager.CurrentContext = context;

        ILicenseStore s = (ILicenseStore)LicenseServices.Current.GetService(typeof(ILicenseStore));
        if (s != null)
        {
            return ValidateWithStore(manager, s, text, type, instance);
        }

        manager.LicenseFactory = this.LicenseFactory;

        return (manager.Validate(text, type, instance));
    }

    private ILicense ValidateWithStore(XmlLicenseManager tvm, ILicenseStore cs, string key, Type type, object instance)
    {
        // RememberCurrent returns the value that ties the later RememberLicense or
        // RememberException call to this key.
        string contextLicense = cs.RememberCurrent(key);

        tvm.LicenseFactory = new DelegatingLicenseFactory(this.LicenseFactory, contextLicense);

        try
        {
            ILicense valext = tvm.Validate(key, type, instance);
            if (valext != null)
            {
                // Only a non-null license is passed to the store, and a null result simply falls
                // through.
                cs.RememberLicense(contextLicense, valext);
            }
            return valext;
        }
        catch (Exception ex)
        {
            cs.RememberException(contextLicense, ex);
            // Rethrowing keeps the exception's original stack trace for the caller.
            throw;
        }
    }
}
