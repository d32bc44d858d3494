/*
 * Resolves an xcjfowej for a type through a per-type xcjfowcw provider, caching results in two
 * lazily created static dictionaries. _providers maps each requested type to its provider or to
 * null, so a type without the xcjfowcx attribute is checked only once. _providerInstances maps
 * each provider's runtime type to that instance. As a result, when a requested type is itself a
 * provider type already created, the existing instance is reused.
 */
using System;
using System.Collections.Generic;
namespace HardwareIdSdk
{
	internal sealed class ProviderCache
	{
		private static Dictionary<Type, object> _providers;
		private static Dictionary<Type, xcjfowcw> _providerInstances;
		private static xcjfowcw GetCachedProvider(Type type)
		{
			object provider;
			if (_providers == null || !_providers.TryGetValue(type, out provider))
			{
				return null;
			}
			return (xcjfowcw)provider;
		}
		private static bool IsCached(Type type)
		{
			return _providers != null && _providers.ContainsKey(type);
		}
		private static xcjfowcw GetCachedInstance(Type type)
		{
			xcjfowcw instance;
			if (_providerInstances == null || !_providerInstances.TryGetValue(type, out instance))
			{
				return null;
			}
			return instance;
		}
		private static void CacheProvider(Type type, xcjfowcw provider)
		{
			if (_providers == null)
			{
				_providers = new Dictionary<Type, object>();
			}
			_providers[type] = provider;
			if (provider != null)
			{
				if (_providerInstances == null)
				{
					_providerInstances = new Dictionary<Type, xcjfowcw>();
				}
				_providerInstances[provider.GetType()] = provider;
			}
		}
		public static xcjfowej GetRule(string name, xcjfowcg context, Type type, object instance)
		{
			xcjfowcw value = GetCachedProvider(type);
			// A null value with IsCached true marks an earlier miss, so the attribute lookup is
			// skipped.
			if (value == null && !IsCached(type))
			{
				xcjfowcx hashAttribute = (xcjfowcx)xcjfowhb.ujfhqgsi(type, typeof(xcjfowcx), false);
				if (hashAttribute != null)
				{
					var num2 = hashAttribute.fdttpaic;
					// This hits only when type equals the runtime type of a provider created
					// earlier for some other type.
					value = GetCachedInstance(type);
					if (value == null) // is not in cache
					{
						value = (xcjfowcw)xcjfowhb.ujfhqgsg(type);
					}
				}
				// Stored even when null, recording the miss for later calls.
				CacheProvider(type, value);
			}
			if (value != null)
			{
				return value.dpequioy(name, type, instance);
			}
			return null;
		}
	}
}
