/*
 * Wraps POSIX named semaphores from librt and exposes process, system and network details to the
 * rest of the program. vnydalah turns each native call's return value and errno into either a
 * result or a specific exception, and retries waits that a signal interrupts. vnydalak owns one
 * semaphore handle. Its constructor opens the semaphore with a prefixed name and a count of zero,
 * xwalumvm and xwalumvl wait and post through vnydalah, and Dispose closes the handle once and can
 * unlink the name. vnydalai and vnydalaj read environment and network properties, and vnydalaj
 * turns lookup failures into empty lists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;

internal static class vnydalah
{
    /// <summary>
    /// These errno values are the Linux numbers. They are compared with Marshal.GetLastWin32Error,
    /// which holds the native errno after an import marked SetLastError.
    /// </summary>
    private const int ENOENT = 2;
    private const int EINTR = 4;
    private const int ENOMEM = 12;
    private const int EACCES = 13;
    private const int EEXIST = 17;
    private const int EINVAL = 22;
    private const int ENFILE = 23;
    private const int EMFILE = 24;
    private const int ENAMETOOLONG = 36;
    private const int EOVERFLOW = 75;
    private const int ETIMEDOUT = 110;
    private const int O_CREAT = 64;
    /// <summary>
    /// Used only in the EINVAL message of Create; the count is not checked against it before the
    /// native call.
    /// </summary>
    private const uint SemValueMax = 32767u;
    
    [DllImport("librt", SetLastError = true)]
    private static extern IntPtr sem_open([MarshalAs(UnmanagedType.LPStr)] string name, int oflag, uint mode, uint value);
    
    [DllImport("librt", SetLastError = true)]
    private static extern int sem_post(IntPtr sem);
    
    [DllImport("librt", SetLastError = true)]
    private static extern int sem_wait(IntPtr sem);
    
    [DllImport("librt", SetLastError = true)]
    private static extern int sem_timedwait(IntPtr sem, ref vnydalac abs_timeout);
    
    [DllImport("librt", SetLastError = true)]
    private static extern int sem_unlink([MarshalAs(UnmanagedType.LPStr)] string name);
    
    [DllImport("librt", SetLastError = true)]
    private static extern int sem_close(IntPtr sem);
    
    /// <summary>
    /// Must be read right after the failing native call, before another SetLastError call can
    /// overwrite it.
    /// </summary>
    private static int Last_Error => Marshal.GetLastWin32Error();
    
    /// <summary>
    /// Returns true on acquiring and false on ETIMEDOUT, and throws for EINVAL or any other errno.
    /// On EINTR it retries with the same absolute deadline, so interruptions do not lengthen the
    /// total wait.
    /// </summary>
    private static bool ReadDeadlineIntoTrueFalse(IntPtr sem, vnydalac deadline)
    {
        bool hasAcquired = false;
        retry:
        int test = sem_timedwait(sem, ref deadline);
        if (test == 0) // success, return true
        {
            return true;
        }
        int errno = Last_Error;
        switch (errno)
        {
            case EINTR:
                goto retry;
            case ETIMEDOUT:
                // This just means timed out, not an error.
                hasAcquired = false;
                break;
            case EINVAL:
                throw new vnydakzy();
            default:
                throw new vnydakzx(errno);
        }
        return hasAcquired;
    }
    
    /// <summary>
    /// Timeout.Infinite (-1) blocks in Wait with no deadline. Any other value is added to the
    /// current UTC time, so 500 gives a deadline half a second from now. Zero or a negative value
    /// gives a deadline at or before now, so the call returns false at once unless the count is
    /// already above zero.
    /// </summary>
    internal static bool TryWait(IntPtr sem, int millisecondsTimeout)
    {
        if (millisecondsTimeout == Timeout.Infinite)
        {
            Wait(sem);
            return true;
        }
        DateTimeOffset deadline = DateTimeOffset.UtcNow.AddMilliseconds(millisecondsTimeout);
        return ReadDeadlineIntoTrueFalse(sem, (vnydalac)deadline);
    }
    
    internal static IntPtr Create(string name, uint initialCount)
    {
        // O_CREAT without an exclusive flag opens an existing semaphore of that name, and the
        // initial count applies only when a new one is created.
        IntPtr sem = sem_open(name, O_CREAT, 511, initialCount);
        if (sem != IntPtr.Zero)
        {
            return sem;
        }
        int lastError = Last_Error;
        switch (lastError)
        {
            case EACCES:
                throw new vnydalab();
            case EINVAL:
                throw new ArgumentException($"Valid values are 0 - {SemValueMax}.", nameof(initialCount));
            case ENAMETOOLONG:
                throw new ArgumentException("SEM_MSG: The semaphore name is too long.", nameof(name));
            case EEXIST:
                throw new vnydalaa();
            case EINTR:
                throw new OperationCanceledException();
            case ENFILE:
                throw new vnydakzx("SEM_MSG: Too many files open in the system.");
            case EMFILE:
                throw new vnydakzx("SEM_MSG: Too many semaphores or file descriptors.");
            case ENOMEM:
                throw new InsufficientMemoryException();
            default:
                throw new vnydakzx(Last_Error);
        }
    }
    
    /// <summary>
    /// Increments the count and wakes one waiter. EOVERFLOW means the count would pass the system
    /// maximum and is reported as SemaphoreFullException.
    /// </summary>
    internal static void Release(IntPtr sem)
    {
        if (sem_post(sem) == 0)
        {
            return;
        }
        int lastError = Last_Error;
        switch (lastError)
        {
            case EOVERFLOW:
                throw new SemaphoreFullException();
            case EINVAL:
                throw new vnydakzy();
            default:
                throw new vnydakzx(lastError);
        }
    }
    
    /// <summary>
    /// Blocks with no timeout. A signal that interrupts sem_wait sends control back to retry rather
    /// than returning unacquired.
    /// </summary>
    private static void Wait(IntPtr sem)
    {
        retry:
        if (sem_wait(sem) == 0)
        {
            return;
        }
        int lastError = Last_Error;
        switch (lastError)
        {
            case EINTR:
                goto retry;
            case EINVAL:
                throw new vnydakzy();
            default:
                throw new vnydakzx(lastError);
        }
    }
    
    /// <summary>
    /// Removes the name so later opens create a new semaphore, while handles already open stay
    /// usable until closed. When throwOnError is false, every failure, including exceptions, is
    /// ignored; when it is true, the catch rethrows the exception raised above.
    /// </summary>
    internal static void UnlinkAndDispose(string name, bool throwOnError = false)
    {
        try
        {
            if (sem_unlink(name) == 0)
            {
                return;
            }
            if (throwOnError)
            {
                int lastError = Last_Error;
                switch (lastError)
                {
                    case ENOENT:
                        throw new vnydakzz();
                    case EACCES:
                        throw new vnydalab();
                    case ENAMETOOLONG:
                        throw new ArgumentException("SEM_MSG: The semaphore name is too long.", nameof(name));
                    default:
                        throw new vnydakzx(Last_Error);
                }
            }
        }
        catch (Exception)
        {
            if (throwOnError)
            {
                throw;
            }
        }
    }
    
    /// <summary>
    /// Releases this process's handle. With throwOnError false, failures are ignored.
    /// </summary>
    internal static void Close(IntPtr sem, bool throwOnError = false)
    {
        try
        {
            if (sem_close(sem) == 0)
            {
                return;
            }
            if (throwOnError)
            {
                if (Last_Error == EINVAL)
                {
                    throw new vnydakzy();
                }
                throw new vnydakzx(Last_Error);
            }
        }
        catch (Exception)
        {
            if (throwOnError)
            {
                throw;
            }
        }
    }
}

internal sealed class vnydalai: vnydaksw
{
    /// <summary>
    /// Created lazily by the SystemInfo property.
    /// </summary>
    private vnydakui systemInfo;
    
    public bool vsiusbjt => SystemInfo.tvhxfwce;
    
    public string vsiusbju => SystemInfo.tvhxfwcf;
    
    public bool vsiusbjv => vnydakua.muehwxtu(null);
    
    public string vsiusbjx => vnydakua.obfytomj;
    
    /// <summary>
    /// Returns the same value as vsiusbjx.
    /// </summary>
    public string vsiusbjz => vnydakua.obfytomj;
    
    public int vsiusbjw => vnydakua.obfytoml;
    
    public string vsiusbjy => vnydakua.obfytomk;
    
    public bool vsiusbka
    {
        get
        {
            return Environment.Is64BitProcess;
        }
    }
    
    internal vnydakui SystemInfo
    {
        get
        {
            if (systemInfo == null)
            {
                // Threads that arrive together may each build a vnydakui, but CompareExchange
                // stores only the first. The others are discarded, and every caller reads the
                // stored instance.
                Interlocked.CompareExchange(ref systemInfo, new vnydakui(), null);
            }
            return systemInfo;
        }
    }
    
    /// <summary>
    /// Returns an empty string instead of failing when no interpreter is given.
    /// </summary>
    public string sgygqvrb(vnydakte interpreter)
    {
        if (interpreter != null)
        {
            return interpreter.uuatdpet;
        }
        return string.Empty;
    }
}

internal sealed class vnydalaj: vnydaktg
{
    /// <summary>
    /// Holds at most one entry, the machine's domain name. An empty name or any exception gives an
    /// empty read-only list.
    /// </summary>
    public IEnumerable<string> sortfumy
    {
        get
        {
            List<string> list = new List<string>();
            try
            {
                IPGlobalProperties defaultIpGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                if (!string.IsNullOrEmpty(defaultIpGlobalProperties.DomainName))
                {
                    list.Add(defaultIpGlobalProperties.DomainName);
                }
            }
            catch (Exception)
            {
            }
            return list.AsReadOnly();
        }
    }
    
    public IEnumerable<string> sortfumz
    {
        get
        {
            List<string> list = new List<string>();
            try
            {
                // Resolves the local host name through DNS; a failed lookup is caught below and
                // leaves the list empty.
                IPAddress[] iPAddresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                
                for (int i = 0; i < iPAddresses.Length; i++)
                {
                    IPAddress address = iPAddresses[i];
                    // Keeps IPv4 addresses only; IPv6 and other families are skipped.
                    if (address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        continue;
                    }
                    list.Add(address.ToString());
                }
            }
            catch (Exception)
            {
            }
            return list.AsReadOnly();
        }
    }
}

internal sealed class vnydalak : vnydakud, IDisposable
{
    private readonly string name;
    private readonly bool unlinkOnDispose;
    private readonly IntPtr handle;
    
    private bool disposed = false;
    
    private object syncRoot = new object();
    
     /// <summary>
     /// Runs only if Dispose was not called, since Dispose suppresses finalization. It still closes
     /// the handle.
     /// </summary>
     ~vnydalak()
    {
        Dispose(false);
    }
    
    internal vnydalak(string semaphoreName, bool unlinkOnDispose = false)
    {
        // The fixed prefix, which begins with the slash that POSIX semaphore names start with,
        // goes in front of the caller's name. The same semaphoreName in two processes therefore
        // refers to one shared semaphore.
        string text = (name = "/e494add4_dba8_483a_9769_8887db5c9fcf" + semaphoreName);
        this.unlinkOnDispose = unlinkOnDispose;
        // A count of zero means a wait blocks until some holder of the same name calls xwalumvl,
        // unless the semaphore already existed with a higher count.
        handle = vnydalah.Create(text, 0u);
    }
    
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// The lock and the disposed flag make closing and unlinking happen once, even when Dispose and
    /// the finalizer, or two threads, race. Errors from Close and UnlinkAndDispose are not thrown
    /// because their throwOnError defaults to false.
    /// </summary>
    protected void Dispose(bool disposing)
    {
        object syncRoot = this.syncRoot;
        bool lockTaken = false;

        try
        {
            Monitor.Enter(syncRoot, ref lockTaken);
            if (!disposed)
            {
                vnydalah.Close(handle);
                if (unlinkOnDispose)
                {
                    vnydalah.UnlinkAndDispose(name);
                }
                disposed = true;
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }
    }
    
    /// <summary>
    /// Posts the semaphore; throws SemaphoreFullException if the count is already at its limit.
    /// </summary>
    public void xwalumvl()
    {
        vnydalah.Release(handle);
    }
    
    /// <summary>
    /// Returns true if the count was taken before the timeout and false if the timeout expired; -1
    /// waits forever.
    /// </summary>
    public bool xwalumvm(int millisecondsTimeout)
    {
        return vnydalah.TryWait(handle, millisecondsTimeout);
    }
}
