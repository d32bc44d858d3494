/*
 * Contract for writing a buffer range or a name to an output Stream, with each call returning an
 * int.
 */
using System.IO;

internal interface IEncodingWriter
{
    int WriteBuffer(byte[] buffer, int offset, int count, Stream output);

    int WriteChunk(byte[] buffer, int offset, int count, Stream output);

    int WriteNamed(string name, Stream output);
}
