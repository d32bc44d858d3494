/*
 * Reads licenses that LicenseHelper.Create judged to be XML through an XmlLicenseManager, and
 * caches results as the string helper does when a LicenseCache is registered.
 */
namespace Torsavex.Licensing
{
    using System;

    internal sealed class XmlLicenseHelper : LicenseHelper
    {
        public override ILicense GetLicense(string licenseString, ILicenseContext context, Type type, object instance)
        {
            var manager = new XmlLicenseManager();

            #region License Source Parameters

            manager.CurrentContext = context;
            manager.SignatureProvider = SignatureProvider;

            // The cache lookup is global, not per context. Without a cache, the unwrapped
            // LicenseFactory is used and nothing is recorded.
            var cacher = (LicenseCache)LicenseServices.Current.GetService(typeof(LicenseCache));

            #endregion
            if (cacher != null)
            {
                return this.ValidateCached(manager, cacher, licenseString, type, instance);
            }

            manager.LicenseFactory = LicenseFactory;

            return manager.Validate(licenseString, type, instance);
        }

        /// <summary>
        /// The wrapped factory shares the key used for caching. A null license is returned
        /// uncached, and failures are cached before being rethrown unchanged.
        /// </summary>
        private ILicense ValidateCached(XmlLicenseManager manager, LicenseCache cacher, string licenseString, Type type, object instance)
        {
            string key = cacher.GetKey(licenseString);
            manager.LicenseFactory = new CacheableLicenseFactory(LicenseFactory, key);
            try
            {
                ILicense license = manager.Validate(licenseString, type, instance);
                if (license != null)
                {
                    cacher.AddLicense(key, license);
                }

                return license;
            }
            catch (Exception ex)
            {
                cacher.AddException(key, ex);
                throw;
            }
        }
    }
}
