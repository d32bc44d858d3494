#pragma warning disable 1591, 0219

using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Torsavex.Licensing {
/// <summary>
/// Предоставляет именованную область памяти, разделяемую между процессами, на
/// платформе Windows.
/// </summary>
internal sealed class NamedMemoryMappedRegion : kqbemoid, IDisposable
{
    /// <summary>
    /// Возвращает общий доступ к памяти, выделенный между процессами.
    /// </summary>
    private readonly MemoryMappedFile mappedFile;

    /// <summary>
    /// Подготавливает новый экземпляр именованной области памяти, доступной только на
    /// платформе Windows.
    /// </summary>
    internal NamedMemoryMappedRegion(SharedMemoryOptions options) {
        // The first process creates the mapping with Capacity bytes. Later callers using the same
        // prefixed name open that same mapping.
        this.mappedFile = MemoryMappedFile.CreateOrOpen(kqbemory.uivysowt(7764) + options.Name, options.Capacity, MemoryMappedFileAccess.ReadWrite, MemoryMappedFileOptions.None, HandleInheritability.None);
    }

    /// <summary>
    /// Возвращает объект базовой памяти, который можно использовать для создания
    /// дополнительных представлений и доступа к памяти по правам разделения между
    /// процессами.
    /// </summary>
    public MemoryMappedFile warwiyjq {
        get { return this.mappedFile; }
    }

    /// <summary>
    /// Освобождает отображение памяти.
    /// </summary>
    public void Dispose() {
        // No finalizer is declared, so the handle is released here or through MemoryMappedFile's
        // own cleanup.
        this.warwiyjq.Dispose();
    }
}
}

#pragma warning restore 1591, 0219
