/*
 * Keeps a static per-type cache of restriction providers, in which a null entry marks a type that
 * was looked up and had no provider.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
	internal sealed class LicenseRestrictionProviders
	{

		private static Dictionary<Type, object> mapping = new Dictionary<Type, object>();

		private static Dictionary<Type, LicenseRestrictionProvider> cache =
			new Dictionary<Type, LicenseRestrictionProvider>();

		private static LicenseRestrictionProvider GetCachedRestrictionProvider(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (cache.TryGetValue(type, out var value))
			{
				return value;
			}
			else
			{
				// A miss stores null, so later ContainsRestrictionProvider calls return true for
				// this type and later lookups return that cached null.
				SetCachedRestrictionProvider(type, null);
				return null;
			}
		}

		private static bool ContainsRestrictionProvider(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");
			return cache.ContainsKey(type);
		}

		private static void SetCachedRestrictionProvider(Type type, LicenseRestrictionProvider provider)
		{
			if (type == null) throw new ArgumentNullException("type");
			cache[type] = provider;
		}
	}
}
