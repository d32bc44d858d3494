/*
 * Adapts a System.ComponentModel.LicenseContext to ILicenseContext, with an optional fallback
 * context that is consulted for services and settings. License keys are read and written only
 * through the standard context.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class LicenseServicesContext
        : ILicenseContext, ILicenseServiceProvider
    {
        private ILicenseContext fallback;
        private readonly System.ComponentModel.LicenseContext standard;
        private ContextSettings settings;

        public LicenseServicesContext(System.ComponentModel.LicenseContext standard)
        {
            if (standard is null)
                throw new System.ArgumentNullException("standard");
            this.standard = standard;
            this.settings = new ContextSettings();
        }

        public string ContextName
        {
            get
            {
                if (standard.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
                    return "DESIGN_TIME";
                else
                    return "RUN_TIME";
            }
        }

        public ILicenseContext FallbackContext
        {
            get { return fallback; }
            set { fallback = value; }
        }

        public ContextSettings Settings
        {
            get
            {
                // While a fallback is set, its Settings win, so a value assigned here is stored
                // but not returned until the fallback is cleared.
                if (fallback is not null)
                    return fallback.Settings;
                else
                    return settings;
            }
            set
            {
                settings = value;
            }
        }

        public object GetService(Type serviceType)
        {
            // The standard context is asked first, and the fallback only when that returns null;
            // with neither a result nor a fallback the caller gets null.
            object result = standard.GetService(serviceType);
            if (result is not null)
                return result;

            ILicenseContext fb = FallbackContext;
            if (fb is not null)
                return fb.GetService(serviceType);
            else
                return null;
        }

        public string LoadLicenseKey(Type type)
        {
            // The null argument means no resource assembly is passed to GetSavedLicenseKey.
            return standard.GetSavedLicenseKey(type, null);
        }

        public void SaveLicenseKey(Type type, string key)
        {
            standard.SetSavedLicenseKey(type, key);
        }
    }
}
