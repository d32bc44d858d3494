/*
 * Encrypts and decrypts strings with a byte-array key, returning either text or bytes, with
 * overloads that take an IEncoding. The constructor fixes UTF-8 as the Encoding and creates a
 * tpiafouh as the cipher and a tpiafouf as the decoder. Each public method and the private
 * Transform forward their boxed arguments with this instance to tpiafpag.dxjhsevk.
 */
using System.Reflection;
using System.Text;
using Torsavex.Licensing;
using tpiafpag = global::liaswrcndgh_lwfdavcap.tpiafpag;

internal sealed class StringCipher
{
  /// <summary>
  /// Readonly, like _cipher, so both are fixed once the constructor ends.
  /// </summary>
  private readonly Encoding _encoding;
  private readonly tpiafosv _cipher;
  private tpiafoue _encoder;
  private tpiafoud _decoder;

  public StringCipher()
  {
    this._cipher = new tpiafouh();
    this._decoder = new tpiafouf();
    this._encoding = Encoding.UTF8;
  }

  /// <summary>
  /// Two-argument overloads take no IEncoding; the three-argument ones add it as a third boxed
  /// element.
  /// </summary>
  public string Encrypt(string text, byte[] key)
  {
    object[] args = new object[2]
    {
      (object) text,
      (object) key
    };
    return (string) tpiafpag.dxjhsevk(6749005, (MethodBase) null, (object) this, args);
  }

  /// <summary>
  /// Returns bytes rather than a string; DecryptBytes below takes bytes and returns a string.
  /// </summary>
  public byte[] EncryptToBytes(string text, byte[] key)
  {
    object[] args = new object[2]
    {
      (object) text,
      (object) key
    };
    return (byte[]) tpiafpag.dxjhsevk(6748703, (MethodBase) null, (object) this, args);
  }

  public string Encrypt(string text, byte[] key, IEncoding encoding)
  {
    object[] args = new object[3]
    {
      (object) text,
      (object) key,
      (object) encoding
    };
    return (string) tpiafpag.dxjhsevk(6747336, (MethodBase) null, (object) this, args);
  }

  public string Decrypt(string text, byte[] key)
  {
    object[] args = new object[2]
    {
      (object) text,
      (object) key
    };
    return (string) tpiafpag.dxjhsevk(6748036, (MethodBase) null, (object) this, args);
  }

  public string Decrypt(string text, byte[] key, IEncoding encoding)
  {
    object[] args = new object[3]
    {
      (object) text,
      (object) key,
      (object) encoding
    };
    return (string) tpiafpag.dxjhsevk(6747677, (MethodBase) null, (object) this, args);
  }

  public string DecryptBytes(byte[] data, byte[] key)
  {
    object[] args = new object[2]
    {
      (object) data,
      (object) key
    };
    return (string) tpiafpag.dxjhsevk(6746400, (MethodBase) null, (object) this, args);
  }

  /// <summary>
  /// The bool argument named encrypt travels first in the array, ahead of the data and the key.
  /// </summary>
  private byte[] Transform(bool encrypt, byte[] data, byte[] key)
  {
    object[] args = new object[3]
    {
      (object) encrypt,
      (object) data,
      (object) key
    };
    return (byte[]) tpiafpag.dxjhsevk(6746945, (MethodBase) null, (object) this, args);
  }
}
