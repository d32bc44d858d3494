/*
 * Backs a shared memory mapping with a file in a folder on disk, so processes that build the same
 * name and folder map the same bytes. The constructor opens or creates the file, maps it for read
 * and write, and cleans up if mapping fails. The mapping owns the file stream and is released only
 * through Dispose.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
    internal sealed class vyxtngvz : vyxtngvw, IDisposable
    {
        private readonly string filePath;

        private readonly MemoryMappedFile memoryMappedFile;

        internal vyxtngvz(vyxtngwd aBuilder)
        {
            // Example: folder "/tmp" and name "abc" give the path "/tmp/abc.tmp".
            filePath = Path.Combine(aBuilder.sgqgaxem, aBuilder.sgqgaxel + ".tmp");

            FileStream iFileStream;
            bool fExists = vyxtngvz.FileExists(filePath);
            
            // An existing file is opened rather than created, so data written by another process
            // is kept and not truncated; FileShare.ReadWrite lets other processes keep the same
            // file open at once.
            if (fExists == false)
            {
                iFileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 4096);
            }
            else
            {
                iFileStream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 4096);
            }

            try
            {
                // leaveOpen is false, so disposing the mapping also disposes iFileStream; a file
                // shorter than the requested capacity is extended to that size.
                memoryMappedFile = MemoryMappedFile.CreateFromFile(iFileStream, null, aBuilder.sgqgaxen, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
            }
            catch
            {
                // The outer exception is always rethrown; if closing the stream throws, the file
                // is deleted first, and a failed delete replaces the original exception with its
                // own.
                try
                {
                    iFileStream.Dispose();
                }
                catch
                {
                    this.DeleteFile();
                }
                throw;
            }
        }

        ~vyxtngvz()
        {
            this.Dispose(aDisposing: false);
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
            this.Dispose(aDisposing: true);
            GC.SuppressFinalize(obj: this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the mapping; the finalizer path touches no managed
        /// object.
        /// </summary>
        private void Dispose(bool aDisposing)
        {
            if (aDisposing)
            {
                memoryMappedFile.Dispose();
            }
        }

        private void DeleteFile()
        {
            File.Delete(filePath);
        }

        private static bool FileExists(string aFilename)
        {
            return File.Exists(aFilename);
        }

    }
}
