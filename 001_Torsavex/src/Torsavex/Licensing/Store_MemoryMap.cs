/*
 * Backs the shared capsule memory with a file on platforms other than Windows. The file lives in a
 * fixed subfolder of capsule.Directory, is named after the capsule with ".map", and is mapped
 * read-write with a capacity of capsule.Size bytes. When the capacity exceeds the file's length,
 * the file is grown to that size. The stream is opened with FileShare.ReadWrite so that other
 * processes can map the same file. Passing leaveOpen false hands the stream to the mapping, so
 * disposing the mapping also closes the file.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing
{
    internal sealed partial class Store_MemoryMap : Store_MemoryMapInternal, IDisposable
    {
        private readonly string _cFileLoc;
        private readonly MemoryMappedFile _memoryMappedFile;

        internal Store_MemoryMap(Capsule capsule)
        {
            // The first combine yields the folder path, which is created if needed; the same
            // variable is then reused for the full file path.
            _cFileLoc = System.IO.Path.Combine(capsule.Directory,
                                               "smr49249jfhgfd.jfjfjfjv847593847");
            StringEncoder.EnsureDirectory(_cFileLoc);
            _cFileLoc = System.IO.Path.Combine(_cFileLoc, capsule.Name + ".map");

            // Whether the file exists decides only the FileMode: Create makes a new file and Open
            // reuses the existing one. The two branches are otherwise identical.
            var exists = _Exists(_cFileLoc);
            if (!exists)
            {
                var fileStream = new System.IO.FileStream(_cFileLoc,
                                                          System.IO.FileMode.Create,
                                                          System.IO.FileAccess.ReadWrite,
                                                          System.IO.FileShare.ReadWrite,
                                                          1024);

                try
                {
                    // A null map name gives an unnamed mapping, so sharing goes through the file
                    // itself.
                    _memoryMappedFile = MemoryMappedFile.CreateFromFile(fileStream, null, capsule.Size, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
                }
                catch
                {
                    try
                    {
                        // If the mapping fails, the stream is closed before the original exception
                        // is rethrown; Sample_Destroy runs only when that disposal itself throws.
                        fileStream.Dispose();
                    }
                    catch
                    {
                        Sample_Destroy();
                    }

                    throw;
                }
            }
            else
            {
                var fileStream = new System.IO.FileStream(_cFileLoc,
                                                          System.IO.FileMode.Open,
                                                          System.IO.FileAccess.ReadWrite,
                                                          System.IO.FileShare.ReadWrite,
                                                          1024);
                try
                {
                    _memoryMappedFile = MemoryMappedFile.CreateFromFile(fileStream, null, capsule.Size, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
                }
                catch
                {
                    try
                    {
                        fileStream.Dispose();
                    }
                    catch
                    {
                        Sample_Destroy();
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Releases the mapping if Dispose was never called.
        /// </summary>
        ~Store_MemoryMap()
        {
            ExtraDispose(false);
        }

        public MemoryMappedFile MemoryMappedFile => _memoryMappedFile;

        public void Dispose()
        {
            ExtraDispose(true);
            GC.SuppressFinalize(this);
        }

        private void ExtraDispose(bool disposing)
        {
            // The disposing flag is not consulted, so both Dispose and the finalizer release the
            // mapping.
            _memoryMappedFile?.Dispose();
        }

        private static bool _Exists(string name)
        {
            return System.IO.File.Exists(name);
        }
    }
}
