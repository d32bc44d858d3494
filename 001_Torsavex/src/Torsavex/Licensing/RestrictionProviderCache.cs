/*
 * Finds and caches, per target type, the LicenseRestrictionProvider that GetRestriction uses to
 * produce a Restriction. The first request for a type checks it for a
 * LicenseRestrictionProviderAttribute, obtains a provider through GetProviderInstance or
 * yujlvfvi.pvusfnjb, and stores the outcome, null included; later requests go straight to the
 * cache. Both dictionaries are static, created on first write and guarded by no lock.
 */
using System;
using System.Collections.Generic;
namespace Torsavex.Licensing
{
    internal sealed class RestrictionProviderCache
    {
        /// <summary>
        /// Keyed by target type; a null value records that the type was checked and has no
        /// provider.
        /// </summary>
        private static Dictionary<Type, object> providersByType;

        /// <summary>
        /// Keyed by each provider's runtime type rather than by the target type.
        /// </summary>
        private static Dictionary<Type, LicenseRestrictionProvider> providersByProviderType;

        private static LicenseRestrictionProvider GetCachedProvider(Type type)
        {
            object provider;
            if (providersByType != null && providersByType.TryGetValue(type, out provider))
            {
                return (LicenseRestrictionProvider)provider;
            }
            return null;
        }

        private static bool IsCached(Type type)
        {
            if (providersByType != null)
            {
                return providersByType.ContainsKey(type);
            }
            return false;
        }

        private static LicenseRestrictionProvider GetProviderInstance(Type type)
        {
            LicenseRestrictionProvider provider;
            if (providersByProviderType != null && providersByProviderType.TryGetValue(type, out provider))
            {
                return provider;
            }
            return null;
        }

        private static void CacheProvider(Type type, LicenseRestrictionProvider provider)
        {
            if (providersByType == null)
            {
                providersByType = new Dictionary<Type, object>();
            }
            providersByType[type] = provider;
            if (provider != null)
            {
                if (providersByProviderType == null)
                {
                    providersByProviderType = new Dictionary<Type, LicenseRestrictionProvider>();
                }
                providersByProviderType[provider.GetType()] = provider;
            }
        }

        public static Restriction GetRestriction(string name, ILicenseContext context, Type type, object instance)
        {
            LicenseRestrictionProvider licenseRestrictionProvider = GetCachedProvider(type);
            // A null from GetCachedProvider is ambiguous, so IsCached tells a cached null apart
            // from a type never seen, and only the latter goes through the attribute lookup.
            if (licenseRestrictionProvider == null && !IsCached(type))
            {
                LicenseRestrictionProviderAttribute licenseRestrictionProviderAttribute = (LicenseRestrictionProviderAttribute)yujlvfvi.pvusfnjd(type, typeof(LicenseRestrictionProviderAttribute), false);
                if (licenseRestrictionProviderAttribute != null)
                {
                    _ = licenseRestrictionProviderAttribute.LicenseRestrictionProvider;
                    licenseRestrictionProvider = GetProviderInstance(type);
                    if (licenseRestrictionProvider == null)
                    {
                        licenseRestrictionProvider = (LicenseRestrictionProvider)yujlvfvi.pvusfnjb(type);
                    }
                }
                // Caching runs even when no provider was found, so a type without the attribute is
                // examined only once.
                CacheProvider(type, licenseRestrictionProvider);
            }
            Restriction result = null;
            // With no provider the result is null rather than an exception.
            if (licenseRestrictionProvider != null)
            {
                result = licenseRestrictionProvider.GetLicenseRestriction(name, type, instance);
            }
            return result;
        }
    }
}
