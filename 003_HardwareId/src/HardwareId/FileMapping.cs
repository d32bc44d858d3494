/*
 * Backs a shared memory region with a file on disk, which MappedView uses on platforms other than
 * Windows. The constructor builds the file path from two option values and calls xcjfowhb.ujfhqgsu
 * on the directory part. It then opens or creates the file for shared read/write and maps it with
 * the capacity options.yykvxyfa, exposing the map through tjkfbdss. Disposal closes the map and
 * then deletes the file if no other handle still holds it, so the last process to let go removes
 * it.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace HardwareId
{
    internal sealed class FileMapping : xcjfowjt, IDisposable
    {
        private readonly string filePath;

        private readonly MemoryMappedFile mappedFile;

        public MemoryMappedFile tjkfbdss => mappedFile;

        internal FileMapping(xcjfowka options)
        {
            filePath = Path.Combine(options.yykvxyez, "");
            xcjfowhb.ujfhqgsu(filePath);
            filePath = Path.Combine(filePath, options.yykvxyey + "");
            FileStream fileStream;
            // If another process already holds the file open, it is opened as is so the shared
            // contents survive. Otherwise FileMode.Create truncates any leftover file from an
            // earlier run.
            if (IsFileLocked(filePath))
            {
                // ReadWrite sharing lets other processes map the same file. Delete sharing lets
                // whichever process finishes last remove it while handles are still open.
                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete, 4096);
            }
            else
            {
                fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete, 4096);
            }

            try
            {
                // With leaveOpen false the map owns the stream, so disposing the map also closes
                // the file.
                mappedFile = MemoryMappedFile.CreateFromFile(fileStream, null, options.yykvxyfa, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, leaveOpen: false);
            }
            catch
            {
                // On a mapping failure the stream is closed before the original exception is
                // rethrown. DeleteIfUnused runs only if closing the stream throws as well.
                try
                {
                    ((IDisposable)fileStream).Dispose();
                }
                catch
                {
                    DeleteIfUnused();
                }

                throw;
            }
        }

        ~FileMapping()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path skips disposing the managed map but still attempts the delete. The
        /// finally block makes the delete attempt happen even when disposing the map throws.
        /// </summary>
        private void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    tjkfbdss.Dispose();
                }
            }
            finally
            {
                DeleteIfUnused();
            }
        }

        private void DeleteIfUnused()
        {
            if (!IsFileLocked(filePath))
            {
                xcjfowhb.ujfhqgsv(filePath);
            }
        }

        /// <summary>
        /// Probes by opening the file with FileShare.None. A missing file counts as not locked, and
        /// any other IOException, such as a sharing violation from another open handle, counts as
        /// locked. Exceptions of other types propagate to the caller.
        /// </summary>
        private static bool IsFileLocked(string path)
        {
            try
            {
                using FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (IOException)
            {
                return true;
            }

            return false;
        }
    }
}
