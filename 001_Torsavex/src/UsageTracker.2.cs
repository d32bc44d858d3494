/*
 * Counts uses of a component and records its first and last use times in an isolated storage file.
 * The file is encrypted with DES, whose key and IV are derived from the storage name. The
 * constructor hashes the component name into that name and runs Update, which holds a named Mutex
 * of the same name while it updates. UpdateStorage loads the existing record and saves it back
 * with the count raised and LastUse moved to now. A record that cannot be decoded is flagged
 * corrupted and not rewritten, and inconsistent dates set a private tamper flag instead of
 * advancing LastUse.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

internal sealed class UsageTracker
{
  private UsageTracker.UsageData data;
  private string storageName;
  private bool isCorrupted;
  private bool isTampered;
  /// <summary>
  /// Static, so the count rises at most once in the application domain, across all trackers and
  /// component names.
  /// </summary>
  private static bool usageCounted;

  public bool IsCorrupted
  {
    get
    {
      return this.isCorrupted;
    }
  }

  public DateTime FirstUseDate
  {
    get
    {
      return this.data.FirstUse;
    }
  }

  public DateTime LastUseDate
  {
    get
    {
      return this.data.LastUse;
    }
  }

  public int UsageCount
  {
    get
    {
      return this.data.Count;
    }
  }

  public UsageTracker(string componentName)
  {
    if (componentName == null)
      throw new ArgumentNullException(StringDecoder.Decode("", 59594));
    this.data = new UsageTracker.UsageData();
    // This one name serves as the Mutex name, the storage file name and the DES key material.
    this.storageName = string.Format(StringDecoder.Decode("", 63572), (object) Utilities.HashName(componentName));
    this.Update();
  }

  public void Update()
  {
    // A named Mutex is shared by processes that open the same name, so concurrent trackers for one
    // component wait here.
    Mutex mutex = new Mutex(false, this.storageName);
    try
    {
      mutex.WaitOne();
      try
      {
        this.UpdateStorage();
      }
      finally
      {
        mutex.ReleaseMutex();
      }
    }
    finally
    {
      if (mutex != null)
      {
        ((IDisposable) mutex).Dispose();
      }
    }
  }

  private void UpdateStorage()
  {
    IsolatedStorageFile store = this.GetStorage();
    try
    {
      // With no file, Save writes a fresh record whose dates come from the constructor.
      if (store.FileExists(this.storageName))
      {
        this.Load(store);
        // A corrupted file stays on disk untouched, and data keeps its value from before the
        // failed read.
        if (this.IsCorrupted)
          return;
      }
      this.Save(store);
    }
    finally
    {
      if (store != null)
      {
        ((IDisposable) store).Dispose();
      }
    }
  }

  private IsolatedStorageFile GetStorage()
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

  private void Load(IsolatedStorageFile storage)
  {
    try
    {
      this.data = UsageTracker.Read(this.storageName, storage);
    }
    catch (IOException)
    {
      // EndOfStreamException from a short record is an IOException and propagates too; other
      // failures, such as a decryption error, count as corruption.
      throw;
    }
    catch (Exception)
    {
      this.isCorrupted = true;
    }
  }

  private void Save(IsolatedStorageFile storage)
  {
    this.UpdateUsage();
    this.Write(this.storageName, storage);
  }

  private void UpdateUsage()
  {
    if (!UsageTracker.usageCounted)
    {
      this.data.Count++;
      UsageTracker.usageCounted = true;
    }
    // FirstUse later than LastUse is treated as tampering; the record is still written, with the
    // count raised but LastUse kept.
    if (this.data.FirstUse.Ticks > this.data.LastUse.Ticks)
    {
      this.isTampered = true;
      return;
    }
    DateTime utcNow = DateTime.UtcNow;
    // For example, a stored LastUse of tomorrow, after the clock was set back, fails this test, so
    // LastUse stays as stored.
    if (this.data.FirstUse <= utcNow && this.data.LastUse <= utcNow)
    {
      this.data.LastUse = utcNow;
      return;
    }
    this.isTampered = true;
  }

  /// <summary>
  /// FileMode.Create replaces any earlier record, and the CryptoStream must be disposed before the
  /// file so its final padded block is written.
  /// </summary>
  private void Write(string filename, IsolatedStorageFile storage)
  {
    DES des = UsageTracker.CreateAlgorithm(filename);
    IsolatedStorageFileStream input = new IsolatedStorageFileStream(filename, FileMode.Create, FileAccess.ReadWrite, storage);
    try
    {
      CryptoStream cryptoStream = new CryptoStream((Stream) input, des.CreateEncryptor(), CryptoStreamMode.Write);
      try
      {
        BinaryWriter binaryWriter = new BinaryWriter((Stream) cryptoStream);
        binaryWriter.Write(this.data.FirstUse.ToBinary());
        binaryWriter.Write(this.data.LastUse.ToBinary());
        binaryWriter.Write(this.data.Count);
      }
      finally
      {
        if (cryptoStream != null)
        {
          ((IDisposable) cryptoStream).Dispose();
        }
      }
    }
    finally
    {
      if (input != null)
      {
        ((IDisposable) input).Dispose();
      }
    }
  }

  /// <summary>
  /// The ASCII name bytes are cut or zero-padded to the minimum DES key size of 64 bits, which is 8
  /// bytes. These bytes become the IV, and each byte is then remapped for the key. Index 0 changes
  /// first, so later bytes use the new value: with b0 = 10, byte 0 becomes -30 mod 256 = 226, and
  /// b1 = 20 becomes 40 - 1130 = -1090 mod 256 = 190.
  /// </summary>
  private static DES CreateAlgorithm(string password)
  {
    DES des = DES.Create();
    byte[] rgbKey = Encoding.ASCII.GetBytes(password);
    int key = des.LegalKeySizes[0].MinSize / 8;
    Array.Resize<byte>(ref rgbKey, key);
    des.IV = rgbKey;
    for (int index = 0; index < rgbKey.Length; ++index)
      rgbKey[index] = unchecked ((byte) (2 * rgbKey[index] - 5 * rgbKey[0]));
    des.Key = rgbKey;
    return des;
  }

  /// <summary>
  /// Reads the same layout Write produces: two ToBinary dates, then the Int32 count.
  /// </summary>
  private static UsageTracker.UsageData Read(string filename, IsolatedStorageFile storage)
  {
    UsageTracker.UsageData usageData = new UsageTracker.UsageData();
    DES des = UsageTracker.CreateAlgorithm(filename);
    IsolatedStorageFileStream input = new IsolatedStorageFileStream(filename, FileMode.Open, FileAccess.Read, storage);
    try
    {
      CryptoStream cryptoStream = new CryptoStream((Stream) input, des.CreateDecryptor(), CryptoStreamMode.Read);
      try
      {
        BinaryReader binaryReader = new BinaryReader((Stream) cryptoStream);
        usageData.FirstUse = DateTime.FromBinary(binaryReader.ReadInt64());
        usageData.LastUse = DateTime.FromBinary(binaryReader.ReadInt64());
        usageData.Count = binaryReader.ReadInt32();
      }
      finally
      {
        if (cryptoStream != null)
        {
          ((IDisposable) cryptoStream).Dispose();
        }
      }
    }
    finally
    {
      if (input != null)
      {
        ((IDisposable) input).Dispose();
      }
    }
    return usageData;
  }

  private sealed class UsageData
  {
    public DateTime FirstUse;
    public DateTime LastUse;
    public int Count;

    /// <summary>
    /// Both dates are set to the same current UTC time, so UpdateUsage's checks pass on the first
    /// save.
    /// </summary>
    public UsageData()
    {
      this.Count = 0;
      this.LastUse = this.FirstUse = DateTime.UtcNow;
    }
  }
}
