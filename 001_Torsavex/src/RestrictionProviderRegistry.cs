/// <summary>
/// Finds, caches and uses the restriction provider for a licensed type. CacheProvider creates the
/// licensed-type dictionary on first use and stores the provider, or null when none was found,
/// under the licensed type; a non-null provider is also filed under its runtime type.
/// GetLicenseRestriction builds a provider only when GetCachedProvider yields null and IsCached
/// reports no entry, reading the type's LicenseRestrictionProviderAttribute and obtaining a
/// provider only when that attribute is present. Because null is cached too, a type without the
/// attribute is not examined again and gets null. Otherwise the provider's GetLicenseRestriction
/// supplies the result.
/// </summary>
internal sealed class RestrictionProviderRegistry
{
	private static System.Collections.Generic.Dictionary<System.Type, object> providersByLicensedType;

	private static System.Collections.Generic.Dictionary<System.Type, Torsavex.Licensing.LicenseRestrictionProvider> providersByProviderType;

	private static Torsavex.Licensing.LicenseRestrictionProvider GetCachedProvider(System.Type licensedType)
	{
		if (providersByLicensedType != null)
		{
			return (Torsavex.Licensing.LicenseRestrictionProvider)providersByLicensedType[licensedType];
		}
		return null;
	}

	private static bool IsCached(System.Type licensedType)
	{
		if (providersByLicensedType != null)
		{
			return providersByLicensedType.ContainsKey(licensedType);
		}
		return false;
	}

	private static Torsavex.Licensing.LicenseRestrictionProvider GetProviderByType(System.Type providerType)
	{
		if (providersByProviderType != null)
		{
			return providersByProviderType[providerType];
		}
		return null;
	}

	private static void CacheProvider(System.Type licensedType, Torsavex.Licensing.LicenseRestrictionProvider provider)
	{
		if (providersByLicensedType == null)
		{
			providersByLicensedType = new System.Collections.Generic.Dictionary<System.Type, object>();
		}
		providersByLicensedType[licensedType] = provider;
		if (provider != null)
		{
			if (providersByProviderType == null)
			{
				providersByProviderType = new System.Collections.Generic.Dictionary<System.Type, Torsavex.Licensing.LicenseRestrictionProvider>();
			}
			providersByProviderType[provider.GetType()] = provider;
		}
	}

	public static Torsavex.Licensing.Restriction GetLicenseRestriction(string name, Torsavex.Licensing.ILicenseContext context, System.Type type, object instance)
	{
		Torsavex.Licensing.LicenseRestrictionProvider licenseRestrictionProvider = GetCachedProvider(type);
		if (licenseRestrictionProvider == null && !IsCached(type))
		{
			Torsavex.Licensing.LicenseRestrictionProviderAttribute licenseRestrictionProviderAttribute = (Torsavex.Licensing.LicenseRestrictionProviderAttribute)efcrdmct.uqpgoeno(type, typeof(Torsavex.Licensing.LicenseRestrictionProviderAttribute), false);
			if (licenseRestrictionProviderAttribute != null)
			{
				_ = licenseRestrictionProviderAttribute.LicenseRestrictionProvider;
				licenseRestrictionProvider = GetProviderByType(type);
				if (licenseRestrictionProvider == null)
				{
					licenseRestrictionProvider = (Torsavex.Licensing.LicenseRestrictionProvider)efcrdmct.uqpgoenm(type);
				}
			}
			CacheProvider(type, licenseRestrictionProvider);
		}
		Torsavex.Licensing.Restriction result = null;
		if (licenseRestrictionProvider != null)
		{
			result = licenseRestrictionProvider.GetLicenseRestriction(name, type, instance);
		}
		return result;
	}
}
