/*
 * Holds the state of a licensing runtime wrapper: a lock object, a nullable nested-operation count
 * and a list of native paths. Every property and method except the constructor forwards to
 * VirtualMachine.Invoke with the instance. Members are virtual or protected, so derived classes
 * can override the checks or call AddNativePath.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing;

internal class LicensingRuntimeWrapper
{
    private object syncLock;

    private int? nestedOperations;

    private List<string> nativePath;

    public virtual bool Initialized { get => (bool)VirtualMachine.Invoke(4093750, null, this, null); }

    public virtual string StatusMessage { get => (string)VirtualMachine.Invoke(4082065, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    /// <summary>
    /// The boxed result is unboxed to int, so a null result throws NullReferenceException and a
    /// boxed value of another type throws InvalidCastException.
    /// </summary>
    private int NestedOperations { get => (int)VirtualMachine.Invoke(4081767, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    private List<string> NativePath { get => (List<string>)VirtualMachine.Invoke(4082178, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null); }

    public LicensingRuntimeWrapper()
    {
        // Each instance gets its own lock object, and it is set before any other member of the
        // instance can run.
        syncLock = new object();
    }

    protected virtual int LockTrackCheck()
    {
        return (int)VirtualMachine.Invoke(4083644, null, this, null);
    }

    protected int AddNativePath(string path)
    {
        return (int)VirtualMachine.Invoke(4083212, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, new object[] { path });
    }
}
