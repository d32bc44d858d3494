/*
 * Resolves and caches the LicenseRestrictionProvider for a type, then asks that provider for a
 * Restriction. GetRestriction looks in dicp first. On a miss, it reads the type's
 * LicenseRestrictionProviderAttribute, reuses an existing instance of the named provider class
 * from diprp or creates one, and records the outcome. Both static dictionaries are created on
 * first write.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Torsavex.Licensing;

internal sealed class RestrictionProviderCache
{
    /// <summary>
    /// Maps a target type to its provider and may hold null to record that a type has none, so
    /// TryGetValue and ContainsKey answer different questions.
    /// </summary>
    static Dictionary<Type, object> dicp;
    /// <summary>
    /// Maps a provider's own runtime type to its instance, so target types that name the same
    /// provider class share one object.
    /// </summary>
    static Dictionary<Type, LicenseRestrictionProvider> diprp;

    static LicenseRestrictionProvider GetProviderForType(Type t)
    {
        object provider;
        return dicp != null && dicp.TryGetValue(t, out provider) ? (LicenseRestrictionProvider)provider : null;
    }

    static bool ContainsProviderForType(Type t)
    {
        return dicp != null && dicp.ContainsKey(t);
    }

    static LicenseRestrictionProvider GetExplicitProvider(Type t)
    {
        LicenseRestrictionProvider provider;
        return diprp != null && t != null && diprp.TryGetValue(t, out provider) ? provider : null;
    }

    static void SetExplicitProvider(Type type, LicenseRestrictionProvider provider)
    {
        if (dicp == null)
        {
            dicp = new Dictionary<Type, object>();
        }
        dicp[type] = provider;
        if (provider != null)
        {
            if (diprp == null)
            {
                diprp = new Dictionary<Type, LicenseRestrictionProvider>();
            }
            diprp[provider.GetType()] = provider;
        }
    }

    public static Restriction GetRestriction(string key, ILicenseContext context, Type type, object instance)
    {
        LicenseRestrictionProvider provider;

        provider = GetProviderForType(type);
        if (provider == null)
        {
            // A null provider means either the type was never looked up or it was looked up and
            // had none. This check tells the two apart, so the attribute is read only once per
            // type.
            if (!ContainsProviderForType(type))
            {
                var providerAttribute = (LicenseRestrictionProviderAttribute)DataHelpers.GetCustomAttribute(type, typeof(LicenseRestrictionProviderAttribute), false);

                if (providerAttribute != null)
                {
                    Type providerType = providerAttribute.LicenseRestrictionProvider;
                    provider = GetExplicitProvider(providerType);
                    if (provider == null)
                    {
                        provider = (LicenseRestrictionProvider)DataHelpers.CreateInstance(providerType);
                    }
                }
                // The result is stored even when provider is null, so a type with no attribute is
                // cached as having no provider.
                SetExplicitProvider(type, provider);
            }
        }

        return provider == null ? null : provider.GetLicenseRestriction(key, type, instance);
    }
}
