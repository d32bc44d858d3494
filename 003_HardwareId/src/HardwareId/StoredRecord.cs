/*
 * Stores two strings, a byte array and an int, and converts them to and from a flat binary form
 * that is kept by the base class. oxuexbmr serializes the fields into a byte array and passes it
 * to hvslwwpk. oxuexbmq reads the bytes from hvslwwpi and restores the fields in the same order.
 * jnrsriit is true when the first string is set.
 */
using System.IO;

namespace HardwareId
{
    internal sealed class StoredRecord : xcjfowjs, xcjfowcm
    {
        private string primaryText;

        private string secondaryText;

        private byte[] data;

        private int number;

        public string jnrsriin
        {
            get
            {
                return primaryText;
            }
            set
            {
                primaryText = value;
            }
        }

        public string jnrsriio
        {
            get
            {
                return secondaryText;
            }
            set
            {
                secondaryText = value;
            }
        }

        public byte[] jnrsriip
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public int jnrsriis
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        public bool jnrsriit => jnrsriin != null;

        public StoredRecord(string name)
            : base(name)
        {
        }

        /// <summary>
        /// The layout is two length-prefixed strings, a 4-byte int, and then a 4-byte count
        /// followed by the array bytes. For example, "ab", null, 7 and {1,2} give 02 'a' 'b', 00,
        /// 07 00 00 00, 02 00 00 00, 01 02, which is 14 bytes. Null strings are written as empty
        /// strings.
        /// </summary>
        public void oxuexbmr()
        {
            using MemoryStream output = new MemoryStream();
            using BinaryWriter binaryWriter = new BinaryWriter(output);
            binaryWriter.Write(jnrsriin ?? string.Empty);
            binaryWriter.Write(jnrsriio ?? string.Empty);
            binaryWriter.Write(jnrsriis);
            // When xcjfowhb.ujfhqgsa returns true, only a zero count is written and no array bytes
            // follow.
            if (xcjfowhb.ujfhqgsa(jnrsriip))
            {
                binaryWriter.Write(0);
            }
            else
            {
                binaryWriter.Write(jnrsriip.Length);
                binaryWriter.Write(jnrsriip);
            }

            hvslwwpk(output.ToArray());
        }

        /// <summary>
        /// Reading mirrors the writer, so strings that were null when saved come back empty.
        /// </summary>
        public void oxuexbmq()
        {
            using BinaryReader binaryReader = new BinaryReader(new MemoryStream(hvslwwpi()));
            jnrsriin = binaryReader.ReadString();
            jnrsriio = binaryReader.ReadString();
            jnrsriis = binaryReader.ReadInt32();
            // When qqnhlugl is true, the array section is not read and jnrsriip keeps its previous
            // value.
            if (qqnhlugl)
            {
                return;
            }

            int length = binaryReader.ReadInt32();
            // A stored count of zero or less yields a new empty array.
            jnrsriip = ((length <= 0) ? new byte[0] : binaryReader.ReadBytes(length));
        }
    }
}
