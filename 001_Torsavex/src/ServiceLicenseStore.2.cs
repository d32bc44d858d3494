/*
 * Keeps license state in one EncryptedStorageFile entry: a user key, a license token, a
 * failed-attempt count and license key bytes. Save serializes these fields with BinaryWriter into
 * memory and hands the bytes to the base class's WriteData, which adds the header. Load reads the
 * fields back in the same order from ReadData. IsLoaded only reports whether UserKey is non-null.
 */
using Torsavex.Licensing;
using System;
using System.IO;

internal sealed class ServiceLicenseStore : EncryptedStorageFile, IServiceLicenseStore
{
  private string userKey;
  private string licenseToken;
  private byte[] licenseKey;
  private int numberOfFailedAttempts;

  public string UserKey
  {
    get
    {
      return this.userKey;
    }
    set
    {
      this.userKey = value;
    }
  }

  public string LicenseToken
  {
    get
    {
      return this.licenseToken;
    }
    set
    {
      this.licenseToken = value;
    }
  }

  public byte[] LicenseKey
  {
    get
    {
      return this.licenseKey;
    }
    set
    {
      this.licenseKey = value;
    }
  }

  public int NumberOfFailedAttempts
  {
    get
    {
      return this.numberOfFailedAttempts;
    }
    set
    {
      this.numberOfFailedAttempts = value;
    }
  }

  public bool IsLoaded
  {
    get
    {
      return this.UserKey != null;
    }
  }

  public ServiceLicenseStore(string filename)
    : base(filename)
  {
  }

  public void Save()
  {
    MemoryStream memoryStream = new MemoryStream();
    BinaryWriter binaryWriter = new BinaryWriter((Stream) memoryStream);
    try
    {
      BinaryWriter binaryWriter1 = binaryWriter;
      string text1 = this.UserKey;
      // Nulls are stored as empty strings, so after Load a saved null UserKey returns as an empty
      // string and IsLoaded becomes true.
      if ((text1 != null ? 1 : 0) == 0)
        text1 = string.Empty;
      binaryWriter1.Write(text1);
      BinaryWriter binaryWriter2 = binaryWriter;
      string text2 = this.LicenseToken;
      if ((text2 != null ? 1 : 0) == 0)
        text2 = string.Empty;
      binaryWriter2.Write(text2);
      binaryWriter.Write(this.NumberOfFailedAttempts);
      // A null or empty key is written as length 0, which Load turns into an empty array.
      if (Utilities.IsNullOrEmpty<byte>(this.LicenseKey))
        binaryWriter.Write(0);
      else
        checked
        {
          binaryWriter.Write(this.LicenseKey.Length);
          binaryWriter.Write(this.LicenseKey);
        }
      this.WriteData(memoryStream.ToArray());
    }
    finally
    {
      if (binaryWriter != null)
      {
        ((IDisposable) binaryWriter).Dispose();
      }
    }
  }

  /// <summary>
  /// ReadData throws on a missing file, and the reads below throw on a short payload; nothing is
  /// caught here.
  /// </summary>
  public void Load()
  {
    BinaryReader binaryReader = new BinaryReader((Stream) new MemoryStream(this.ReadData()));
    try
    {
      this.UserKey = binaryReader.ReadString();
      this.LicenseToken = binaryReader.ReadString();
      this.NumberOfFailedAttempts = binaryReader.ReadInt32();
      // ReadData has just refreshed the header, so an expired entry loads user key, token and
      // count but leaves LicenseKey as it was before the call.
      if (this.IsExpired)
        return;
      int length = binaryReader.ReadInt32();
      this.LicenseKey = length <= 0 ? new byte[0] : binaryReader.ReadBytes(length);
    }
    finally
    {
      if (binaryReader != null)
      {
        ((IDisposable) binaryReader).Dispose();
      }
    }
  }
}
