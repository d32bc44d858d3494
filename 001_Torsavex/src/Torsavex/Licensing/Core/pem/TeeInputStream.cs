/*
 * Wraps an input stream and writes every byte read from it to a second stream. Closing it closes
 * both streams.
 */
using System.IO;
using Torsavex.Licensing.core.os;

namespace Torsavex.Licensing.core.pem
{
    /// <summary>
    ///  An input stream wrapper that copies to an output stream as it is read.
    /// </summary>
    internal sealed class TeeInputStream : BaseInputStream
    {
        private readonly Stream input, tee;

        public override void Close()
        {
            Platform.CloseStream(input);
            Platform.CloseStream(tee);
            base.Close();
        }

        /// <summary>
        /// Replaces the base byte-by-byte Read with a single read on the input. Only the bytes
        /// actually returned are copied to the tee stream.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            var read = input.Read(buffer, offset, count);
            if (read > 0)
            {
                tee.Write(buffer, offset, read);
            }
            return read;
        }

        public override int ReadByte()
        {
            var value = input.ReadByte();
            // -1 marks end of stream and is not copied.
            if (value >= 0)
            {
                tee.WriteByte((byte)value);
            }
            return value;
        }
    }
}
