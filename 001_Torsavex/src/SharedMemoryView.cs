/*
 * Picks a file-backed map on platforms other than Windows and a named map on Windows, opens a view
 * accessor over it and obtains a raw pointer. Nested try blocks undo the work in reverse order: a
 * failed pointer acquisition disposes the accessor, and any failure disposes the map, before the
 * exception is rethrown.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

internal sealed class SharedMemoryView : IDisposable
{
    private readonly ISharedMemoryMap map;
    private readonly MemoryMappedViewAccessor accessor;
    private readonly IntPtr pointer;

    internal SharedMemoryView(SharedMemoryOptions options)
    {
        ISharedMemoryMap sharedMemory;
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            sharedMemory = new FileSharedMemory(options);
        }
        else
        {
            sharedMemory = new NamedSharedMemory(options);
        }
        map = sharedMemory;
        try
        {
            accessor = map.MappedFile.CreateViewAccessor(ProtectedConstants.Get(0), ProtectedConstants.Get(0), (MemoryMappedFileAccess)ProtectedConstants.Get(0));
            try
            {
                pointer = AcquirePointer();
            }
            catch
            {
                accessor.Dispose();
                // This rethrow also reaches the outer catch, so the map is disposed as well and
                // nothing opened here stays open.
                throw;
            }
        }
        catch
        {
            map.Dispose();
            throw;
        }
    }

    public IntPtr Pointer => pointer;

    public void Dispose() => VirtualMachine.Invoke(5156992, null, this, null);

    /// <summary>
    /// Called only after the accessor exists, because the constructor sets accessor before pointer.
    /// </summary>
    private IntPtr AcquirePointer() => (IntPtr)VirtualMachine.Invoke(5157389, null, this, null);
}
