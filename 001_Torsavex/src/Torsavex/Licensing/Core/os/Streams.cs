/*
 * Stream helpers that read until end of stream into memory, fill a buffer despite short reads, or
 * copy one stream into another.
 */
using System.IO;

namespace Torsavex.Licensing.core.os
{
    /// <summary>
    /// Helper methods for reading and copying streams.
    /// </summary>
    internal sealed class Streams
    {
        private Streams()
        {
        }

        public static byte[] ReadAll(Stream input)
        {
            var buffer = new MemoryStream();
            PipeAll(input, buffer);
            // Whatever PipeAll copied until the input's Read returned 0 comes back as a single
            // array.
            return buffer.ToArray();
        }

        public static int ReadFully(Stream input, byte[] buffer)
        {
            return ReadFully(input, buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Short reads are retried until length bytes arrive or Read returns 0. The return value
        /// can be less than length at end of stream.
        /// </summary>
        public static int ReadFully(Stream input, byte[] buffer, int offset, int length)
        {
            var totalRead = 0;
            while (totalRead < length)
            {
                var read = input.Read(buffer, offset + totalRead, length - totalRead);
                if (read < 1)
                {
                    break;
                }
                totalRead += read;
            }
            return totalRead;
        }

        public static void PipeAll(Stream input, Stream output)
        {
            // Copies in 512-byte chunks. The output is neither flushed nor closed.
            var buffer = new byte[512];
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }
    }
}
