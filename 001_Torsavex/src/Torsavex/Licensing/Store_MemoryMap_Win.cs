/*
 * Creates or opens a named shared-memory mapping of capsule.Size bytes, with no backing file, for
 * use on Windows. The name is a fixed prefix followed by capsule.Name, so processes that use the
 * same capsule name attach to the same memory.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
    internal sealed class Store_MemoryMap_Win : Store_MemoryMapInternal, IDisposable
    {
        private readonly MemoryMappedFile _memoryMappedFile;

        internal Store_MemoryMap_Win(Capsule capsule)
        {
            // CreateOrOpen attaches to an existing mapping with this name or makes a new one. With
            // no backing file, the memory lasts only while some handle to it is open.
            _memoryMappedFile = MemoryMappedFile.CreateOrOpen("/sys49031b49ejnd90hdcb3+" + capsule.Name,
                                                              capsule.Size,
                                                              MemoryMappedFileAccess.ReadWrite,
                                                              MemoryMappedFileOptions.None,
                                                              HandleInheritability.None);
        }

        public MemoryMappedFile MemoryMappedFile => _memoryMappedFile;

        public void Dispose()
        {
            _memoryMappedFile.Dispose();
        }
    }
}
