/*
 * Reads and writes a binary key record: an outer header of algorithm, hash algorithm and length,
 * followed by a key blob header and two byte fields. Read checks the header values, then fills
 * `checksum` from the 4-byte field and `payload` from the modulus-sized field. ToBytes passes
 * those two fields back to BuildBytes as exponent and modulus, so the bytes can be read and
 * written back in turn.
 */
using System;
using System.Security.Cryptography;
using System.IO;

sealed class LicenseBlob
{
    uint signatureAlgorithm;
    uint hashAlgorithm;

    byte[] payload;
    byte[] checksum;

    public byte[] Payload
    {
        get { return payload; }
    }

    public byte[] Checksum
    {
        get { return checksum; }
    }

    /// <summary>
    /// Fields stay unset here; signatureAlgorithm is 0, so ToBytes throws from BuildBytes.
    /// </summary>
    public LicenseBlob()
    {
    }

    public LicenseBlob(byte[] data)
    {
        Read(new BinaryReader(new MemoryStream(data)));
    }

    void Read(BinaryReader reader)
    {
        try
        {
            signatureAlgorithm = reader.ReadUInt32();
            hashAlgorithm = reader.ReadUInt32();
            // The stored length is skipped; the field sizes come from bitLength alone.
            reader.ReadInt32();

            if (reader.ReadByte() != 6)    // PUBLICKEYSTRUC
            {
                throw new InvalidOperationException(@"Version of PUBLICKEYBLOB
is not 0x02.");
            }

            if (reader.ReadByte() != 2)
            {
                throw new InvalidOperationException(@"Version of
PUBLICKEYBLOB is not 0x02.");
            }

            reader.ReadUInt16();
            if (reader.ReadUInt32() != 0x00002400)
            {
                throw new InvalidOperationException(@"The algorithm ID
of the PUBLICKEY is not 0x00002400 indicating RSA.");
            }

            if (reader.ReadUInt32() != 0x31415352)
            {
                throw new InvalidOperationException(@"The result of
casting a character as uint is not 'RSA1' as required.");
            }

            uint bitLength = reader.ReadUInt32();
            // The byte order is reversed on reading; ToBytes/BuildBytes reverse it again on
            // writing.
            checksum =
                DataHelpers.ReadReversedBytes(reader, 4);
            // A 2048-bit key gives 2048 / 8 = 256 payload bytes.
            payload =
                DataHelpers.ReadReversedBytes(reader,
                (int)(bitLength / 8));
        }
        catch (IOException ex)
        {
            // Short input raises EndOfStreamException, which is an IOException, so it becomes this
            // InvalidOperationException.
            throw new InvalidOperationException(@"This object's byte
array is incomplete, or ends prematurely.", ex);
        }
    }

    public byte[] ToBytes()
    {
        return BuildBytes(signatureAlgorithm,
            hashAlgorithm, payload,
            checksum);
    }

    internal static byte[] BuildBytes(uint algorithm,
        uint hashAlgorithm, byte[] modulus, byte[] exponent)
    {
        if (algorithm != 0x2400u)
        {
            throw new ArgumentException(@"Algorithm is not RSA.");
        }

        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);

        writer.Write(algorithm);
        writer.Write(hashAlgorithm);
        // The 20 counts the 16 header bytes after this field plus the 4-byte exponent; a 256-byte
        // modulus gives 276.
        writer.Write((uint)(20 + modulus.Length));

        writer.Write((byte)6);
        writer.Write((byte)2);
        writer.Write((ushort)0);
        writer.Write(algorithm);
        writer.Write(0x31415352u);
        writer.Write(modulus.Length * 8);

        // Read expects exactly 4 bytes here, so a longer or shorter exponent will not read back
        // correctly.
        DataHelpers.WriteReversedBytes(writer,
            exponent);
        DataHelpers.WriteReversedBytes(writer,
            modulus);

        return stream.ToArray();
    }

    public override string ToString()
    {
        return DataHelpers.ToHexString(ToBytes(), false);
    }
}
