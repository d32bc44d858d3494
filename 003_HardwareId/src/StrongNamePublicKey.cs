/*
 * Parses and rebuilds a strong-name public key: a 12-byte header of signature algorithm, hash
 * algorithm and blob length, then a blob with fixed marker values, the modulus bit length, a
 * 4-byte exponent and the modulus. Multi-byte values are stored least significant byte first. The
 * byte[] constructor is the only path that fills the fields, through Read. ToArray and ToString
 * rebuild the bytes through Serialize.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
///     程序集强名称公钥（RSA 公钥 blob）的读取和写入。
/// </summary>
internal sealed class StrongNamePublicKey
{
    private uint signatureAlgorithm;
    private uint hashAlgorithm;
    private byte[] modulus;
    private byte[] exponent;

    /// <summary> RSA 公钥模数。 </summary>
    public byte[] Modulus => modulus;

    /// <summary> RSA 公钥指数。 </summary>
    public byte[] Exponent => exponent;

    public StrongNamePublicKey()
    {
    }

    public StrongNamePublicKey(byte[] data)
    {
        Read(new BinaryReader(new MemoryStream(data)));
    }

    /// <summary>
    ///     从二进制读取器中读取公钥。
    /// </summary>
    /// <param name="reader"></param>
    private void Read(BinaryReader reader)
    {
        try
        {
            signatureAlgorithm = reader.ReadUInt32();
            hashAlgorithm = reader.ReadUInt32();
            // The header's blob length is read and discarded; the modulus size comes from the bit
            // length instead.
            reader.ReadInt32();
            if (reader.ReadByte() != 6)
            {
                throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 58808));
            }

            if (reader.ReadByte() != 2)
            {
                throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 58370));
            }

            reader.ReadUInt16();
            // The header's signatureAlgorithm is stored unchecked; only this copy inside the blob
            // must equal 9216, the value Serialize requires.
            if (reader.ReadUInt32() != 9216u)
            {
                throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 61527));
            }

            if (reader.ReadUInt32() != 826364754u)
            {
                throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 60424));
            }

            var bitLength = reader.ReadUInt32();
            exponent = EncodingHelpers.ReadReversed(reader, 4);
            // A 1024-bit key gives 1024 / 8 = 128 modulus bytes; reversal leaves Modulus and
            // Exponent most significant byte first.
            modulus = EncodingHelpers.ReadReversed(reader, (int)(bitLength / 8u));
        }
        catch (IOException innerException)
        {
            // End of stream raises EndOfStreamException, an IOException, and is wrapped here; a
            // short read in ReadReversed throws InvalidOperationException and passes through.
            throw new InvalidOperationException(cjfovxsb.gtvsgygr("", 59430), innerException);
        }
    }

    /// <summary>
    ///     将公钥写入字节数组。
    /// </summary>
    public byte[] ToArray()
    {
        // After the parameterless constructor the fields are null, so this needs an instance built
        // from bytes.
        return Serialize(signatureAlgorithm, hashAlgorithm, modulus, exponent);
    }

    /// <summary>
    ///     将公钥写入字节数组。
    /// </summary>
    /// <param name="signatureAlgorithm"></param>
    /// <param name="hashAlgorithm"></param>
    /// <param name="modulus"></param>
    /// <param name="exponent"></param>
    internal static byte[] Serialize(uint signatureAlgorithm, uint hashAlgorithm, byte[] modulus, byte[] exponent)
    {
        if (signatureAlgorithm != 9216)
        {
            throw new ArgumentException(cjfovxsb.gtvsgygr("", 61961));
        }

        var memoryStream = new MemoryStream();
        var binaryWriter = new BinaryWriter(memoryStream, Encoding.ASCII);
        binaryWriter.Write(signatureAlgorithm);
        binaryWriter.Write(hashAlgorithm);
        // Counts the 20 blob bytes before the modulus plus the modulus, e.g. 148 for 128 bytes,
        // making the array 12 + 148 = 160 bytes.
        binaryWriter.Write(20 + modulus.Length);
        binaryWriter.Write((byte)6);
        binaryWriter.Write((byte)2);
        binaryWriter.Write((ushort)0);
        binaryWriter.Write(signatureAlgorithm);
        binaryWriter.Write(826364754u);
        binaryWriter.Write(modulus.Length * 8);
        // Read takes exactly four exponent bytes, so only a 4-byte exponent survives a round trip.
        EncodingHelpers.WriteReversed(binaryWriter, exponent);
        EncodingHelpers.WriteReversed(binaryWriter, modulus);
        return memoryStream.ToArray();
    }

    public override string ToString()
    {
        return EncodingHelpers.ToHex(ToArray(), false);
    }
}
