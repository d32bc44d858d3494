#pragma warning disable 1591, 0219

using System;
using System.IO;

namespace Torsavex.Licensing {
/// <summary>
/// Обеспечивает базовую реализацию потока, наследуемого от класса
/// Stream, который не поддерживает поиск и запись.
/// </summary>
internal abstract class BaseInputStream : Stream
{
    /// <summary>Возвращает признак закрытия потока.</summary>
    private bool closed;

    /// <summary>
    /// Возвращает признак того, можно ли прочитать текущий поток.
    /// </summary>
    public override sealed bool CanRead { get { return !this.closed; } }

    /// <summary>
    /// Возвращает признак того, поддерживает ли текущий поток поиск.
    /// </summary>
    public override sealed bool CanSeek { get { return false; } }

    /// <summary>
    /// Возвращает признак того, можно ли записать текущий поток.
    /// </summary>
    public override sealed bool CanWrite { get { return false; } }

    /// <summary>Закрывает поток.</summary>
    public override void Close() {
        // closed is set first, so CanRead is already false while base.Close runs Dispose(true).
        // Read does not check this flag.
        this.closed = true;
        base.Close();
    }

    /// <summary>Загружает все буферы в исходный базовый поток.</summary>
    public override sealed void Flush() {
    }

    /// <summary>
    /// Возвращает длину потока в байтах.
    /// </summary>
    public override sealed long Length { get { throw new NotSupportedException(); } }

    /// <summary>
    /// Возвращает или задает позицию в текущем потоке.
    /// </summary>
    public override sealed long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

    /// <summary>
    /// Считывает определенное число байтов из потока и записывает их в указанный
    /// байтовый массив, начиная с заданного смещения.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count) {
        // Bytes come one at a time from ReadByte. Derived classes must override ReadByte, because
        // Stream.ReadByte calls Read, which calls ReadByte again. A count of 0 returns 0 without
        // reading.
        int position = offset;
        try {
            int end = offset + count;
            while( position < end ) {
                int value = this.ReadByte();
                // -1 ends the loop, so fewer than count bytes may be returned, and 0 at end of
                // stream.
                if( value == -1 ) {
                    break;
                }
                buffer[position++] = (byte)value;
            }
        } catch (System.IO.IOException) {
            // An IOException after some bytes is dropped and the partial count returned. With
            // count 10 and a failure after 4 bytes, the result is 4. The exception is rethrown
            // only when nothing was read.
            if( position == offset ) throw;
        }
        return position - offset;
    }

    /// <summary>
    /// Задает положение в текущем потоке.
    /// </summary>
    public override sealed long Seek(long offset, SeekOrigin origin) {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Задает длину текущего потока.
    /// </summary>
    public override sealed void SetLength(long value) {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Записывает определенный блок байтов в текущий поток данных с использованием
    /// смещения данных.
    /// </summary>
    public override sealed void Write(byte[] buffer, int offset, int count) {
        throw new NotSupportedException();
    }

    protected BaseInputStream() {
    }
}
}

#pragma warning restore 1591, 0219
