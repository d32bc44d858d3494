/*
 * Keeps a small encrypted record (creation time, last-modified time and a counter) for each
 * identifier in the user's isolated storage for the assembly. The constructor does all the work:
 * Read loads the file if it exists, UpdateUsages increments the counter and refreshes the modified
 * time, and WriteBinaryFile rewrites the file. A file that fails to decrypt sets damaged and is
 * not rewritten. Inconsistent or future timestamps set backwards and leave the modified time
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

internal sealed class EncryptedUserStore
{
  private StoreRecord data;
  private bool damaged;
  private bool backwards;

  public DateTime CreatedUtc { get { return data.CreatedUtc; } }
  public DateTime ModifiedUtc { get { return data.ModifiedUtc; } }
  public int Version { get { return data.Version; } }

  public EncryptedUserStore(String assid)
  {
    if (assid == null)
      throw new ArgumentNullException("ass");

    data = new StoreRecord();
    Read(assid);
  }

  private void Read(string assid)
  {
    // The same file name later seeds the cipher key and IV, so changing this format makes existing
    // files unreadable.
    var filename = string.Format("bl_{0}.dat", ArrayCheck.GetString(assid));

    using (var isf = IsolatedStorageFile.GetUserStoreForAssembly())
    {
      var fns = new List<string>(isf.GetFileNames("*"));
      // With no file, the record from the constructor is kept, so a first run writes both times as
      // now and Version 1.
      if (fns.Contains(filename))
      {
        try
        {
          data = ReadBinaryFile(filename, isf);
        }
        catch (IOException)
        {
          // Storage I/O failures reach the caller instead of marking the store damaged.
          throw;
        }
        catch (Exception)
        {
          // Other failures, such as a CryptographicException from bad padding, return before the
          // write, so the unreadable file stays as it is.
          damaged = true;
          return;
        }
      }

      UpdateUsages();

      WriteBinaryFile(filename, isf);
    }
  }

  private void UpdateUsages()
  {
    // The counter is incremented even when a clock check below fails, and the record is still
    // written.
    data.Version++;

    if (data.CreatedUtc.Ticks > data.ModifiedUtc.Ticks)
    {
      backwards = true;
      return;
    }

    var realtime = DateTime.UtcNow;

    if (data.CreatedUtc > realtime || data.ModifiedUtc > realtime)
    {
      backwards = true;
      return;
    }

    data.ModifiedUtc = realtime;
  }

  private DESCryptoServiceProvider CreateCSP(string filename)
  {
    var provider = new DESCryptoServiceProvider();

    {
      var bs = System.Text.Encoding.ASCII.GetBytes(filename);
      // DES's minimum key size is 64 bits, so c is 8, and the name is truncated or zero-padded to
      // 8 bytes.
      var c = provider.LegalKeySizes[0].MinSize / 8;
      System.Array.Resize(ref bs, c);

      // The IV is assigned before the loop because the loop changes bs in place.
      provider.IV = bs;

      for (var i = 0; i < bs.Length; i++)
        bs[i] = unchecked((byte)((byte)2 * bs[i] - (byte)5 * bs[0]));

      provider.Key = bs;
    }

    return provider;
  }

  private void WriteBinaryFile(string filename, IsolatedStorageFile file)
  {
    var csp = CreateCSP(filename);
    using (var isfs = new IsolatedStorageFileStream(filename, FileMode.Create, FileAccess.ReadWrite, file))
    using (var cs = new CryptoStream(isfs, csp.CreateEncryptor(), CryptoStreamMode.Write))
    {
      var bw = new BinaryWriter(cs);

      // The plaintext is 8 + 8 + 4 = 20 bytes, and disposing the CryptoStream writes the final
      // padded block.
      bw.Write(data.CreatedUtc.ToBinary());
      bw.Write(data.ModifiedUtc.ToBinary());
      bw.Write(data.Version);
    }
  }

  private StoreRecord ReadBinaryFile(string filename, IsolatedStorageFile file)
  {
    var d = new StoreRecord();
    var csp = CreateCSP(filename);
    using (var isfs = new IsolatedStorageFileStream(filename, FileMode.Open, FileAccess.Read, file))
    using (var cs = new CryptoStream(isfs, csp.CreateDecryptor(), CryptoStreamMode.Read))
    {
      var br = new BinaryReader(cs);

      // Fields are read in the order they were written; a stream that ends early throws
      // EndOfStreamException, an IOException, which Read rethrows.
      for (var i = 0; i < 3; i++ )
      {
        switch (i)
        {
          case 0: d.CreatedUtc = DateTime.FromBinary(br.ReadInt64()); break;
          case 1: d.ModifiedUtc = DateTime.FromBinary(br.ReadInt64()); break;
          case 2: d.Version = br.ReadInt32(); break;
        }
      }  

      return d;
    }
  }

  private sealed class StoreRecord
  {
    public DateTime CreatedUtc, ModifiedUtc;
    public int Version;

    public StoreRecord()
    {
      // Both times are set to now, so a new record passes the clock checks in UpdateUsages.
      CreatedUtc = ModifiedUtc = DateTime.UtcNow;
    }
  }
}
