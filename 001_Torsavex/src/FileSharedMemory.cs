/*
 * Backs shared memory with a file on disk. The path is built from the options' directory, a
 * subfolder and the options' name. The file is then opened or created and mapped with the
 * requested capacity. If mapping fails, the stream is disposed and the original exception is
 * rethrown, so the constructor either returns a live map or leaves its file stream disposed.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

internal sealed class FileSharedMemory : ISharedMemoryMap, IDisposable
{
    private readonly string path;
    private readonly MemoryMappedFile mappedFile;

    internal FileSharedMemory(SharedMemoryOptions options)
    {
        path = Path.Combine(options.Directory, ProtectedStrings.Get(47768));
        // The subfolder is ensured before the file name is added, so path names a directory at
        // this point and a file only after the next line.
        StorageHelper.EnsureDirectory(path);
        path = Path.Combine(path, options.Name + ProtectedStrings.Get(47927));
        FileStream fileStream;
        // CanOpenExisting decides the FileMode; both branches pass the same access, share and
        // buffer-size arguments.
        if (CanOpenExisting(path))
        {
            fileStream = new FileStream(path, (FileMode)ProtectedConstants.Get(10), (FileAccess)ProtectedConstants.Get(10), (FileShare)ProtectedConstants.Get(20), ProtectedConstants.Get(21));
        }
        else
        {
            fileStream = new FileStream(path, (FileMode)ProtectedConstants.Get(4), (FileAccess)ProtectedConstants.Get(10), (FileShare)ProtectedConstants.Get(20), ProtectedConstants.Get(21));
        }

        try
        {
            mappedFile = MemoryMappedFile.CreateFromFile(fileStream, null, options.Capacity, (MemoryMappedFileAccess)ProtectedConstants.Get(0), (HandleInheritability)ProtectedConstants.Get(0), ProtectedConstants.Get(0) != 0);
        }
        catch
        {
            // Failures during disposal go to OnDisposeFailed and are swallowed, so the bare throw
            // below rethrows the mapping error and not the cleanup error.
            try
            {
                fileStream.Dispose();
            }
            catch
            {
                OnDisposeFailed();
            }
            throw;
        }
    }

    ~FileSharedMemory()
    {
        // The finalizer passes ProtectedConstants.Get(0) != 0 as the disposing flag.
        Dispose(ProtectedConstants.Get(0) != 0);
    }

    public MemoryMappedFile MappedFile => mappedFile;

    public void Dispose() => VirtualMachine.Invoke(5164416, null, this, null);

    private void Dispose(bool disposing)
    {
        object[] args = new object[] { disposing };
        VirtualMachine.Invoke(5164585, null, this, args);
    }

    private void OnDisposeFailed() => VirtualMachine.Invoke(5164765, null, this, null);

    private static bool CanOpenExisting(string filePath)
    {
        object[] args = new object[] { filePath };
        return (bool)VirtualMachine.Invoke(5164803, null, null, args);
    }
}
