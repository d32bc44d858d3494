/*
 * A named LicenseStore that also carries a user key, a license token, key bytes and a
 * failed-attempt count as plain settable properties. Its Save and Load are handed to
 * VirtualMachine.Invoke.
 */
using Torsavex.Licensing;

internal sealed class FileLicenseStore : LicenseStore, IServiceLicenseStore
{
    string userKey;
    string licenseToken;
    byte[] licenseKey;
    int failedAttempts;

    public string UserKey { get => userKey; set => userKey = value; }
    public string LicenseToken { get => licenseToken; set => licenseToken = value; }
    public byte[] LicenseKey { get => licenseKey; set => licenseKey = value; }
    public int NumberOfFailedAttempts { get => failedAttempts; set => failedAttempts = value; }

    /// <summary>
    /// Only UserKey decides the loaded state, so a store whose other fields are set but whose
    /// UserKey is null still reports false.
    /// </summary>
    public bool IsLoaded => UserKey != null;

    public FileLicenseStore(string name) : base(name)
    {
    }

    public void Save()
    {
        VirtualMachine.Invoke(5161098, null, this, null);
    }

    public void Load()
    {
        VirtualMachine.Invoke(5161816, null, this, null);
    }
}
