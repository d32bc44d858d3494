/*
 * Maps one shared memory block for the current platform and exposes the start of its view as a raw
 * address. Windows uses a named mapping (vyxtngwa); other systems use a file-backed one
 * (vyxtngvz). The constructor creates the mapping, then the view, then the pointer, and undoes
 * earlier steps in reverse if a later one throws.
 */
using System;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
    internal sealed class vyxtngwb : IDisposable
    {
        private readonly vyxtngvw file;

        private readonly MemoryMappedViewAccessor accessor;

        private readonly IntPtr pointer;

        internal vyxtngwb(vyxtngwd aBuilder)
        {
            vyxtngvw iFile;
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                iFile = new vyxtngvz(aBuilder);
            }
            else
            {
                iFile = new vyxtngwa(aBuilder);
            }
            file = iFile;
            try
            {
                // Offset 0 and size 0 map a view over the whole mapping, so the view covers every
                // byte set by aBuilder.sgqgaxen.
                accessor = file.xyworhmh.CreateViewAccessor(0L, 0L, MemoryMappedFileAccess.ReadWrite);
                try
                {
                    pointer = this.GetPointer();
                    return;
                }
                catch (Exception)
                {
                    // A failure after the view exists disposes the view here, then the outer catch
                    // disposes the mapping, so nothing stays open.
                    accessor.Dispose();
                    throw;
                }
            }
            catch (Exception)
            {
                file.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The address stays valid only while this object is undisposed; after Dispose it points
        /// into memory that is no longer mapped.
        /// </summary>
        public IntPtr nwmvgimu
        {
            get
            {
                return this.pointer;
            }
        }

        public void Dispose()
        {
            // The view goes first because it lives inside the mapping that file owns.
            accessor.Dispose();
            file.Dispose();
        }

        private IntPtr GetPointer()
        {
            return accessor.SafeMemoryMappedViewHandle.DangerousGetHandle();
        }
    }
}
