/*
 * Parses and rebuilds an RSA public key blob. The blob holds signature and hash algorithm values,
 * a length, a key header, a magic value, a bit length, a four-byte exponent and the modulus. The
 * byte-array constructor parses through Read, which turns any mismatch into
 * InvalidOperationException. ToBytes and ToString write the stored values back through EncodeBlob.
 */
using System;
using System.IO;

internal sealed class PublicKeyBlob
{
    private uint signatureAlgorithm;
    private uint hashAlgorithm;
    private byte[] modulus;
    private byte[] exponent;

    public byte[] Modulus
    {
        get
        {
            return modulus;
        }
    }

    public byte[] Exponent
    {
        get
        {
            return exponent;
        }
    }

    public PublicKeyBlob()
    {
    }

    public PublicKeyBlob(byte[] data)
    {
        Read(new BinaryReader(new MemoryStream(data)));
    }

    private void Read(BinaryReader reader)
    {
        try
        {
            signatureAlgorithm = reader.ReadUInt32();
            hashAlgorithm = reader.ReadUInt32();
            // The length field is skipped here. EncodeBlob writes it as 20 plus the modulus
            // length.
            reader.ReadInt32();
            if (reader.ReadByte() != 6)
            {
                throw new InvalidOperationException("Invalid public key blob");
            }
            if (reader.ReadByte() != 2)
            {
                throw new InvalidOperationException("Invalid public key blob");
            }
            reader.ReadUInt16();
            // These are the same values EncodeBlob writes as aiKeyalg and as the RSA1 magic, so a
            // blob produced by EncodeBlob passes both checks.
            if (reader.ReadUInt32() != 9216)
            {
                throw new InvalidOperationException("Invalid public key blob");
            }
            if (reader.ReadUInt32() != 826364754)
            {
                throw new InvalidOperationException("Invalid public key blob");
            }
            uint bitLength = reader.ReadUInt32();
            exponent = ArrayCheck.ReadBytes(reader, 4);
            // The modulus size comes from the bit length: 2048 bits reads 256 bytes. Integer
            // division drops any remainder bits that do not fill a byte.
            modulus = ArrayCheck.ReadBytes(reader, ((int)(bitLength / 8)));
        }
        catch (IOException ex)
        {
            // When a BinaryReader runs out of data it throws EndOfStreamException, which is an
            // IOException, so a truncated blob ends up as the same InvalidOperationException.
            throw new InvalidOperationException("Invalid public key blob", ex);
        }
    }

    public byte[] ToBytes()
    {
        return EncodeBlob(signatureAlgorithm, hashAlgorithm, modulus, exponent);
    }

    internal static byte[] EncodeBlob(uint signatureAlgorithm, uint hashAlgorithm, byte[] modulus, byte[] exponent)
    {
        if (signatureAlgorithm != 9216)
        {
            throw new ArgumentException("Invalid BKEYSTRUC type.");
        }
 
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(signatureAlgorithm);
        writer.Write(hashAlgorithm);
        // For a 256-byte modulus this writes 276, and the bit length written below becomes 2048.
        writer.Write(20 + modulus.Length) ;
        writer.Write((byte)6); //bType
        writer.Write((byte)2); //bVersion
        writer.Write((ushort)0); //reserved
        writer.Write(signatureAlgorithm);  //aiKeyalg
        writer.Write((uint)0x31415352); //RSA1
        writer.Write(modulus.Length * 8);
        ArrayCheck.WriteBytes(writer, exponent);
        ArrayCheck.WriteBytes(writer, modulus);
        return stream.ToArray();
    }

    public override string ToString()
    {
        return ArrayCheck.BytesToString(ToBytes(), false);
    }
}
