#region Using directives

using System;
using System.IO;
using System.Security.Cryptography;

#endregion

namespace Torsavex.Licensing
{
  #region Crypto
  /// <summary>
  /// Asymmetric key used for validation or signing
  /// </summary>
  sealed partial class Crypto
  {
    private byte[] _Modulus;
    private byte[] _Exponent;
    private byte[] _D;
    private byte[] _P;
    private byte[] _Q;
    private byte[] _DP;
    private byte[] _DQ;
    private byte[] _InverseQ;
    private byte[] _KeyBlob;

    /// <summary>
    /// load a key from the given file
    /// </summary>
    /// <param name="path">file path to the key files</param>
    /// <returns>Crypto instance for verification</returns>
    public static Crypto FromFile(string path)
    {
      // Any failure from Load is wrapped, so callers catch a single exception type, with the cause
      // kept as the inner exception.
      try
      {
        return Load(path);
      }
      catch (Exception e)
      {
        throw new InvalidOperationException("The key file could not be loaded.", e);
      }
    }

    public Crypto()
    {
    }

    public Crypto(byte[] bytes)
    {
      // The key is read in binary form from the byte array. A null array makes MemoryStream throw.
      Load(new BinaryReader(new MemoryStream(bytes)));
    }

    public Crypto(string path)
    {
      // The stream is closed after Load, even when Load throws.
      using (FileStream stream = File.OpenRead(path))
      {
        Load(new BinaryReader(stream));
      }
    }

    public Crypto(RSAParameters parameters)
    {
      // The key is built from in-memory RSA parameters, with no file or blob read.
      Load(parameters);
    }
  }
  #endregion
}
