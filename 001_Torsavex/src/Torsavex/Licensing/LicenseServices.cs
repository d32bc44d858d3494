/*
 * Process-wide registry that maps a Type to one service instance, built once in the static
 * constructor; adds and lookups take the same lock, and a later add under the same Type replaces
 * the earlier instance.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
internal sealed class LicenseServices
{
	public static readonly LicenseServices Current;

	private readonly Dictionary<Type, object> services;

	private static object syncRoot;

	static LicenseServices()
	{
		Current = new LicenseServices();
		syncRoot = new object();
		// Runs after Current and syncRoot are assigned, so any AddService call made during
		// registration finds both ready.
		PlatformServiceRegistration.Register();
	}

	private LicenseServices()
	{
		services = new Dictionary<Type, object>();
	}

	public void AddService(Type type, object instance)
	{
		if (type == (Type)null)
		{
			throw new ArgumentNullException("type");
		}
		if (instance == null)
		{
			throw new ArgumentNullException("instance");
		}
		lock (syncRoot)
		{
			services[type] = instance;
		}
	}

	public object GetService(Type type)
	{
		lock (syncRoot)
		{
			if (services.TryGetValue(type, out object value))
			{
				return value;
			}
		}
		return null;
	}

	public TType GetService<TType>() where TType : class
	{
		lock (syncRoot)
		{
			if (services.TryGetValue(typeof(TType), out object value))
			{
				// AddService does not check that the instance matches its key, so an instance of
				// another type stored here comes back as null.
				return value as TType;
			}
		}
		return null;
	}
}
}
