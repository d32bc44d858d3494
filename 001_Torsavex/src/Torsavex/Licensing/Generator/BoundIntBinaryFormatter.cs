using System;
using System.IO;

namespace Torsavex.Licensing.Generator;

/// <summary> A bound int binary formatter. </summary>
internal sealed class BoundIntBinaryFormatter
{
    /// <summary> The format version. </summary>
    private uint _formatVersion;

    /// <summary> The minimum format version. </summary>
    private uint _formatMinVersion;

    /// <summary> The encrypted external bits. </summary>
    private byte[] _encryptedExternalBits;

    /// <summary> The encrypted internal bits. </summary>
    private byte[] _encryptedInternalBits;

    /// <summary> Gets the encrypted external bits. </summary>
    /// <value> The encrypted external bits. </value>
    public byte[] EncryptedExternalBits
    {
        get { return _encryptedExternalBits; }
    }

    /// <summary> Gets the encrypted internal bits. </summary>
    /// <value> The encrypted internal bits. </value>
    public byte[] EncryptedInternalBits
    {
        get { return _encryptedInternalBits; }
    }

    /// <summary> Initializes an instance of the <see cref="BoundIntBinaryFormatter" /> class. </summary>
    public BoundIntBinaryFormatter()
    {
    }

    /// <summary> Initializes an instance of the <see cref="BoundIntBinaryFormatter" /> class. </summary>
    /// <param name="bytes"> The bytes. </param>
    public BoundIntBinaryFormatter(byte[] bytes)
    {
        Deserialize(new BinaryReader(new MemoryStream(bytes)));
    }

    /// <summary> Deserializes the given reader. </summary>
    /// <param name="reader"> The reader. </param>
    private void Deserialize(BinaryReader reader)
    {
        try
        {
            _formatVersion = reader.ReadUInt32();
            _formatMinVersion = reader.ReadUInt32();
            reader.ReadInt32();
            if (reader.ReadByte() != 6)
            {
                throw new InvalidOperationException("Restriction Data");
            }
            if (reader.ReadByte() != 2)
            {
                throw new InvalidOperationException("Restriction Data");
            }
            reader.ReadUInt16();
            if (reader.ReadUInt32() != 9216u)
            {
                throw new InvalidOperationException("Restriction Data");
            }
            if (reader.ReadUInt32() != 826364754u)
            {
                throw new InvalidOperationException("Restriction Data");
            }
            var num = reader.ReadUInt32();
            _encryptedExternalBits = HexAndBits.HexToData(reader, 4);
            _encryptedInternalBits = HexAndBits.HexToData(reader, (int)(num / 8u));
        }
        catch (IOException iox)
        {
            throw new InvalidOperationException("Restriction Data", iox);
        }
    }

    /// <summary> Serializes this Restriction Data. </summary>
    /// <returns> The given data represented as an array of byte. </returns>
    public byte[] Serialize()
    {
        return Serialize(_formatVersion, _formatMinVersion, _encryptedInternalBits, _encryptedExternalBits);
    }

    /// <summary> Serializes the given data. </summary>
    /// <param name="formatVersion"> The format version. </param>
    /// <param name="formatMinVersion"> The format minimum version. </param>
    /// <param name="encryptedInternalBits"> The encrypted internal bits. </param>
    /// <param name="encryptedExternalBits"> The encrypted external bits. </param>
    /// <returns> . </returns>
    internal static byte[] Serialize(uint formatVersion, uint formatMinVersion, byte[] encryptedInternalBits, byte[] encryptedExternalBits)
    {
        if (formatVersion != 9216u)
        {
            throw new ArgumentException("Restriction Data");
        }

        var output = new MemoryStream();
        var writer = new BinaryWriter(output);

        // Serialize Impl
        writer.Write(formatVersion);
        writer.Write(formatMinVersion);
        writer.Write(20 + encryptedInternalBits.Length);
        writer.Write((byte)6); // BLOB Type
        writer.Write((byte)2); // Version
        writer.Write((ushort)0); // Padding
        writer.Write(formatVersion); // Key algorithm
        writer.Write(826364754u); // Magic
        writer.Write(encryptedInternalBits.Length * 8); // Number of inner bits
        HexAndBits.DataToHex(writer, encryptedExternalBits);
        HexAndBits.DataToHex(writer, encryptedInternalBits);
        return output.ToArray();
    }

    /// <summary> Convert this Restriction Data a string representation. </summary>
    /// <returns> A <see cref="System.String" /> that represents this instance. </returns>
    public override string ToString()
    {
        return HexAndBits.HexFromData(Serialize(), false);
    }
}
