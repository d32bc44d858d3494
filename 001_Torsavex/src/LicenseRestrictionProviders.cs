/*
 * Finds and caches the LicenseRestrictionProvider for a licensed type, then asks it for the
 * Restriction behind a license text. GetLicenseRestriction first checks a per-type cache. On a
 * miss it reads the type's LicenseRestrictionProviderAttribute, tries providersByProviderType and
 * otherwise creates a provider through wohvulss, then caches the result. Two static dictionaries,
 * created on first use, hold the state.
 */
using System;
using System.Collections.Generic;
using Torsavex.Licensing;

internal sealed class LicenseRestrictionProviders
{
	private static LicenseRestrictionProvider GetCachedProvider(Type type)
	{
		bool flag = null != global::LicenseRestrictionProviders.providersByType;
		LicenseRestrictionProvider result;
		object provider;
		if (flag && global::LicenseRestrictionProviders.providersByType.TryGetValue(type, out provider))
		{
			result = ((LicenseRestrictionProvider)provider);
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Tells a type cached as null apart from a type not yet cached, because CacheProvider also
	/// stores null providers.
	/// </summary>
	private static bool IsCached(Type type)
	{
		return null != global::LicenseRestrictionProviders.providersByType && global::LicenseRestrictionProviders.providersByType.ContainsKey(type);
	}

	private static LicenseRestrictionProvider GetProviderByType(Type type)
	{
		bool flag = null != global::LicenseRestrictionProviders.providersByProviderType;
		LicenseRestrictionProvider result;
		if (!flag || !global::LicenseRestrictionProviders.providersByProviderType.TryGetValue(type, out result))
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// A null provider is stored so the attribute lookup is not repeated for that type. Only
	/// non-null providers go into providersByProviderType, keyed by their runtime class, and they
	/// replace any earlier entry for that class.
	/// </summary>
	private static void CacheProvider(Type type, LicenseRestrictionProvider provider)
	{
		bool flag = null == global::LicenseRestrictionProviders.providersByType;
		if (flag)
		{
			global::LicenseRestrictionProviders.providersByType = new Dictionary<Type, object>();
		}
		global::LicenseRestrictionProviders.providersByType[type] = provider;
		bool flag2 = null != provider;
		if (flag2)
		{
			bool flag3 = null == global::LicenseRestrictionProviders.providersByProviderType;
			if (flag3)
			{
				global::LicenseRestrictionProviders.providersByProviderType = new Dictionary<Type, LicenseRestrictionProvider>();
			}
			global::LicenseRestrictionProviders.providersByProviderType[provider.GetType()] = provider;
		}
	}

	public static Restriction GetLicenseRestriction(string licenseText, ILicenseContext context, Type type, object instance)
	{
		LicenseRestrictionProvider licenseRestrictionProvider = LicenseRestrictionProviders.GetCachedProvider(type);
		bool flag = null == licenseRestrictionProvider;
		if (flag)
		{
			bool flag2 = LicenseRestrictionProviders.IsCached(type);
			if (!flag2)
			{
				LicenseRestrictionProviderAttribute licenseRestrictionProviderAttribute = (LicenseRestrictionProviderAttribute)wohvulss.rmjbtvtx(type, typeof(LicenseRestrictionProviderAttribute), false);
				bool flag3 = null != licenseRestrictionProviderAttribute;
				if (flag3)
				{
					// The key passed here is the licensed type itself.
					licenseRestrictionProvider = LicenseRestrictionProviders.GetProviderByType(type);
					bool flag4 = null == licenseRestrictionProvider;
					if (flag4)
					{
						licenseRestrictionProvider = (LicenseRestrictionProvider)wohvulss.rmjbtvtv(type);
					}
				}
				LicenseRestrictionProviders.CacheProvider(type, licenseRestrictionProvider);
			}
		}
		// Without a provider the result is null, not an exception.
		Restriction result = null;
		bool flag5 = null != licenseRestrictionProvider;
		if (flag5)
		{
			result = licenseRestrictionProvider.GetLicenseRestriction(licenseText, type, instance);
		}
		return result;
	}

	/// <summary>
	/// Keyed by licensed type, and a value may be null.
	/// </summary>
	private static Dictionary<Type, object> providersByType;

	/// <summary>
	/// Keyed by the runtime class of each provider stored.
	/// </summary>
	private static Dictionary<Type, LicenseRestrictionProvider> providersByProviderType;
}
