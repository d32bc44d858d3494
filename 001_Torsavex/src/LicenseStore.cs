/*
 * Base store for a named license value. It holds a StorageProtector, a storage name derived from a
 * hash of the name, an optional key name and time-to-live, and a one-slot SemaphoreSlim with retry
 * settings. Reads and writes come in string and byte forms; the public string calls, the protected
 * byte calls and the private per-scope overloads all go through VirtualMachine.Invoke.
 * GetStorageScope is the one virtual hook and returns StorageScopes.GetDefault() unless a subclass
 * overrides it.
 */
using System;
using System.Reflection;
using System.Threading;

internal class LicenseStore
{
    readonly string name;
    readonly string storageName;
    protected StorageProtector protector;
    long lastWriteTicks;
    TimeSpan? cacheDuration;
    string keyName;
    TimeSpan? timeToLive;
    /// <summary>
    /// The initial and maximum counts both come from ProtectedConstants.Get(1), so the semaphore's
    /// capacity is fixed at construction.
    /// </summary>
    readonly SemaphoreSlim syncLock = new SemaphoreSlim(ProtectedConstants.Get(1), ProtectedConstants.Get(1));
    /// <summary>
    /// The retry limit and delay come from ProtectedConstants and are exposed read-only through
    /// MaxAttempts and AttemptDelay.
    /// </summary>
    int maxAttempts = ProtectedConstants.Get(13);
    int attemptDelay = ProtectedConstants.Get(77);

    public string FullPath => (string)VirtualMachine.Invoke(5154009, null, this, null);

    public string KeyName { get => keyName; set => keyName = value; }

    public TimeSpan? TimeToLive { get => timeToLive; set => timeToLive = value; }

    public int MaxAttempts => maxAttempts;

    public int AttemptDelay => attemptDelay;

    /// <summary>
    /// Unlike most members, this getter also passes its own MethodBase, resolved for the runtime
    /// type; IsExpired and the scoped WriteBytes do the same.
    /// </summary>
    public DateTime? LastModifiedDate =>
        (DateTime?)VirtualMachine.Invoke(5154144, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

    public bool IsExpired =>
        (bool)VirtualMachine.Invoke(5154508, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

    public LicenseStore(string name)
    {
        this.name = name;
        protector = new StorageProtector();
        // storageName is built from the hash of name, not from the name itself, inserted into a
        // format string from ProtectedStrings.
        storageName = string.Format(ProtectedStrings.Get(46374), (object)StorageHelper.ComputeHash(name));
    }

    /// <summary>
    /// The out value travels through args[0]: it starts as null, the invoked routine may replace
    /// that element, and the element is copied back after the call.
    /// </summary>
    public bool TryRead(out string value)
    {
        value = null;
        object[] args = new object[] { value };
        bool result = (bool)VirtualMachine.Invoke(5155060, null, this, args);
        value = (string)args[0];
        return result;
    }

    public void Write(string value)
    {
        object[] args = new object[] { value };
        VirtualMachine.Invoke(5155244, null, this, args);
    }

    public bool Exists() => (bool)VirtualMachine.Invoke(5155543, null, this, null);

    public void Delete() => VirtualMachine.Invoke(5155947, null, this, null);

    /// <summary>
    /// Uses the same round trip through args[0] as TryRead, but carries bytes instead of a string.
    /// </summary>
    protected bool TryReadBytes(out byte[] data)
    {
        data = null;
        object[] args = new object[] { data };
        bool result = (bool)VirtualMachine.Invoke(5156497, null, this, args);
        data = (byte[])args[0];
        return result;
    }

    protected byte[] ReadBytes() => (byte[])VirtualMachine.Invoke(5148946, null, this, null);

    private byte[] ReadBytes(StorageScope scope)
    {
        object[] args = new object[] { scope };
        return (byte[])VirtualMachine.Invoke(5149639, null, this, args);
    }

    protected void WriteBytes(byte[] data)
    {
        object[] args = new object[] { data };
        VirtualMachine.Invoke(5150309, null, this, args);
    }

    private void WriteBytes(StorageScope scope, byte[] data)
    {
        object[] args = new object[] { scope, data };
        VirtualMachine.Invoke(5151100, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, args);
    }

    /// <summary>
    /// Virtual so a subclass can choose another scope; FileLicenseStore keeps the default.
    /// </summary>
    protected virtual StorageScope GetStorageScope()
    {
        return StorageScopes.GetDefault();
    }

    private byte[] GetEntropy() => (byte[])VirtualMachine.Invoke(5151294, null, this, null);
}
