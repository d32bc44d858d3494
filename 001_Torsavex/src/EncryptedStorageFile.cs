/*
 * Stores one encrypted payload in isolated storage, under a name built from the hash of the given
 * file name, behind a small header that holds the write time and an optional lifetime. TryReadText
 * and WriteText convert text to and from UTF-8 and pass it through DataCipher. The key comes from
 * Password, or from the storage name when Password is empty. The protected byte-level methods
 * TryReadData, ReadData and WriteData do the file work. Every file access holds one static lock,
 * and reading the header refreshes LastModifiedDate and the stored lifetime that IsExpired checks.
 */
using Torsavex.Licensing;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Threading;

internal class EncryptedStorageFile
{
  /// <summary>
  /// Static, so every instance takes the same lock, whatever file it refers to.
  /// </summary>
  private static object syncRoot = new object();
  protected DataCipher cipher;
  private string fileName;
  private string storageFileName;
  /// <summary>
  /// Null until a header has been read or a write has finished; then it holds that header's or that
  /// write's UTC time.
  /// </summary>
  private DateTime? lastModifiedDate;
  /// <summary>
  /// Lifetime read back from the file header, kept apart from TimeToLive, which only affects the
  /// next write; a header value of zero leaves it unchanged.
  /// </summary>
  private TimeSpan? storedTimeToLive;
  private string password;
  private TimeSpan? timeToLive;

  public string StorageFileName
  {
    get
    {
      return this.storageFileName;
    }
  }

  public string Password
  {
    get
    {
      return this.password;
    }
    set
    {
      this.password = value;
    }
  }

  public TimeSpan? TimeToLive
  {
    get
    {
      return this.timeToLive;
    }
    set
    {
      this.timeToLive = value;
    }
  }

  public DateTime? LastModifiedDate
  {
    get
    {
      return this.lastModifiedDate;
    }
  }

  /// <summary>
  /// Both header values must be known for a file to expire; for example, a header written 10
  /// minutes ago with a 5-minute lifetime gives elapsed 10 &gt; 5, so true.
  /// </summary>
  public bool IsExpired
  {
    get
    {
      if (!this.lastModifiedDate.HasValue)
        return false;
      if (!this.storedTimeToLive.HasValue)
        return false;
      TimeSpan elapsed = DateTime.UtcNow - this.lastModifiedDate.Value;
      return elapsed > this.storedTimeToLive.Value;
    }
  }

  public EncryptedStorageFile(string filename)
  {
    this.fileName = filename;
    this.cipher = new DataCipher();
    // Computed once here; GetKey also falls back to this value as key material.
    this.storageFileName = string.Format(StringDecoder.Decode("", 58206), (object) Utilities.HashName(filename));
  }

  public bool TryReadText(out string text)
  {
    text = (string) null;
    try
    {
      byte[] bytes;
      // The header is read before decryption, so IsExpired reflects this file when it is checked
      // next.
      if (this.TryReadData(out bytes))
      {
        // An expired file yields false with text left null, even though its bytes were read.
        if (this.IsExpired)
          return false;
        byte[] decrypted = this.cipher.Decrypt(bytes, this.GetKey());
        text = Encoding.UTF8.GetString(decrypted);
        return true;
      }
    }
    catch (Exception)
    {
    }
    // Reached when the file is absent, cannot be read, or any step above threw, for example on a
    // decryption or decoding error.
    return false;
  }

  /// <summary>
  /// Failures in encoding, encryption or writing are swallowed, so the caller cannot tell whether
  /// the text was stored.
  /// </summary>
  public void WriteText(string text)
  {
    try
    {
      byte[] numArray1 = Encoding.UTF8.GetBytes(text);
      byte[] bytes1 = this.cipher.Encrypt(numArray1, this.GetKey());
      this.WriteData(bytes1);
    }
    catch (Exception)
    {
    }
  }

  public bool Exists()
  {
    object syncRoot = EncryptedStorageFile.syncRoot;
    // The flag lets the finally release the lock only when Monitor.Enter actually acquired it.
    bool lockTaken = false;
    try
    {
      Monitor.Enter(syncRoot, ref lockTaken);
      try
      {
        IsolatedStorageFile store = this.GetStorage();
        try
        {
          return store.FileExists(this.StorageFileName);
        }
        finally
        {
          if (store != null)
          {
            ((IDisposable) store).Dispose();
          }
        }
      }
      catch (Exception)
      {
      }
      // Returned when the store cannot be opened or queried.
      return false;
    }
    finally
    {
      if (lockTaken)
        Monitor.Exit(syncRoot);
    }
  }

  public void Delete()
  {
    object syncRoot = EncryptedStorageFile.syncRoot;
    bool lockTaken = false;
    try
    {
      Monitor.Enter(syncRoot, ref lockTaken);
      try
      {
        IsolatedStorageFile store = this.GetStorage();
        try
        {
          // Any exception from opening the store or deleting is swallowed, so Delete reports
          // nothing.
          store.DeleteFile(this.StorageFileName);
        }
        finally
        {
          if (store != null)
          {
            ((IDisposable) store).Dispose();
          }
        }
      }
      catch (Exception)
      {
      }
    }
    finally
    {
      if (lockTaken)
        Monitor.Exit(syncRoot);
    }
  }

  protected bool TryReadData(out byte[] data)
  {
    object syncRoot = EncryptedStorageFile.syncRoot;
    bool lockTaken = false;
    try
    {
      Monitor.Enter(syncRoot, ref lockTaken);
      // Cleared inside the lock so that any failed step below leaves null and the method returns
      // false.
      data = (byte[]) null;
      try
      {
        IsolatedStorageFile store = this.GetStorage();
        try
        {
          if (store.FileExists(this.StorageFileName))
            data = this.ReadFile(store);
        }
        finally
        {
          if (store != null)
          {
            ((IDisposable) store).Dispose();
          }
        }
      }
      catch (Exception)
      {
      }
      return data != null;
    }
    finally
    {
      if (lockTaken)
        Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Unlike TryReadData, this has no existence check and no catch: a missing file or read error
  /// reaches the caller.
  /// </summary>
  protected byte[] ReadData()
  {
    object syncRoot = EncryptedStorageFile.syncRoot;
    bool lockTaken = false;
    try
    {
      Monitor.Enter(syncRoot, ref lockTaken);
      IsolatedStorageFile store = this.GetStorage();
      try
      {
        return this.ReadFile(store);
      }
      finally
      {
        if (store != null)
        {
          ((IDisposable) store).Dispose();
        }
      }
    }
    finally
    {
      if (lockTaken)
        Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Header layout, matching WriteData: Int64 from DateTime.ToBinary of the write time, Int64
  /// lifetime ticks with zero meaning none, Int32 payload length, then the payload.
  /// </summary>
  private byte[] ReadFile(IsolatedStorageFile storage)
  {
    IsolatedStorageFileStream input = new IsolatedStorageFileStream(this.StorageFileName, FileMode.Open, FileAccess.Read, storage);
    try
    {
      BinaryReader binaryReader = new BinaryReader((Stream) input);
      DateTime modified = DateTime.FromBinary(binaryReader.ReadInt64());
      this.lastModifiedDate = new DateTime?(modified);
      long ticks = binaryReader.ReadInt64();
      // A zero or negative value leaves storedTimeToLive as it was rather than clearing it.
      if (ticks > 0L)
        this.storedTimeToLive = new TimeSpan?(TimeSpan.FromTicks(ticks));
      int count = binaryReader.ReadInt32();
      // BinaryReader.ReadBytes returns fewer than count bytes if the file ends early.
      return binaryReader.ReadBytes(count);
    }
    finally
    {
      if (input != null)
      {
        ((IDisposable) input).Dispose();
      }
    }
  }

  protected void WriteData(byte[] data)
  {
    object syncRoot = EncryptedStorageFile.syncRoot;
    bool lockTaken = false;
    try
    {
      Monitor.Enter(syncRoot, ref lockTaken);
      IsolatedStorageFile store = this.GetStorage();
      try
      {
        IsolatedStorageFileStream output = new IsolatedStorageFileStream(this.StorageFileName, FileMode.Create, FileAccess.Write, store);
        try
        {
          DateTime utcNow = DateTime.UtcNow;
          BinaryWriter binaryWriter = new BinaryWriter((Stream) output);
          binaryWriter.Write(utcNow.ToBinary());
          // Lifetime priority: the caller's TimeToLive, else the one read from the existing file,
          // else 0; rewriting without setting TimeToLive thus keeps an earlier lifetime.
          TimeSpan? timeToLive = this.TimeToLive;
          if (timeToLive.HasValue)
            binaryWriter.Write(this.TimeToLive.Value.Ticks);
          else if (this.storedTimeToLive.HasValue)
            binaryWriter.Write(this.storedTimeToLive.Value.Ticks);
          else
            binaryWriter.Write(0L);
          binaryWriter.Write(data.Length);
          binaryWriter.Write(data);
          // Set only after the header and payload were written to the stream.
          this.lastModifiedDate = new DateTime?(utcNow);
        }
        finally
        {
          if (output != null)
          {
            ((IDisposable) output).Dispose();
          }
        }
      }
      finally
      {
        if (store != null)
        {
          ((IDisposable) store).Dispose();
        }
      }
    }
    finally
    {
      if (lockTaken)
        Monitor.Exit(syncRoot);
    }
  }

  /// <summary>
  /// Virtual so a subclass can choose the store; falls back to the machine store when the user
  /// store cannot be obtained.
  /// </summary>
  protected virtual IsolatedStorageFile GetStorage()
  {
    try
    {
      return IsolatedStorageFile.GetUserStoreForAssembly();
    }
    catch (Exception)
    {
      return IsolatedStorageFile.GetMachineStoreForAssembly();
    }
  }

  /// <summary>
  /// Reading and writing must use the same Password, because an empty Password switches the key
  /// material to the storage name.
  /// </summary>
  private byte[] GetKey()
  {
    string stringParam = this.Password;
    if (string.IsNullOrEmpty(stringParam))
      stringParam = this.StorageFileName;
    return Utilities.GetKeyBytes(stringParam);
  }
}
