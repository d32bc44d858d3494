/*
 * Reads and rebuilds a key blob made of two leading 32-bit values, a length, a fixed header and
 * two byte fields: one of 4 bytes and one sized by a bit count in the header. The byte[]
 * constructor parses the blob through vmtwiyhe. vmtwiyhf passes the parsed fields back to
 * vmtwiyhg, and ToString renders the rebuilt blob, so the reader and the writer must agree on the
 * layout.
 */
using System;
using System.IO;

namespace Torsavex.Licensing
{
    internal sealed class kubsflpy
    {
        private uint hinrckay;
        private uint hinrckaz;
        private byte[] hinrckba;
        private byte[] hinrckbb;

        public byte[] yshagbpy => hinrckba;

        public byte[] yshagbpz => hinrckbb;

        public kubsflpy()
        {
        }

        public kubsflpy(byte[] ydwtrlgf)
        {
            vmtwiyhe(new BinaryReader(new MemoryStream(ydwtrlgf)));
        }

        private void vmtwiyhe(BinaryReader ydwtrlgf)
        {
            try
            {
                hinrckay = ydwtrlgf.ReadUInt32();
                hinrckaz = ydwtrlgf.ReadUInt32();
                // The stored length is skipped rather than checked, because vmtwiyhg recomputes it
                // when writing.
                ydwtrlgf.ReadInt32();
                if (ydwtrlgf.ReadByte() != 6)
                {
                    throw new InvalidOperationException(kubsflzz.faodgjsb("", 63422));
                }
                if (ydwtrlgf.ReadByte() != 2)
                {
                    throw new InvalidOperationException(kubsflzz.faodgjsb("Invalid encryption header!", 60417));
                }
                ydwtrlgf.ReadUInt16();
                if (ydwtrlgf.ReadUInt32() != 9216)
                {
                    throw new InvalidOperationException(kubsflzz.faodgjsb("Invalid key metadata!", 59016));
                }
                if (ydwtrlgf.ReadUInt32() != 826364754)
                {
                    throw new InvalidOperationException(kubsflzz.faodgjsb("Invalid key encryption algorithm!", 62460));
                }
                // This is the bit count of the larger field, read after the fixed 4-byte field: a
                // value of 2048 gives a 256-byte read.
                uint num2 = ydwtrlgf.ReadUInt32();
                hinrckbb = kubsflqn.ueopxmkz(ydwtrlgf, 4);
                hinrckba = kubsflqn.ueopxmkz(ydwtrlgf, (int)(num2 / 8));
            }
            catch (IOException innerException)
            {
                // An EndOfStreamException from truncated input is an IOException, so it is
                // rewrapped here, while the header checks above throw directly.
                throw new InvalidOperationException(kubsflzz.faodgjsb("Invalid license file format!", 63022), innerException);
            }
        }

        public byte[] vmtwiyhf()
        {
            return vmtwiyhg(hinrckay, hinrckaz, hinrckba, hinrckbb);
        }

        internal static byte[] vmtwiyhg(uint ydwtrlgf, uint ydwtrlgg, byte[] ydwtrlgh, byte[] ydwtrlgi)
        {
            // A default-constructed instance holds zero here, so calling vmtwiyhf on it throws.
            if (ydwtrlgf != 9216)
            {
                throw new ArgumentException(kubsflzz.faodgjsb("Unsupported algorithm!", 61293));
            }
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            binaryWriter.Write(ydwtrlgf);
            binaryWriter.Write(ydwtrlgg);
            // The 20 counts the 16 header bytes that follow plus the 4-byte field, so a 256-byte
            // ydwtrlgh gives 276. The reserved ushort is always written as 0, whatever was read.
            binaryWriter.Write(20 + ydwtrlgh.Length);
            binaryWriter.Write((byte)6);
            binaryWriter.Write((byte)2);
            binaryWriter.Write((ushort)0);
            binaryWriter.Write(9216);
            binaryWriter.Write(826364754);
            binaryWriter.Write(ydwtrlgh.Length * 8);
            kubsflqn.ueopxmla(binaryWriter, ydwtrlgi);
            kubsflqn.ueopxmla(binaryWriter, ydwtrlgh);
            return memoryStream.ToArray();
        }

        public override string ToString()
        {
            return kubsflqn.ueopxmkv(vmtwiyhf(), insertLinebreaks: false);
        }
    }
}
