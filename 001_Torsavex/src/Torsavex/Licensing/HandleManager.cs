/*
 * Wraps a native handle that LicensingInterop creates for a prefixed pipe name. It opens the
 * handle with a timeout and closes it under a lock guarded by a disposed flag, through either
 * Dispose or the finalizer.
 */
using System;
using System.Runtime.CompilerServices;

namespace Torsavex.Licensing;

/// <summary>
/// This class is used to handle the lifecycle of the handle object.
/// </summary>
internal sealed class HandleManager : IPipeHandle, IDisposable
{
    private readonly string _pipeName;
    private readonly bool _throwOnCloseFailure;
    private readonly IntPtr _handle;
    private bool _disposed;

    private object _disposeLock = new object();

    internal HandleManager(string pipeName, bool throwOnCloseFailure = false)
    {
        // The prefix is added before both the stored name and CreateHandle use it, so any error
        // report names the full pipe.
        _pipeName = pipeName = StringDecryptor.Decrypt("\uE780\uE7CD\uE7C3\uE781", 59311) + pipeName;
        _throwOnCloseFailure = throwOnCloseFailure;
        _handle = LicensingInterop.CreateHandle(pipeName, 0u);
    }

    ~HandleManager()
    {
        this.Dispose(false);
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose(bool disposing)
    {
        lock (_disposeLock)
        {
            if (_disposed) return;

            LicensingInterop.CloseHandle(_handle, false);

            // If CheckLastError throws here, _disposed stays false, so a later Dispose closes the
            // handle again.
            if (_throwOnCloseFailure)
            {
                LicensingInterop.CheckLastError(_pipeName, false);
            }

            _disposed = true;
        }
    }

    public void EnsureNotDisposed()
    {
        // This checks the handle through interop rather than the local _disposed flag.
        LicensingInterop.ThrowIfDisposed(_handle);
    }

    public bool Open(int tryMs)
    {
        return LicensingInterop.Open(_handle, tryMs);
    }
}
