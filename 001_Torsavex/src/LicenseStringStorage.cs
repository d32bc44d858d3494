/// <summary>
/// Keeps one string per license key in an isolated-storage file, using the assembly's user store
/// or, if that throws, its machine store. Save encodes the string as UTF-8, passes it through
/// cipher.ehrtnklq with a key from GetEncryptionKey and writes it after a timestamp. TryLoad reads
/// it back, rejects records older than maxAge and reverses the steps with ehrtnklt. One static lock
/// serializes file access across all instances.
/// </summary>
internal sealed class LicenseStringStorage
{
    private static System.Object syncRoot = new System.Object();
    private ktxxmquk cipher;
    private System.String licenseKey;
    private System.String fileName;
    private System.Nullable<System.DateTime> storageTime;
    private System.String password;
    
    public LicenseStringStorage(System.String licenseKey)
    {
        this.cipher = new ktxxmquk();
        // FileName is the format string from ktxxmrfd.yrebargx filled with ktxxmqur.yeepwudt of
        // the license key.
        this.fileName = 
          System.String.Format(ktxxmrfd.yrebargx("", 61001), 
            (System.Object) ktxxmqur.yeepwudt(licenseKey));
        this.licenseKey = licenseKey;
    }

    public System.String FileName
    {
        get
        {
            return this.fileName;
        }
    }

    public System.String Password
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

    public System.Boolean TryLoad(System.TimeSpan maxAge, out System.String value)
    {
        value = (System.String) null;
        // Any failure, such as a missing file, a truncated header or a cipher error, makes TryLoad
        // return false with value null instead of throwing.
        try
        {
            System.Byte[] data = this.Read(maxAge);
            if (data != null)
            {
                System.Byte[] decrypted = this.cipher.ehrtnklt(data, this.GetEncryptionKey());
                value = System.Text.Encoding.UTF8.GetString(decrypted);
                return true;
            }
        }
        catch (System.Exception)
        {
        }
        return false;
    }
    
    public void Save(System.String value)
    {
        // Errors are swallowed, so the caller is not told when the value was not stored.
        try
        {
            System.Byte[] data = System.Text.Encoding.UTF8.GetBytes(value);
            System.Byte[] encrypted = this.cipher.ehrtnklq(data, this.GetEncryptionKey());
            this.Write(encrypted);
        }
        catch (System.Exception)
        {
        }
    }
    
    private System.IO.IsolatedStorage.IsolatedStorageFile GetIsolatedStorage()
    {
        try
        {
            return System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForAssembly();
        }
        catch (System.Exception)
        {
            return System.IO.IsolatedStorage.IsolatedStorageFile.GetMachineStoreForAssembly();
        }
    }
    
    private System.Byte[] GetEncryptionKey()
    {
        System.String secret = this.Password;
        // The key input is Password, or FileName when Password is null or empty; Save and TryLoad
        // derive it at call time, so they use the same key only while Password is unchanged.
        if (System.String.IsNullOrEmpty(secret))
        {
            secret = this.FileName;
        }
        return ktxxmqur.yeepwuer(secret);
    }
    
    private void Write(System.Byte[] data)
    {
        lock (syncRoot)
        {
            using (System.IO.IsolatedStorage.IsolatedStorageFile store = this.GetIsolatedStorage())
            using (System.IO.IsolatedStorage.IsolatedStorageFileStream stream = 
              new System.IO.IsolatedStorage.IsolatedStorageFileStream(this.FileName, 
                System.IO.FileMode.Create, 
                System.IO.FileAccess.Write, store))
            {
                // The record is an 8-byte DateTime.ToBinary value, then a 4-byte length, then the
                // bytes; Read expects exactly this order.
                System.DateTime now = System.DateTime.Now;
                this.storageTime = new System.Nullable<System.DateTime>(now);
                System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
                writer.Write(now.ToBinary());
                writer.Write(data.Length);
                writer.Write(data);
            }
        }
    }

    private System.Byte[] Read(System.TimeSpan maxAge)
    {
        lock (syncRoot)
        {
            using (System.IO.IsolatedStorage.IsolatedStorageFile store = this.GetIsolatedStorage())
            using (System.IO.IsolatedStorage.IsolatedStorageFileStream stream = 
              new System.IO.IsolatedStorage.IsolatedStorageFileStream(this.FileName, 
                System.IO.FileMode.Open, 
                System.IO.FileAccess.Read, store))
            {
                System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                System.DateTime time = System.DateTime.FromBinary(reader.ReadInt64());
                this.storageTime = new System.Nullable<System.DateTime>(time);
                // Age is measured against local DateTime.Now; with maxAge of one hour, a record
                // written 90 minutes ago returns null, though storageTime is still updated from
                // the header.
                if (System.DateTime.Now - time > maxAge)
                {
                    return null;
                }
                int length = reader.ReadInt32();
                return reader.ReadBytes(length);
            }
        }
    }
}
