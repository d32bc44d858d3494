/*
 * Reads typed values from a binary license stream. Both constructors check the stream and encoding
 * for null and allocate a small working buffer whose size comes from vyxtnhfs.jomalnso(5). Each
 * typed read forwards through vyxtnhgc.jomalnti with its own integer and casts the boxed result to
 * the declared type. Arguments such as size or count go in an object array in parameter order.
 * LicenseWriter has the matching Write methods under the same names.
 */
using System;
using System.IO;
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class LicenseReader : IDisposable
    {
        private Stream stream;
        private Encoding encoding;
        private bool leaveOpen;
        private byte[] buffer;
        private int counter;

        public Stream BaseStream
        {
            get { return (Stream)vyxtnhgc.jomalnti(5582783, null, this, null); }
        }

        public LicenseReader(Stream input)
          : this(input, Encoding.UTF8, vyxtnhfs.jomalnso(1) != 0)
        {
        }

        public LicenseReader(Stream input, Encoding encoding, bool leaveOpen)
        {
            // Both null checks run before any field is set, so a failed construction leaves no
            // partly built reader behind.
            if (input == null)
                throw new ArgumentNullException(vyxtnhfr.jomalnsk(49041));
            if (encoding == null)
                throw new ArgumentNullException(vyxtnhfr.jomalnsk(48525));
            stream = input;
            this.encoding = encoding;
            this.leaveOpen = leaveOpen;
            buffer = new byte[vyxtnhfs.jomalnso(5)];
        }

        protected void Dispose(bool disposing)
        {
            object[] args = new object[] { disposing };
            vyxtnhgc.jomalnti(5582391, null, this, args);
        }

        public void Dispose()
        {
            vyxtnhgc.jomalnti(5582174, null, this, null);
        }

        /// <summary>
        /// Static and unconditional, so callers can end a short read with a single call; it always
        /// throws.
        /// </summary>
        internal static void ThrowEndOfStream()
        {
            throw new EndOfStreamException(vyxtnhfr.jomalnsk(47883));
        }

        /// <summary>
        /// The counter is reset to the vyxtnhfs.jomalnso(1) value, not to a literal zero.
        /// </summary>
        internal void ResetCounter()
        {
            counter = vyxtnhfs.jomalnso(1);
        }

        public bool ReadBoolean()
        {
            return (bool)vyxtnhgc.jomalnti(5575564, null, this, null);
        }

        /// <summary>
        /// The result is a long for every size, so callers must narrow it themselves.
        /// </summary>
        public long ReadInteger(int size)
        {
            object[] args = new object[] { size };
            return (long)vyxtnhgc.jomalnti(5575406, null, this, args);
        }

        public byte ReadByte()
        {
            return (byte)vyxtnhgc.jomalnti(5575005, null, this, null);
        }

        public byte[] ReadBytes(int count)
        {
            object[] args = new object[] { count };
            return (byte[])vyxtnhgc.jomalnti(5580284, null, this, args);
        }

        public int ReadInt32()
        {
            return (int)vyxtnhgc.jomalnti(5576503, null, this, null);
        }

        public long ReadInt64()
        {
            return (long)vyxtnhgc.jomalnti(5575772, null, this, null);
        }

        public ushort ReadUInt16()
        {
            return (ushort)vyxtnhgc.jomalnti(5577470, null, this, null);
        }

        public string ReadString()
        {
            return (string)vyxtnhgc.jomalnti(5577054, null, this, null);
        }

        public DateTime ReadDateTime()
        {
            return (DateTime)vyxtnhgc.jomalnti(5578748, null, this, null);
        }

        /// <summary>
        /// ReadDateTime, ReadDateTimeTicks and ReadUnixTime are three separate readers, each with
        /// its own integer; the value must be read back with the same kind that was used to write
        /// it.
        /// </summary>
        public DateTime ReadDateTimeTicks()
        {
            return (DateTime)vyxtnhgc.jomalnti(5578152, null, this, null);
        }

        public DateTime ReadUnixTime()
        {
            return (DateTime)vyxtnhgc.jomalnti(5577857, null, this, null);
        }

        public uint ReadUInt32()
        {
            return (uint)vyxtnhgc.jomalnti(5571231, null, this, null);
        }

        /// <summary>
        /// Returns a byte[] for the whole array in one call, unlike ReadBytes, which takes an
        /// explicit count.
        /// </summary>
        public byte[] ReadByteArray()
        {
            return (byte[])vyxtnhgc.jomalnti(5570833, null, this, null);
        }

        private void FillBuffer(int length)
        {
            object[] args = new object[] { length };
            vyxtnhgc.jomalnti(5572488, null, this, args);
        }

        private long ReadSized(int size)
        {
            object[] args = new object[] { size };
            return (long)vyxtnhgc.jomalnti(5573271, null, this, args);
        }

        /// <summary>
        /// The three integers are packed in the order index, count, which, and the boxed result is
        /// cast to int.
        /// </summary>
        private int ReadFromBuffer(int index, int count, int which)
        {
            object[] args = new object[] { index, count, which };
            return (int)vyxtnhgc.jomalnti(5572302, null, this, args);
        }
    }
}
