/*
 * Wraps a memory mapping that is created or opened by name with capacity options.yykvxyfa, so
 * processes that use the same name share one region without a file on disk. Dispose releases only
 * this process's handle.
 */
using System;
using System.IO.MemoryMappedFiles;

namespace HardwareId
{
    internal sealed class NamedMapping : xcjfowjt, IDisposable
    {
        private readonly MemoryMappedFile mappedFile;

        public MemoryMappedFile tjkfbdss => mappedFile;

        internal NamedMapping(xcjfowka options)
        {
            mappedFile = MemoryMappedFile.CreateOrOpen("" + options.yykvxyey, options.yykvxyfa, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, System.IO.HandleInheritability.None);
        }

        public void Dispose()
        {
            tjkfbdss.Dispose();
        }
    }
}
