/*
 * Process-wide registry that maps each Type to one service object, reached through the static
 * tebpicyb instance. Registration and both lookups take the same static lock, so calls from
 * several threads see a consistent dictionary. The static constructor creates the instance and the
 * lock before calling cjfovxky.hwklyvvh, and vqmvgayx lazily supplies a shared default cjfovxld.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class cjfovxkt : cjfovxks
{
    public static readonly cjfovxkt tebpicyb;
    private readonly Dictionary<Type, object> services;
    private static cjfovxka defaultInstance;
    private static object syncRoot;

    public cjfovxka vqmvgayx
    {
        get
        {
            if (cjfovxkt.defaultInstance == null == true)
            {
                // Several threads may each build a cjfovxld here, but CompareExchange stores only
                // the first one, and every caller receives the stored instance.
                Interlocked.CompareExchange(ref cjfovxkt.defaultInstance, new cjfovxld(), null);
            }

            return cjfovxkt.defaultInstance;
        }
    }

    // 运行类的构造函数 
    static cjfovxkt()
    {
        cjfovxkt.tebpicyb = new cjfovxkt();
        // The lock object must exist before cjfovxky.hwklyvvh runs, because any registration made
        // during that call locks on it and Monitor.Enter throws on null.
        cjfovxkt.syncRoot = new object();
        cjfovxky.hwklyvvh();
    }

    private cjfovxkt()
    {
        this.services = new Dictionary<Type, object>();
    }

    public void bngxtlbf(Type type, object service)
    {
        if (type == null == true)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 57933));
        }

        if (service == null == true)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 57695));
        }

        object lockObject = cjfovxkt.syncRoot;
        bool lockTaken = false;

        try
        {
            // 锁定请求,以便检查时只有一个可用的线程 
            Monitor.Enter(lockObject, ref lockTaken);
            // Registering the same type again replaces the earlier service.
            this.services[type] = service;
        }
        finally
        {
            // 锁定请求完成 
            if (lockTaken == true)
                Monitor.Exit(lockObject);
        }
    }

    public object kcohoxno(Type type)
    {
        object lockObject = cjfovxkt.syncRoot;
        bool lockTaken = false;

        try
        {
            // 锁定请求,以便检查时只有一个可用的线程 
            Monitor.Enter(lockObject, ref lockTaken);
            object service = null;

            // A null type makes the dictionary throw ArgumentNullException, and an unregistered
            // type returns null.
            if (this.services.TryGetValue(type, out service) == true)
                return service;
        }
        finally
        {
            // 锁定请求完成 
            if (lockTaken == true)
                Monitor.Exit(lockObject);
        }

        return null;
    }

    public T bngxtlbg<T>() where T : class
    {
        object lockObject = cjfovxkt.syncRoot;
        bool lockTaken = false;

        try
        {
            // 锁定请求,以便检查时只有一个可用的线程 
            Monitor.Enter(lockObject, ref lockTaken);
            object service = null;

            if (this.services.TryGetValue(typeof(T), out service) == true)
                return service as T;
        }
        finally
        {
            // 锁定请求完成 
            if (lockTaken == true)
                Monitor.Exit(lockObject);
        }

        return null;
    }
}
