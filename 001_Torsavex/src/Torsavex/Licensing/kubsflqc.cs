/*
 * Finds the LicenseRestrictionProvider for a licensed type and asks it for the restriction that
 * matches a license text. Two static dictionaries remember lookups. One is keyed by the licensed
 * type and also stores null for types that have no provider. The other is keyed by each provider's
 * own runtime type. xsdhwidb is the entry point: it consults the caches, falls back to
 * attribute-driven creation when needed and records the outcome.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed class kubsflqc
    {
        /// <summary>
        /// Values are stored as object so that a null entry can mark a type already examined and
        /// found to have no provider. IsCached tells such entries apart from unseen types.
        /// </summary>
        private static Dictionary<Type, object> providersByType;

        private static Dictionary<Type, Torsavex.Licensing.LicenseRestrictionProvider> providersByProviderType;

        private static Torsavex.Licensing.LicenseRestrictionProvider? GetCachedProvider(Type type)
        {
            if (providersByType != null && providersByType.TryGetValue(type, out var provider))
            {
                return (Torsavex.Licensing.LicenseRestrictionProvider)provider;
            }

            return null;
        }

        private static bool IsCached(Type type)
        {
            return providersByType != null && providersByType.ContainsKey(type);
        }

        private static Torsavex.Licensing.LicenseRestrictionProvider? GetProviderByType(Type type)
        {
            if (providersByProviderType != null && providersByProviderType.TryGetValue(type, out var provider))
            {
                return provider;
            }

            return null;
        }

        /// <summary>
        /// A null provider is cached under the licensed type as well. Only non-null providers go
        /// into the second map, keyed by provider.GetType(), and a later provider of the same
        /// runtime type replaces the earlier one.
        /// </summary>
        private static void CacheProvider(Type type, Torsavex.Licensing.LicenseRestrictionProvider? provider)
        {
            if (providersByType == null)
            {
                providersByType = new Dictionary<Type, object>();
            }

            providersByType[type] = provider;
            if (provider == null) return;
            if (providersByProviderType == null)
            {
                providersByProviderType = new Dictionary<Type, Torsavex.Licensing.LicenseRestrictionProvider>();
            }

            providersByProviderType[provider.GetType()] = provider;
        }

        public static Restriction? xsdhwidb(string licenseText, ILicenseContext context, Type type, object instance)
        {
            var licenseRestrictionProvider = GetCachedProvider(type);
            // A full lookup runs only for types never seen before. A type cached with null skips
            // straight to returning null.
            if (licenseRestrictionProvider == null && !IsCached(type))
            {
                var customAttribute = (LicenseRestrictionProviderAttribute)
                    kubsflqn.ueopxmln(type,
                        typeof(LicenseRestrictionProviderAttribute), false);
                // Without the attribute, nothing is resolved and null is cached for the type.
                if (customAttribute != null)
                {
                    var _ = customAttribute.LicenseRestrictionProvider;
                    if (licenseRestrictionProvider == null)
                    {
                        // The provider map is searched with the licensed type itself. If that
                        // finds nothing, the object from kubsflqn.ueopxmll(type) is cast to a
                        // provider.
                        licenseRestrictionProvider = GetProviderByType(type);
                        if (licenseRestrictionProvider == null)
                        {
                            licenseRestrictionProvider = (Torsavex.Licensing.LicenseRestrictionProvider?)
                                kubsflqn.ueopxmll(type);
                        }
                    }
                }

                CacheProvider(type, licenseRestrictionProvider);
            }

            Restriction? result = null;
            // When no provider exists, the result is null and no provider method is called.
            if (licenseRestrictionProvider != null)
            {
                result = licenseRestrictionProvider.GetLicenseRestriction(licenseText, type, instance);
            }

            return result;
        }
    }
}
