/*
 * Reads and writes a binary key record made of two stored header values, a length, a marker block
 * whose bytes must match fixed constants, a bit count, a 4-byte token and the key bytes. The
 * byte-array constructor parses a record into fields. ToArray and ToString rebuild the record from
 * those fields, so bytes that were skipped come back recomputed or as zero. An instance made with
 * the parameterless constructor has a zero first field, so ToArray throws ArgumentException on it.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class PublicKeyToken
    {
        private uint hashAlgorithm;
        private uint flags;       
        private byte[] publicKey;
        private byte[] token;

        public PublicKeyToken()
        { }

        public PublicKeyToken(byte[] assemblyToken)
        {
            this.ParseToken(new System.IO.BinaryReader(new System.IO.MemoryStream(assemblyToken)));
        }

        public byte[] PublicKey
        {
            get
            {
                return this.publicKey;
            }
        }

        public byte[] Token
        {
            get
            {
                return this.token;
            }
        }

        private void ParseToken(System.IO.BinaryReader assemblyTokenReader)
        {
            try
            {
                this.hashAlgorithm = assemblyTokenReader.ReadUInt32();

                this.flags = assemblyTokenReader.ReadUInt32();

                assemblyTokenReader.ReadInt32();

                if (assemblyTokenReader.ReadByte() != 0x06)
                {
                    throw new InvalidOperationException("Invalid header.");
                }

                if (assemblyTokenReader.ReadByte() != 0x02)
                {
                    throw new InvalidOperationException("Invalid entry.");
                }

                // These two bytes are neither checked nor kept; ToArray writes zero in their
                // place.
                assemblyTokenReader.ReadUInt16();

                if (assemblyTokenReader.ReadUInt32() != 0x00002400)
                {
                    throw new InvalidOperationException("Invalid algorithm identifier.");
                }

                if (assemblyTokenReader.ReadUInt32() != 0x31415352)
                {
                    throw new InvalidOperationException("Invalid magic identifier.");
                }

                // Key bytes are read as keyBitSize / 8, so 1024 gives 128 bytes; integer division
                // drops any remainder of a bit count that is not a multiple of 8.
                uint keyBitSize = assemblyTokenReader.ReadUInt32();

                this.token = Helper.ReadBytes(assemblyTokenReader, 4);
                this.publicKey = Helper.ReadBytes(assemblyTokenReader, (int)(keyBitSize / 8));
            }
            catch (System.IO.IOException e)
            {
                // BinaryReader reports a truncated record with EndOfStreamException, which is an
                // IOException, so short input surfaces here as InvalidOperationException; other
                // exception types pass through unwrapped.
                throw new InvalidOperationException("Invalid public key token.", e);
            }
        }

        public byte[] ToArray()
        {
            return ToArray(this.hashAlgorithm, this.flags, this.publicKey, this.token);
        }

        internal static byte[] ToArray(uint hashAlgorithm, uint flags, byte[] publicKey, byte[] token)
        {
            // ParseToken never checks the first header field, so a parsed record whose first value
            // differs from this constant can be read but not written back.
            if (hashAlgorithm != 0x00002400)
            {
                throw new ArgumentException("Assembly token doesn't use the right public key algorithm. Must be SHA1.");
            }

            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream);

            writer.Write(hashAlgorithm);
            writer.Write(flags);
            // 20 counts the bytes between this length field and the key: two marker bytes, two
            // zero bytes, three 4-byte values and the 4-byte token. A 128-byte key gives 148.
            writer.Write(20 + publicKey.Length);

            writer.Write((byte)0x06);
            writer.Write((byte)0x02);
            writer.Write((ushort)0);
            writer.Write(hashAlgorithm);
            writer.Write(0x31415352u);
            writer.Write(publicKey.Length * 8);

            Helper.WriteBytes(writer, token);
            Helper.WriteBytes(writer, publicKey);

            return memoryStream.ToArray();
        }

        public override string ToString()
        {
            return Helper.ByteArrayToHexString(this.ToArray(), false);
        }
    }
}
