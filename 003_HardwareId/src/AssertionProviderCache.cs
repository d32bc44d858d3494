/*
 * Finds a provider (vnydaktu) for a type and asks it to build an assertion for a key, type and
 * instance. GetAssertion first checks a per-type cache. On a miss it reads a vnydaktv attribute
 * from the type and takes the provider type from its opfcohxy. It then reuses an instance already
 * cached for that provider type, or creates one through vnydakxx.odpbrhsv, and records the
 * outcome. Both dictionaries are static, are created on first write and are shared across all
 * callers without locking.
 */
using System;
using System.Collections.Generic;

internal sealed class AssertionProviderCache
{
	private static Dictionary<Type, object> providersByType;

	private static Dictionary<Type, vnydaktu> providersByProviderType;

	private static vnydaktu GetCachedProvider(Type type)
	{
		object provider;
		if (providersByType != null && providersByType.TryGetValue(type, out provider))
		{
			return (vnydaktu)provider;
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

	private static vnydaktu GetProviderInstance(Type type)
	{
		vnydaktu provider;
		if (providersByProviderType != null && providersByProviderType.TryGetValue(type, out provider))
		{
			return provider;
		}
		return null;
	}

	private static void CacheProvider(Type type, vnydaktu provider)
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
				providersByProviderType = new Dictionary<Type, vnydaktu>();
			}
			// Keyed by the provider's runtime type, so two target types that name the same
			// provider type share one provider instance.
			providersByProviderType[provider.GetType()] = provider;
		}
	}

	public static vnydakvf GetAssertion(string key, vnydakte context, Type type, object instance)
	{
		vnydaktu provider = GetCachedProvider(type);
		// A type cached with a null provider still passes IsCached, so a type without the
		// attribute is inspected only once and afterwards yields a null assertion without another
		// attribute lookup.
		if (provider == null && !IsCached(type))
		{
			vnydaktv attribute = (vnydaktv)vnydakxx.odpbrhsx(type, typeof(vnydaktv), false);
			if (attribute != null)
			{
				Type providerType = attribute.opfcohxy;
				if (provider == null)
				{
					provider = GetProviderInstance(providerType);
				}
				if (provider == null)
				{
					provider = (vnydaktu)vnydakxx.odpbrhsv(providerType);
				}
			}
			CacheProvider(type, provider);
		}
		vnydakvf result = null;
		if (provider != null)
		{
			result = provider.eudbkpin(key, type, instance);
		}
		return result;
	}
}
