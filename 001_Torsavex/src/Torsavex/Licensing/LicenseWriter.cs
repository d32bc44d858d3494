/*
 * Writes typed values to a binary license stream and mirrors LicenseReader: it has the same
 * constructor checks, the same UTF-8 default, a buffer sized by vyxtnhfs.jomalnso(5), and one
 * Write method for each reader method. Each write packs its value, plus a size where one is given,
 * into an object array and forwards through vyxtnhgc.jomalnti with its own integer. Flush and
 * Dispose are forwarded the same way.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class LicenseWriter : IDisposable
    {
        private Stream stream;
        private Encoding encoding;
        private bool leaveOpen;
        private byte[] buffer;
        private int counter;

        public LicenseWriter(Stream output)
          : this(output, Encoding.UTF8, vyxtnhfs.jomalnso(1) != 0)
        {
        }

        public LicenseWriter(Stream output, Encoding encoding, bool leaveOpen)
        {
            // The stream and encoding are both checked before any field is assigned, so a failed
            // construction leaves no partly built writer behind.
            if (output == null)
                throw new ArgumentNullException(vyxtnhfr.jomalnsk(47905));
            if (encoding == null)
                throw new ArgumentNullException(vyxtnhfr.jomalnsk(47935));
            stream = output;
            this.encoding = encoding;
            this.leaveOpen = leaveOpen;
            buffer = new byte[vyxtnhfs.jomalnso(5)];
        }

        protected void Dispose(bool disposing)
        {
            object[] args = new object[] { disposing };
            vyxtnhgc.jomalnti(5599209, null, this, args);
        }

        public void Dispose()
        {
            vyxtnhgc.jomalnti(5544006, null, this, null);
        }

        /// <summary>
        /// Flush is a separate call, so the writer's own buffering and the stream's flushing go
        /// through it rather than through each write.
        /// </summary>
        public void Flush()
        {
            vyxtnhgc.jomalnti(5545053, null, this, null);
        }

        public void WriteBoolean(bool value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5538748, null, this, args);
        }

        /// <summary>
        /// The value is widened to long and packed before size, the same order the private
        /// WriteSized uses.
        /// </summary>
        public void WriteInteger(long value, int size)
        {
            object[] args = new object[] { value, size };
            vyxtnhgc.jomalnti(5538622, null, this, args);
        }

        public void WriteByte(byte value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5538400, null, this, args);
        }

        public void WriteBytes(byte[] value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5537846, null, this, args);
        }

        /// <summary>
        /// The short value is boxed as a short, not widened to int, before it is forwarded.
        /// </summary>
        public void WriteInt16(short value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5539578, null, this, args);
        }

        public void WriteInt32(int value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5538841, null, this, args);
        }

        public void WriteInt64(long value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5540101, null, this, args);
        }

        public void WriteString(string value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5541819, null, this, args);
        }

        public void WriteUInt32(uint value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5545231, null, this, args);
        }

        public void WriteByteArray(byte[] value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5541486, null, this, args);
        }

        public void WriteDateTime(DateTime value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5600001, null, this, args);
        }

        /// <summary>
        /// WriteDateTime, WriteDateTimeTicks and WriteUnixTime are separate calls; the reader must
        /// use the matching read method to recover the value.
        /// </summary>
        public void WriteDateTimeTicks(DateTime value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5599791, null, this, args);
        }

        public void WriteUnixTime(DateTime value)
        {
            object[] args = new object[] { value };
            vyxtnhgc.jomalnti(5599492, null, this, args);
        }

        private void WriteSized(long value, int size)
        {
            object[] args = new object[] { value, size };
            vyxtnhgc.jomalnti(5600546, null, this, args);
        }
    }
}
