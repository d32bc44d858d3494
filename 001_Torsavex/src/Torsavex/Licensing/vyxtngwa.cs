/*
 * Creates or opens a named, in-memory mapping with no file on disk, so any process that builds the
 * same name shares one block of memory. Dispose releases this process's handle to it.
 */
using System;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
    internal sealed class vyxtngwa : vyxtngvw, IDisposable
    {
        private readonly MemoryMappedFile memoryMappedFile;

        internal vyxtngwa(vyxtngwd aBuilder)
        {
            // "Local\\" places the name in the session-local namespace, so only processes in the
            // same Windows session see this mapping.
            memoryMappedFile = MemoryMappedFile.CreateOrOpen("Local\\" + aBuilder.sgqgaxel, aBuilder.sgqgaxen, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, HandleInheritability.None);
        }

        public MemoryMappedFile xyworhmh
        {
            get
            {
                return this.memoryMappedFile;
            }
        }

        public void Dispose()
        {
            xyworhmh.Dispose();
        }

    }
}
