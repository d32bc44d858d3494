/*
 * Maps a whole shared region into this process and pins a raw pointer to it. On Windows it uses
 * NamedMapping, and elsewhere FileMapping; both are reached through xcjfowjt.tjkfbdss. The
 * constructor acquires the mapping, a full-size read/write view and the pointer in that order, and
 * undoes the earlier steps if a later one throws. Dispose releases them in reverse order.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace HardwareId
{
    internal sealed class MappedView : IDisposable
    {
        private readonly xcjfowjt mapping;

        private readonly MemoryMappedViewAccessor accessor;

        private readonly IntPtr pointer;

        public IntPtr Pointer => pointer;

        internal unsafe MappedView(xcjfowka options)
        {
            mapping = ((!RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) ? ((xcjfowjt)new FileMapping(options)) : ((xcjfowjt)new NamedMapping(options)));
            try
            {
                // An offset of 0 and a size of 0 make the view span the entire map.
                accessor = mapping.tjkfbdss.CreateViewAccessor(0L, 0L, MemoryMappedFileAccess.ReadWrite);
                try
                {
                    byte* address = null;
                    // AcquirePointer adds a reference to the view handle. The ReleasePointer call
                    // in Dispose balances it; without that call the handle could not be freed.
                    accessor.SafeMemoryMappedViewHandle.AcquirePointer(ref address);
                    if (address == null)
                    {
                        throw new InvalidOperationException("");
                    }

                    pointer = new IntPtr(address);
                }
                catch
                {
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

        public void Dispose()
        {
            accessor.SafeMemoryMappedViewHandle.ReleasePointer();
            // Flush pushes changes made through the view to the backing map, which on non-Windows
            // platforms is the file.
            accessor.Flush();
            accessor.Dispose();
            mapping.Dispose();
        }
    }
}
