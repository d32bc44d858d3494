#pragma warning disable 1591, 0219

using System;
using System.Runtime.InteropServices;

namespace Torsavex.Licensing {
/// <summary>
/// Предоставляет доступ к области памяти, разделяемой между процессами, и
/// указатель на ее начало.
/// </summary>
internal sealed class SharedMemoryAccessor : IDisposable
{
    /// <summary>
    /// Возвращает область памяти: именованную на платформе Windows или на основе
    /// файла на остальных платформах.
    /// </summary>
    private readonly kqbemoid region;

    /// <summary>
    /// Возвращает аксессор представления области памяти.
    /// </summary>
    private readonly System.IO.MemoryMappedFiles.MemoryMappedViewAccessor viewAccessor;

    /// <summary>Возвращает указатель на область памяти.</summary>
    private readonly IntPtr pointer;

    /// <summary>
    /// Подготавливает новый экземпляр доступа к области памяти, разделяемой между
    /// процессами.
    /// </summary>
    internal SharedMemoryAccessor(SharedMemoryOptions options) {
        // Named mappings are used only on Windows. Other platforms get a file-backed region with
        // the same warwiyjq contract.
        if( RuntimeInformation.IsOSPlatform(OSPlatform.Windows) )
            this.region = new NamedMemoryMappedRegion(options);
        else
            this.region = new FileMemoryMappedRegion(options);
        try {
            // Offset 0 and size 0 make the view span the whole mapping.
            this.viewAccessor = this.region.warwiyjq.CreateViewAccessor(0, 0);
            // If AcquirePointer throws, the view is released here and the outer catch then
            // releases the region. Views go before regions, so a failed constructor leaves nothing
            // open.
            try {
                this.pointer = this.AcquirePointer();
            } catch {
                this.viewAccessor.Dispose();
                throw;
            }
        } catch {
            this.region.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Возвращает указатель на область памяти.
    /// </summary>
    public IntPtr Pointer {
        get { return this.pointer; }
    }

    public void Dispose() {
        kqbemosj.uivysoxr(3527726, null, this, null);
    }

    private IntPtr AcquirePointer() {
        return (IntPtr)kqbemosj.uivysoxr(3527592, null, this, null);
    }
}
}

#pragma warning restore 1591, 0219
