/*
 * Picks a named mapping on Windows and a file-backed mapping on other platforms, then opens a
 * read/write view over the whole region and acquires a raw pointer to it. If a step fails, the
 * constructor releases the resources of earlier steps in reverse order.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing.core.@internal.os
{
    /// <summary>Provides access to a shared memory region using a memory mapped file.</summary>
    internal sealed partial class SharedMemoryView : IDisposable
    {
        private readonly ISharedMemoryMapping mapping;
        private readonly MemoryMappedViewAccessor accessor;
        private readonly IntPtr pointer;
        internal SharedMemoryView(SharedMemorySettings settings)
        {
            var isWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
            var selectedMapping = (isWindows) ? (ISharedMemoryMapping)new NamedSharedMemoryMapping(settings) : (ISharedMemoryMapping)new FileSharedMemoryMapping(settings);

            mapping = selectedMapping;
            try
            {
                // An offset and size of 0 make the view span the whole mapping.
                accessor = mapping.MappedFile
                    .CreateViewAccessor(
    0, 0, MemoryMappedFileAccess.ReadWrite
    );
                try
                {
                    pointer = AcquirePointer();

                }
                catch
                {
                    // A failed pointer acquisition releases the accessor first; the outer handler
                    // then releases the mapping.
                    accessor.Dispose();

                    throw;
                }
            }
            catch
            {
                mapping.Dispose();

                throw;
            }
        }
        public IntPtr Pointer
        {
            get { return pointer; }
        }
    }
}
