/*
 * Parses and rebuilds a binary RSA public key blob. The byte-array constructor reads the header
 * and checks its fixed fields. ToBytes passes the stored algorithm values and key parts to Build,
 * which writes the same layout back. Modulus and exponent are held in the reverse of their stored
 * byte order through Helpers.ReadReversed and WriteReversed.
 */
using System;
using System.IO;

internal sealed class RsaPublicKeyBlob
{
    private uint signatureAlgorithm;
    private uint hashAlgorithm;
    private byte[] modulus;
    private byte[] exponent;

    public byte[] Modulus {
        get { return modulus; }
    }

    public byte[] Exponent {
        get { return exponent; }
    }

    public RsaPublicKeyBlob()
    {
    }

    public RsaPublicKeyBlob(byte[] data)
    {
        Read(new BinaryReader(new MemoryStream(data)));
    }

    private void Read(BinaryReader reader)
    {
        try
        {
            signatureAlgorithm = reader.ReadUInt32();
            hashAlgorithm = reader.ReadUInt32();
            // The length field is skipped; Build recomputes it as 20 plus the modulus length.
            reader.ReadInt32();
            if (reader.ReadByte() != 6)
                throw new InvalidOperationException(StringCipher.Decode("70â57â48â125â64â81â93â100â72â30â79â96â62â...", 63568));
            if (reader.ReadByte() != 2)
                throw new InvalidOperationException(StringCipher.Decode("70â74â73â48â60â93â84â113â75â77â82â30â75â121â...", 57899));
            reader.ReadUInt16();
            if (reader.ReadUInt32() != 9216)
                throw new InvalidOperationException(StringCipher.Decode("74â72â85â77â80â81â26â26â26â94â81â84â73â48â60â...", 58478));
            if (reader.ReadUInt32() != 826364754)
                throw new InvalidOperationException(StringCipher.Decode("42â90â70â85â107â105â102â117â79â89â101â85â77â48â...", 62520));
            // The bit length sets the modulus size, so 1024 bits gives 128 bytes; the exponent is
            // always read as 4 bytes.
            uint bitLength = reader.ReadUInt32();
            exponent = Helpers.ReadReversed(reader, 4);
            modulus = Helpers.ReadReversed(reader, (int)(bitLength / 8));
        }
        catch (IOException ex)
        {
            // Reading past the end throws EndOfStreamException, an IOException, which is rewrapped
            // here. Short reads in ReadReversed already throw InvalidOperationException and pass
            // through unchanged.
            throw new InvalidOperationException(StringCipher.Decode("40â72â77â47â1â1â25â60â35â34â30â18â69â1â1â5â7â7â...", 58115), ex);
        }
    }

    public byte[] ToBytes()
    {
        return Build(signatureAlgorithm, hashAlgorithm, modulus, exponent);
    }

    internal static byte[] Build(uint signatureAlgorithm, uint hashAlgorithm, byte[] modulus, byte[] exponent)
    {
        // Only one signature algorithm value is accepted. An instance built with the parameterless
        // constructor keeps its fields at zero, so its ToBytes throws here.
        if (signatureAlgorithm != 9216)
            throw new ArgumentException(StringCipher.Decode("79â67â113â82â77â90â47â127â4â125â27â126â107â52â...", 59711));
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(signatureAlgorithm);
        writer.Write(hashAlgorithm);
        // With a 4-byte exponent, 20 counts the bytes from the type byte through the exponent:
        // 1+1+2+4+4+4+4.
        writer.Write(20 + modulus.Length);
        writer.Write((byte)6);
        writer.Write((byte)2);
        writer.Write((ushort)0);
        writer.Write(signatureAlgorithm);
        writer.Write(826364754u);
        writer.Write(modulus.Length * 8);
        Helpers.WriteReversed(writer, exponent);
        Helpers.WriteReversed(writer, modulus);
        return stream.ToArray();
    }

    public override string ToString()
    {
        return Helpers.ToHex(ToBytes(), false);
    }
}
