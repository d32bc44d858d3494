/*
 * Splits a byte blob into a 16-byte encrypted part and a 128-byte signed part, and builds such a
 * 144-byte blob from its pieces.
 */
#region Using directives

using System;
using System.IO;

#endregion

namespace Torsavex.Licensing
{
  #region Signature
  /// <summary>
  /// An encrypted blob holding the encrypted and signed information.
  /// </summary>
  sealed class Signature
  {
    private uint _Encrypted1;
    private uint _Encrypted2;
    private byte[] _Encrypted;
    private byte[] _Signed;

    public byte[] Encrypted
    {
      get { return _Encrypted; }
    }

    public byte[] Signed
    {
      get { return _Signed; }
    }

    public Signature()
    {
    }

    public Signature(byte[] bytes)
    {
      Load(new BinaryReader(new MemoryStream(bytes)));
    }

    private void Load(BinaryReader reader)
    {
      // ReadBytes returns shorter arrays instead of throwing when the blob ends early, so short
      // input gives truncated fields.
      _Encrypted = reader.ReadBytes(16);
      _Signed = reader.ReadBytes(128);
    }

    internal static byte[] Dump(uint encrypted1, uint encrypted2, byte[] signed, byte[] encrypted)
    {
      // Layout is two 4-byte integers in host byte order, then encrypted, then signed; 8 encrypted
      // and 128 signed bytes fill it exactly, and larger inputs make BlockCopy throw.
      var data = new byte[16 + 128];

      Buffer.BlockCopy(BitConverter.GetBytes(encrypted1), 0, data, 0, 4);
      Buffer.BlockCopy(BitConverter.GetBytes(encrypted2), 0, data, 4, 4);

      Buffer.BlockCopy(encrypted, 0, data, 8, encrypted.Length);
      Buffer.BlockCopy(signed, 0, data, 8 + encrypted.Length, signed.Length);

      return data;
    }
  }
  #endregion
}
