/*
 * A process-wide registry that maps a Type to one stored object; HardwareIdGenerator uses it to
 * look up HardwareInfo. The static constructor assigns Instance and the lock object before
 * ConfigBootstrapper.Initialize runs, so code reached from there that uses Instance finds it set.
 * SetValue replaces any entry for the same type. Resolve returns null when nothing is registered,
 * and the generic form also returns null when the stored object is not a T. Every dictionary
 * access goes through one shared lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

////ReSharper disable UnusedType.Global 
////ReSharper disable UnusedMember.Global 
////ReSharper disable CheckNamespace
namespace Shashlik.Utils
{
    /// <summary>
    /// 配置区
    /// </summary>
    internal sealed class ConfigRegistry: ConfigRegistryBase
    {
        /// <summary>
        /// 配置类的单例构造
        /// </summary>
        public static readonly ConfigRegistry Instance;

        private static          ServiceLocator                           _locator;
        private static          object                                   _obj;
        private readonly        Dictionary<Type, object>                 _resolves;

        private ConfigRegistry()
        {
            this._resolves = new Dictionary<Type, object>();
        }

        static ConfigRegistry()
        {
            Instance = new ConfigRegistry();
            _obj     = new object();

            ConfigBootstrapper.Initialize();
        }

        public ServiceLocator Locator
        {
            get
            {
                if (_locator == null)
                {
                    // CompareExchange installs a new DefaultServiceLocator only while _locator is
                    // still null, so concurrent first reads end up with one instance and any extra
                    // locator is discarded.
                    Interlocked.CompareExchange<ServiceLocator>(ref _locator, new DefaultServiceLocator(), null);
                }

                return _locator;
            }
        }

        public void SetValue(Type type, object resove)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            if (resove == null)
                throw new ArgumentNullException(nameof(resove));
            lock (_obj)
            {
                // The indexer assignment overwrites an existing registration for the same type;
                // Add would throw instead.
                _resolves[type] = resove;
            }
        }

        public object Resolve(Type type)
        {
            lock (_obj)
            {
                if (_resolves.TryGetValue(type, out var value))
                    return value;
            }

            return null;
        }

        public T Resolve<T>()
            where T : class
        {
            lock (_obj)
            {
                if (_resolves.TryGetValue(typeof(T), out var value))
                    return value as T;
            }

            return default(T);
        }
    }
}
