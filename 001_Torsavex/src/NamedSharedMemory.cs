/*
 * Opens or creates a system-named memory-mapped file whose name is a ProtectedStrings prefix
 * followed by the options' name, sized by the options' capacity; disposal simply disposes that
 * map.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

internal sealed class NamedSharedMemory : ISharedMemoryMap, IDisposable
{
    private readonly MemoryMappedFile mappedFile;

    internal NamedSharedMemory(SharedMemoryOptions options)
    {
        // CreateOrOpen lets separate processes that use the same options name attach to one shared
        // mapping, rather than each creating its own.
        mappedFile = MemoryMappedFile.CreateOrOpen(ProtectedStrings.Get(46195) + options.Name, options.Capacity, (MemoryMappedFileAccess)ProtectedConstants.Get(0), (MemoryMappedFileOptions)ProtectedConstants.Get(0), (HandleInheritability)ProtectedConstants.Get(0));
    }

    public MemoryMappedFile MappedFile => mappedFile;

    public void Dispose() => MappedFile.Dispose();
}
