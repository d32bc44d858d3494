/*
 * Parses and rebuilds an RSA public key held as a byte blob, where a 12-byte prefix (algorithm,
 * bit length, length field) comes before a key blob header and the public-key body. The byte-array
 * constructor reads the blob into four fields. GetVersion2Blob writes those fields back out in the
 * same layout, and ToString renders the rebuilt blob as hex.
 */
using System;
using System.IO;
using System.Security.Cryptography;

sealed class RSAKey {
  /// <summary>
  /// Taken from the first prefix field; rebuilding accepts only 9216, so a blob parsed with any
  /// other outer value cannot be rebuilt.
  /// </summary>
  uint keyAlgo;
  
  uint keyBitLen;
  
  byte[] keyModulus;
  
  byte[] keyExponent;

  public byte[] Modulus {
    
    get {
        return this.keyModulus;
    }
}
  
  public byte[] Exponent {
    get {
      return this.keyExponent;
    }
  }

  public RSAKey() {
  }

  public RSAKey(byte[] ByteBlob) {
    
    this.DeserializeRSAPublicKey(new BinaryReader(new MemoryStream(ByteBlob)));
  }

  private void DeserializeRSAPublicKey(BinaryReader keyReader) {
    try {
      this.keyAlgo = keyReader.ReadUInt32();
      this.keyBitLen = keyReader.ReadUInt32();
      // The length field is skipped; ConstructRsaPublicKeyBlob recomputes it from the modulus
      // size.
      keyReader.ReadInt32();
      if (keyReader.ReadByte() != 6)
        throw new InvalidOperationException("Invalid blob type");
      if (keyReader.ReadByte() != 2)
        throw new InvalidOperationException("invalid blob version");
      keyReader.ReadUInt16();
      // This checks the algorithm value inside the header, not the keyAlgo field stored from the
      // prefix.
      if (keyReader.ReadUInt32() != 9216U)
        throw new InvalidOperationException("Wrong Magic value");
      if (keyReader.ReadUInt32() != 826364754U)
        throw new InvalidOperationException("Not an RSA public key");
      uint num = keyReader.ReadUInt32();
      this.keyExponent = ArrayUtil.ReadAndReverse(keyReader, 4);
      // Converts the bit length to a byte count, e.g. 2048 bits gives a 256-byte modulus; the
      // exponent is always read as 4 bytes.
      int CountBytes = (int) (num / 8U);
      this.keyModulus = ArrayUtil.ReadAndReverse(keyReader, CountBytes);
    } catch (IOException ex) {
      throw new InvalidOperationException("Error while parsing", ex);
    }
  }

  public byte[] GetVersion2Blob() {
    return RSAKey.ConstructRsaPublicKeyBlob(keyAlgo, keyBitLen, keyModulus, keyExponent);
  }

  internal static byte[] ConstructRsaPublicKeyBlob(uint keyAlgo, uint keyBitLen, byte[] keyModulus, byte[] keyExponent) {
    if (keyAlgo != 9216U)
      throw new ArgumentException("Only RSA MagicHeader is supported");
    MemoryStream memoryStream = new MemoryStream();
    BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
    binaryWriter.Write(keyAlgo);
    binaryWriter.Write(keyBitLen);
    // Header (8 bytes) plus magic, bit length and exponent (12 bytes) gives 20, so a 256-byte
    // modulus yields 276.
    binaryWriter.Write(20 + keyModulus.Length);
    binaryWriter.Write((byte)6);
    binaryWriter.Write((byte)2);
    binaryWriter.Write((ushort)0);
    binaryWriter.Write(keyAlgo);
    binaryWriter.Write(826364754U);
    // The bit length is derived from the modulus array, not from keyBitLen, so the prefix and
    // header values can differ.
    binaryWriter.Write(keyModulus.Length * 8);
    ArrayUtil.ReverseAndWrite(binaryWriter,keyExponent);
    ArrayUtil.ReverseAndWrite(binaryWriter,keyModulus);
    return memoryStream.ToArray();
  }

  public override string ToString() {
    return ArrayUtil.ConvertToHexString(this.GetVersion2Blob(), false);
  }
}
