#pragma warning disable 1591, 0219

using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing {
/// <summary>
/// Предоставляет область памяти, разделяемую между процессами, на основе файла.
/// </summary>
internal sealed class FileMemoryMappedRegion : kqbemoid, IDisposable
{
    /// <summary>Возвращает путь файла подкачки.</summary>
    private readonly string filePath;

    /// <summary>Возвращает отображение памяти в файл подкачки.</summary>
    private readonly MemoryMappedFile mappedFile;

    /// <summary>
    /// Подготавливает новый экземпляр области памяти на основе файла.
    /// </summary>
    internal FileMemoryMappedRegion(SharedMemoryOptions options) {
        // The region file sits in a fixed subdirectory of options.Directory, not directly in it.
        filePath = Path.Combine(options.Directory, kqbemory.uivysowt(8005));
        kqbemogm.gylxxpab(filePath);
        // The path depends only on Directory and Name. Processes that pass the same pair open the
        // same backing file.
        filePath = Path.Combine(filePath, options.Name + kqbemory.uivysowt(6907));

        // isNew is decided before the stream is opened. An existing file is opened with
        // FileMode.Open, so its contents are kept.
        bool isNew = FileMemoryMappedRegion.IsNewFile(filePath);

        FileStream fileStream;
        if( isNew )
            fileStream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        else
            fileStream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);

        try {
            // A null map name makes the mapping unnamed. With leaveOpen false, the mapping owns
            // fileStream and closes it. A Capacity larger than the file grows the file. A Capacity
            // smaller than an existing file makes CreateFromFile throw.
            this.mappedFile = MemoryMappedFile.CreateFromFile(fileStream, null, options.Capacity, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
        } catch {
            // The mapping never took ownership, so the stream is closed here. CleanUpFile runs
            // only if that close throws. The bare throw below rethrows the mapping error.
            try {
                fileStream.Dispose();
            } catch {
                this.CleanUpFile();
            }
            throw;
        }
    }

    /// <summary>Деструктор для объекта.</summary>
    ~FileMemoryMappedRegion() {
        // Called from the finalizer, so managed objects may already be finalized.
        this.Dispose(false);
    }

    /// <summary>
    /// Возвращает объект базовой памяти, который можно использовать для создания
    /// дополнительных представлений и доступа к памяти по правам разделения между
    /// процессами.
    /// </summary>
    public MemoryMappedFile warwiyjq {
        get { return this.mappedFile; }
    }

    public void Dispose() {
        kqbemosj.uivysoxr(3532466, null, this, null);
    }

    private void Dispose(bool disposing) {
        object[] args = new object[] { disposing };
        kqbemosj.uivysoxr(3532309, null, this, args);
    }

    private void CleanUpFile() {
        kqbemosj.uivysoxr(3532393, null, this, null);
    }

    private static bool IsNewFile(string path) {
        object[] args = new object[] { path };
        return (bool)kqbemosj.uivysoxr(3526920, null, null, args);
    }
}
}

#pragma warning restore 1591, 0219
