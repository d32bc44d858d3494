#pragma warning disable 1591, 0219

using System.IO;
using System.Linq;

namespace Torsavex.Licensing {
/// <summary>Предоставляет вспомогательные методы для работы с потоками.</summary>
internal sealed class Streams
{
    /// <summary>
    /// Предотвращает создание объектов этого класса извне.
    /// </summary>
    private Streams() {
    }

    /// <summary>
    /// Считывает все оставшиеся данные из потока в новый байтовый массив.
    /// </summary>
    public static byte[] ReadAll(Stream input) {
        // Reads until Read returns 0. The input stream is left open.
        MemoryStream buffer = new MemoryStream();
        Streams.PipeAll(input, buffer);
        return buffer.ToArray();
    }

    /// <summary>
    /// Заполняет заданный байтовый массив данными из потока и возвращает число
    /// считанных байтов.
    /// </summary>
    public static int ReadFully(Stream input, byte[] buffer) {
        // A null buffer throws before anything is read.
        return Streams.ReadFully(input, buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Считывает из потока заданное число байтов в байтовый массив, начиная с
    /// заданного смещения, и возвращает число считанных байтов.
    /// </summary>
    public static int ReadFully(Stream input, byte[] buffer, int offset, int count) {
        int total = 0;
        while( total < count ) {
            int read = input.Read(buffer, offset + total, count - total);
            // Zero means end of stream, so the result can be less than count. Callers must compare
            // it to count to detect a short read.
            if( read < 1 ) {
                break;
            }
            total += read;
        }
        return total;
    }

    /// <summary>
    /// Копирует все оставшиеся данные из одного потока в другой.
    /// </summary>
    public static void PipeAll(Stream input, Stream output) {
        // Data moves in 512-byte chunks until Read returns 0. Neither stream is flushed or closed
        // here.
        byte[] buffer = new byte[512];
        int read;
        while( (read = input.Read(buffer, 0, buffer.Length)) > 0 ) {
            output.Write(buffer, 0, read);
        }
    }
}
}

#pragma warning restore 1591, 0219
