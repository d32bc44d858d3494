/*
 * Wraps a native named semaphore: the constructor opens it under a prefixed name, Wait and Release
 * pass straight to the native handle, and disposal closes that handle once, optionally removing
 * the named object as well.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

sealed class NamedSemaphore : ISemaphore, IDisposable
{
    /// <summary>
    /// name of the native object, including its prefix
    /// </summary>
    private readonly string name;

    private readonly bool removeOnDispose;

    /// <summary>
    /// native handle
    /// </summary>
    private readonly IntPtr handle;

    private bool disposed;

    /// <summary>
    /// Serializes the disposed check, so overlapping Dispose calls close the handle only once.
    /// </summary>
    private object syncRoot = new object();

    internal NamedSemaphore(string name, bool removeOnDispose = false)
    {
        // The prefix is added before the name is stored, so Remove later targets the same full
        // name that Open used.
        name = StringDecoder.Decode("\uEB90\uEBDD\uEBD3\uEB91", 60326) + name;
        this.name = name;
        this.removeOnDispose = removeOnDispose;
        handle = SemaphoreNative.Open(name, 0u);
    }
    ~NamedSemaphore() {
        Dispose(false);
    }
    public void Dispose() {
        //Cleanup
        Dispose(true);
        //Tell GC not to finalize
        GC.SuppressFinalize(this);
    }
    protected void Dispose(bool disposing) {

        lock (syncRoot) {
            // Later calls skip both the native close and the remove.
            if (disposed == false) {

                SemaphoreNative.Close(handle, false);

                if (removeOnDispose) {
                    SemaphoreNative.Remove(name, false);
                }

                disposed = true;
            }
        }

    }
    public void Release() {

        SemaphoreNative.Release(handle);

    }
    public bool Wait(int timeout) {

        return SemaphoreNative.Wait(handle, timeout);

    }
}
