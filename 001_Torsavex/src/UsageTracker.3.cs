/*
 * Keeps a per-name record of first use, last use and use count in isolated storage, DES-encrypted
 * under a key derived from the name. The constructor builds a mutex name and calls
 * UpdateExclusive, which holds a named mutex while doLoad reads any existing record, bumps it and
 * writes it back. A record that fails to decode for reasons other than an IOException sets
 * LoadFailed and is not rewritten.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

internal sealed class UsageTracker
{
    private TrialData _data;
    private string _mutexName;
    private bool _tampered;
    private bool _timedOut;

    public bool LoadFailed
    {
        get { return _tampered; }
    }

    public DateTime FirstUsed
    {
        get { return _data.FirstUsed; }
    }

    public DateTime LastUsed
    {
        get { return _data.LastUsed; }
    }

    public int UseCount
    {
        get { return _data.UseCount; }
    }

    public UsageTracker(string name)
    {
        if (name == null) throw new ArgumentNullException("name");

        _data = new TrialData();
        // This one string is the mutex name, the storage file name and the key source, so changing
        // its format orphans existing records.
        _mutexName = string.Format("Cx95{0}", DataHelpers.CreateGuidFromString(name));
        UpdateExclusive();
    }

    public void UpdateExclusive()
    {
        using (Mutex mutex = new Mutex(false, _mutexName))
        {
            // Serialises load-and-save across threads and processes sharing the name; the finally
            // releases the mutex even when an IOException escapes.
            mutex.WaitOne();

            try
            {
                doLoad();
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }
    }

    private void doLoad()
    {
        IsolatedStorageFile store = getStore();
        try
        {
            if (store.FileExists(_mutexName))
            {
                loadFile(store);

                // Returns before saving, so a record that could not be decoded is not overwritten
                // with fresh data.
                if (LoadFailed) return;
            }

            // Reached both when no file exists, saving a fresh TrialData whose count becomes 1,
            // and after a successful load.
            saveFile(store);
        }
        finally
        {
            if (store != null) store.Dispose();
        }
    }

    private IsolatedStorageFile getStore()
    {
        try
        {
            return IsolatedStorageFile.GetUserStoreForAssembly();
        }
        catch (Exception)
        {
            // Falls back to the machine-wide store when the user store cannot be obtained.
            return IsolatedStorageFile.GetMachineStoreForAssembly();
        }
    }

    private void loadFile(IsolatedStorageFile store)
    {
        try
        {
            _data = loadFile(_mutexName, store);
        }
        catch (System.IO.IOException)
        {
            // Rethrows I/O failures so they reach the caller instead of being treated as an
            // undecodable record.
            throw;
        }
        catch (Exception)
        {
            _tampered = true;
        }
    }

    private void saveFile(IsolatedStorageFile store)
    {
        updateData();
        saveFile(_mutexName, store);
    }

    private void updateData()
    {
        // The count rises even when the timestamp checks below reject the record, so it is saved
        // incremented while LastUsed keeps its loaded value.
        _data.UseCount++;

        // A first use later than the last use, or either time lying in the future, stops LastUsed
        // from advancing.
        if (_data.FirstUsed.Ticks > _data.LastUsed.Ticks)
        {
            _timedOut = true;
            return;
        }

        DateTime now = DateTime.UtcNow;

        if ((_data.FirstUsed > now) || (_data.LastUsed > now))
        {
            _timedOut = true;
            return;
        }

        _data.LastUsed = now;
    }

    private void saveFile(string file, IsolatedStorageFile store)
    {
        DESCryptoServiceProvider des = getCryptoProvider(file);

        using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(file, FileMode.Create, FileAccess.ReadWrite, store))
        using (CryptoStream cstream = new CryptoStream(stream, des.CreateEncryptor(), CryptoStreamMode.Write))
        using (BinaryWriter writer = new BinaryWriter(cstream))
        {
            // Writes two Int64 ToBinary values then an Int32 count; loadFile must read them back
            // in this order.
            writer.Write(_data.FirstUsed.ToBinary());
            writer.Write(_data.LastUsed.ToBinary());
            writer.Write(_data.UseCount);
        }
    }

    private static DESCryptoServiceProvider getCryptoProvider(string file)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        byte[] key = Encoding.ASCII.GetBytes(file);

        // The smallest legal DES size, 64 bits, gives 8 bytes; Resize truncates longer names and
        // zero-pads shorter ones.
        int keyStrength = (des.LegalKeySizes[0].MinSize / 8);

        Array.Resize(ref key, keyStrength);

        for (int i = 0; i < key.Length; i++)
        {
            // key[0] is overwritten at i = 0 (to -3 times its old value, wrapped to a byte), so
            // later bytes use that new first byte.
            key[i] = (byte)((2 * key[i]) - (5 * key[0]));
        }

        des.Key = key;
        des.IV = key;

        return des;
    }

    private static TrialData loadFile(string file, IsolatedStorageFile store)
    {
        TrialData data = new TrialData();

        DESCryptoServiceProvider des = getCryptoProvider(file);

        using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(file, FileMode.Open, FileAccess.Read, store))
        using (CryptoStream cstream = new CryptoStream(stream, des.CreateDecryptor(), CryptoStreamMode.Read))
        using (BinaryReader reader = new BinaryReader(cstream))
        {
            data.FirstUsed = DateTime.FromBinary(reader.ReadInt64());
            data.LastUsed = DateTime.FromBinary(reader.ReadInt64());
            data.UseCount = reader.ReadInt32();
        }

        return data;
    }

    private sealed class TrialData
    {
        public DateTime FirstUsed;
        public DateTime LastUsed;
        public int UseCount;

        public TrialData()
        {
            // Defaults used when no file exists; UseCount starts at 0 and updateData makes it 1
            // before the first save.
            FirstUsed = LastUsed = DateTime.UtcNow;
            UseCount = 0;
        }
    }
}
