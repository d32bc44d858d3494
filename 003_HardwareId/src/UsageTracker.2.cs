/*
 * Keeps one product's first run time, last run time and run count in a DES-encrypted file in
 * isolated storage. The constructor builds a store name from the product and calls Update, which
 * holds a named mutex of that name around UpdateStore, so callers using the same name take turns
 * on the file. UpdateStore loads an existing file, then updates the times and rewrites the file
 * unless loading failed. Read and Write must keep the same layout: two Int64 ToBinary values, then
 * an Int32 count.
 */
using System;
using System.Text;

/// <summary>
/// Keeps an encrypted record of the first and last run times and the run count.
/// </summary>

internal sealed class UsageTracker
{
    /// <summary>
    /// Set only by Load and never cleared, so once true it stays true for this instance.
    /// </summary>
    public bool IsCorrupted
    {
        get { return corrupted; }
    }
    public System.DateTime FirstRun
    {
        get { return data.FirstRunUtc; }
    }
    public System.DateTime LastRun
    {
        get { return data.LastRunUtc; }
    }
    public int RunCount
    {
        get { return data.RunCount; }
    }
    private UsageTracker.TimeData data;

    private string storeName;

    private bool corrupted;

    private bool clockTampered;

    /// <summary>
    /// Static, so it is shared by every instance; once set it is never reset, and later Update
    /// calls or new trackers do not count another run.
    /// </summary>
    private static bool runCounted;

    public UsageTracker(string product)
    {
        if (product == null)
            throw new System.ArgumentNullException("product");
        data = new TimeData();
        // This name is the mutex name, the file name and the seed of the cipher key, so changing
        // it leaves earlier files unreadable.
        storeName = string.Format("{0}_cb8d572d-026b-4e48-a2be-0a5ac416c6441b2cfa14-f8d1-418b-a459-0d9bbf933c49", qqdebwdb.mvdudcar(product));
        Update();
    }

    public void Update()
    {
        using (System.Threading.Mutex mutex = new System.Threading.Mutex(false, storeName))
        {
            mutex.WaitOne();
            try
            {
                UpdateStore();
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }
    }

    private void UpdateStore()
    {
        using (System.IO.IsolatedStorage.IsolatedStorageFile isf = GetStore())
        {
            // With no file, Save writes the defaults: first and last run both now, with RunCount
            // 1.
            if (isf.FileExists(storeName))
            {
                Load(isf);
                // A corrupted file is neither overwritten nor updated, and data keeps its earlier
                // values.
                if (IsCorrupted)
                    return;
            }
            Save(isf);
        }
    }

    private System.IO.IsolatedStorage.IsolatedStorageFile GetStore()
    {
        System.IO.IsolatedStorage.IsolatedStorageFile isf;
        try
        {
            // Any failure to get the per-user store falls back to the machine-wide store.
            isf = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForAssembly();
        }
        catch (Exception)
        {
            isf = System.IO.IsolatedStorage.IsolatedStorageFile.GetMachineStoreForAssembly();
        }
        return isf;
    }

    private void Load(System.IO.IsolatedStorage.IsolatedStorageFile store)
    {
        try
        {
            data = Read(storeName, store);
        }
        catch (System.IO.IOException)
        {
            // IO errors reach the caller; EndOfStreamException from a truncated file derives from
            // IOException, so it also propagates instead of marking the file corrupted.
            throw;
        }
        catch (Exception)
        {
            corrupted = true;
        }
    }

    private void Save(System.IO.IsolatedStorage.IsolatedStorageFile store)
    {
        UpdateTimes();
        Write(storeName, store);
    }

    private void UpdateTimes()
    {
        if (runCounted == false)
        {
            data.RunCount += 1;
            runCounted = true;
        }
        // If first run is later than last run, the clock is flagged and LastRun is left alone, but
        // Save still writes the file with the new count.
        if (data.FirstRunUtc.Ticks > data.LastRunUtc.Ticks)
        {
            clockTampered = true;
            return;
        }
        System.DateTime ticks = System.DateTime.UtcNow;
        // For example, if LastRun was stored as noon and now is 11:00, the clock was set back, so
        // LastRun stays at noon.
        if ((data.FirstRunUtc > ticks || data.LastRunUtc > ticks) == false)
        {
            data.LastRunUtc = ticks;
            return;
        }
        clockTampered = true;
    }

    private void Write(string name, System.IO.IsolatedStorage.IsolatedStorageFile store)
    {
        var withBlock = CreateCipher(name);
        // FileMode.Create truncates any old file; the CryptoStream must be disposed for its final
        // padded block to be written.
        using (System.IO.IsolatedStorage.IsolatedStorageFileStream isfs = new System.IO.IsolatedStorage.IsolatedStorageFileStream(name, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, store))
        using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(isfs, withBlock.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
        using (System.IO.BinaryWriter bw = new System.IO.BinaryWriter(cs))
        {
            bw.Write(data.FirstRunUtc.ToBinary());
            bw.Write(data.LastRunUtc.ToBinary());
            bw.Write(data.RunCount);
        }
    }

    private static System.Security.Cryptography.DES CreateCipher(string name)
    {
        var withBlock = System.Security.Cryptography.DES.Create();
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(name);
        // DES's smallest legal key is 64 bits, so the name is cut or zero-padded to 8 bytes.
        System.Array.Resize(ref bytes, withBlock.LegalKeySizes[0].MinSize / 8);
        withBlock.IV = bytes;
        // bytes[0] is replaced on the first pass and the new value is used after that: for 65 it
        // becomes (byte)(130 - 325) = 61, and bytes[1] = 2*b1 - 305.
        for (int I=0; I<bytes.Length; I++)
            bytes[I] = (byte)(2* bytes[I] - 5* bytes[0]);
        withBlock.Key = bytes;
        return withBlock;
    }

    private static UsageTracker.TimeData Read(string name, System.IO.IsolatedStorage.IsolatedStorageFile store)
    {
        UsageTracker.TimeData functionReturnValue = default(UsageTracker.TimeData);
        functionReturnValue = new UsageTracker.TimeData();
        var withBlock = CreateCipher(name);
        using (System.IO.IsolatedStorage.IsolatedStorageFileStream isfs = new System.IO.IsolatedStorage.IsolatedStorageFileStream(name, System.IO.FileMode.Open, System.IO.FileAccess.Read, store))
        using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(isfs, withBlock.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Read))
        using (System.IO.BinaryReader br = new System.IO.BinaryReader(cs))
        {
            functionReturnValue.FirstRunUtc = System.DateTime.FromBinary(br.ReadInt64());
            functionReturnValue.LastRunUtc = System.DateTime.FromBinary(br.ReadInt64());
            functionReturnValue.RunCount = br.ReadInt32();
        }
        return functionReturnValue;
    }

    // Holds values to implement time validation constraint.
    private sealed class TimeData
    {
        // Time of the first run
        public System.DateTime FirstRunUtc;
        // Latest time seen at a run
        public System.DateTime LastRunUtc;
        // Number of runs
        public int RunCount;
        public TimeData()
        {
            // A new record starts with first and last run both at the current UTC time.
            FirstRunUtc = LastRunUtc = System.DateTime.UtcNow;
        }
    }
}
