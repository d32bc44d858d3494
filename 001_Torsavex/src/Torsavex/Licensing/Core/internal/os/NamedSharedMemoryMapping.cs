/*
 * Creates or opens a named memory mapped region that is not backed by a file. Its name is a fixed
 * prefix plus the settings name, so processes that use the same settings name attach to the same
 * region.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing.core.@internal.os
{
    /// <summary>Provides access to a shared memory region using a memory mapped file.</summary>
    internal sealed class NamedSharedMemoryMapping : ISharedMemoryMapping, IDisposable
    {
        private readonly MemoryMappedFile mappedFile;
        internal NamedSharedMemoryMapping(SharedMemorySettings settings)
        {
            mappedFile = MemoryMappedFile.CreateOrOpen(
                    Constants.SharedMemoryNamePrefix + settings.Name, settings.Capacity,
                                    MemoryMappedFileAccess.ReadWrite,
                                    MemoryMappedFileOptions.None,
                                    HandleInheritability.None
                    );
        }
        public MemoryMappedFile MappedFile
        {
            get { return mappedFile; }
        }
        /// <summary>
        /// Releasing the mapping drops this process's handle to the named region.
        /// </summary>
        public void Dispose() => MappedFile.Dispose();
    }
}
