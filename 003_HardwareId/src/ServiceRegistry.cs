using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class ServiceRegistry : xcjfowcy
{
	public static readonly ServiceRegistry Instance;

	private readonly Dictionary<Type, object> services;

	private static xcjfowcg defaultProvider;

	private static object syncRoot;

	public xcjfowcg DefaultProvider
	{
		get
		{
			if (defaultProvider == null)
			{
				Interlocked.CompareExchange(ref defaultProvider, new xcjfowdj(), null);
			}
			return defaultProvider;
		}
	}

	static ServiceRegistry()
	{
		Instance = new ServiceRegistry();
		syncRoot = new object();
		xcjfowde.khwklyvw();
	}

	private ServiceRegistry()
	{
		services = new Dictionary<Type, object>();
	}

	public void Register(Type type, object instance)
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

	public object Resolve(Type type)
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

	public TType Resolve<TType>() where TType : class
	{
		lock (syncRoot)
		{
			if (services.TryGetValue(typeof(TType), out object value))
			{
				return value as TType;
			}
		}
		return null;
	}
}
