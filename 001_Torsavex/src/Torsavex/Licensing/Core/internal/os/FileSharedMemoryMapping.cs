/*
 * Backs a shared memory region with an ordinary file, reusing the file when one is reusable and
 * creating it otherwise, then maps it at the requested capacity. The file sits in a subfolder of
 * the settings directory and is named after the region plus ".txt". Both open paths share read,
 * write and delete access, so several processes can map the same file at once. The finalizer
 * routes to Dispose(false).
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing.core.@internal.os
{
    /// <summary>Provides access to a shared memory region using a memory mapped file.</summary>
    internal sealed partial class FileSharedMemoryMapping : ISharedMemoryMapping, IDisposable
    {
        private readonly string filePath;
        private readonly MemoryMappedFile mappedFile;
        internal FileSharedMemoryMapping(SharedMemorySettings settings)
        {
            FileStream stream = default;

            // The subfolder is created before the file path is completed, so the FileStream below
            // never fails on a missing directory.
            filePath = Path.Combine(settings.Directory, Constants.SharedMemoryFolderName);
            DirectoryHelper.EnsureExists(filePath);
            filePath = Path.Combine(filePath, settings.Name + ".txt");

            var fileExists = IsReusableFile(filePath);

            if (fileExists)
            {
                // FileShare.ReadWrite and FileShare.Delete let other processes open the same file for
                // reading and writing, or delete it, while this handle stays open.
                stream = new FileStream(
                   filePath,
                   FileMode.Open,
                   FileAccess.ReadWrite,
                   FileShare.ReadWrite | FileShare.Delete,
                   1);
            }
            else
            {
                // CreateNew throws IOException if the file already exists, so a file created by
                // another process after the reuse check surfaces as an error.
                stream = new FileStream(
                    filePath,
                    FileMode.CreateNew,
                    FileAccess.ReadWrite,
                    FileShare.ReadWrite | FileShare.Delete,
                    1);
            }


            try
            {
                // leaveOpen is false, so the mapped file takes ownership of the stream and closes
                // it when disposed.
                mappedFile = MemoryMappedFile.CreateFromFile(
                    stream,
                    null,
                    settings.Capacity,
                    MemoryMappedFileAccess.ReadWrite,
                    HandleInheritability.None,
                    false);
            }
            catch
            {
                // If mapping fails, the stream is closed, and the file is deleted only when
                // closing also throws. The original exception is rethrown either way.
                try { stream.Dispose(); } catch { DeleteFile(); }
                throw;
            }
        }
        # pragma warning disable 1591
        ~FileSharedMemoryMapping()
        {
            Dispose(false);
        }
        #pragma warning restore 1591

        public MemoryMappedFile MappedFile
        {
            get { return mappedFile; }
        }
    }
}
