/*
 * Reads non-XML license strings through a StringLicenseManager and, when a LicenseCache service is
 * registered, records each license or failure under a key derived from the string.
 */
namespace Torsavex.Licensing
{
    using System;

    internal sealed class StringLicenseHelper : LicenseHelper
    {
        public override ILicense GetLicense(string licenseString, ILicenseContext context, Type type, object instance)
        {
            var manager = new StringLicenseManager();

            #region License Source Parameters

            manager.CurrentContext = context;
            manager.SignatureProvider = this.SignatureProvider;
            // The cache comes from the global LicenseServices.Current, not from the passed
            // context. When none is registered, the manager gets the plain factory and nothing is
            // cached.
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
        /// The factory is wrapped with the cache key. A non-null license is cached; a null result
        /// is returned without caching. An exception is cached and then rethrown with its stack
        /// kept.
        /// </summary>
        private ILicense ValidateCached(StringLicenseManager manager, LicenseCache cacher, string licenseString, Type type, object instance)
        {
            var key = cacher.GetKey(licenseString);
            manager.LicenseFactory = new CacheableLicenseFactory(this.LicenseFactory, key);

            try
            {
                var license = manager.Validate(licenseString, type, instance);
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
