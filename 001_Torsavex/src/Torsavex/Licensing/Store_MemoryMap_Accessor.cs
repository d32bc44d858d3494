/*
 * Picks a named, memory-only mapping on Windows and a file-backed mapping elsewhere, opens a
 * read-write view over it, and binds the view to obtain the address exposed as Addr. If any step
 * fails, the objects created so far are disposed in reverse order and the exception is rethrown.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
    internal sealed partial class Store_MemoryMap_Accessor : IDisposable
    {
        private readonly Store_MemoryMapInternal _SOM_STORE_INTERNAL;
        private readonly MemoryMappedViewAccessor _cView;
        private readonly IntPtr _cAddr;

        internal Store_MemoryMap_Accessor(Capsule capsule)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                _SOM_STORE_INTERNAL = new Store_MemoryMap_Win(capsule);
            }
            else
            {
                _SOM_STORE_INTERNAL = new Store_MemoryMap(capsule);
            }
            try
            {
                // Offset 0 with size 0 makes the view span the whole mapping.
                _cView = _SOM_STORE_INTERNAL.MemoryMappedFile.CreateViewAccessor(0, 0, MemoryMappedFileAccess.ReadWrite);
                try
                {
                    _cAddr = Bind();
                }
                catch
                {
                    _cView.Dispose();
                    throw;
                }
            }
            catch
            {
                _SOM_STORE_INTERNAL.Dispose();
                throw;
            }
        }

        public IntPtr Addr => _cAddr;
    }
}
