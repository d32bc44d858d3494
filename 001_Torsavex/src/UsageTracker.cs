/*
 * Tracks first use, last use and a use count for a named item, kept in a nested UsageState and
 * stored under a name derived from a hash of the item's name. The constructor fills a fresh state
 * with the current UTC time, then calls Refresh, so the invoked refresh routine runs before
 * construction returns. Properties, loading, saving, reading and validation all run through
 * VirtualMachine.Invoke. The static storageUnavailable flag is shared by every instance.
 */
using System;

internal sealed class UsageTracker
{
    private UsageState state;
    private string storageName;
    private bool isLoaded;
    private bool isDirty;
    /// <summary>
    /// Static, so its value is seen by every tracker in the process, not kept per instance.
    /// </summary>
    private static bool storageUnavailable;

    public bool IsValid => (bool)VirtualMachine.Invoke(5151568, null, this, null);

    public DateTime FirstUse => (DateTime)VirtualMachine.Invoke(5151863, null, this, null);

    public DateTime LastUse => (DateTime)VirtualMachine.Invoke(5151895, null, this, null);

    public int UseCount => (int)VirtualMachine.Invoke(5152183, null, this, null);

    public UsageTracker(string name)
    {
        // A null name is rejected before any state or storage name is built.
        if (name == null) throw new ArgumentNullException(ProtectedStrings.Get(49099));
        // The state is created before Refresh, so Refresh starts from a populated object and not
        // from null.
        state = new UsageState();
        // Like LicenseStore, it stores under a hash of the name placed into a format string, but
        // this one uses a different ProtectedStrings entry.
        storageName = string.Format(ProtectedStrings.Get(48865), (object)StorageHelper.ComputeHash(name));
        Refresh();
    }

    public void Refresh() => VirtualMachine.Invoke(5159860, null, this, null);

    private void Save() => VirtualMachine.Invoke(5159189, null, this, null);

    private void Load(StorageScope scope)
    {
        object[] args = new object[] { scope };
        VirtualMachine.Invoke(5165843, null, this, args);
    }

    private void Save(StorageScope scope)
    {
        object[] args = new object[] { scope };
        VirtualMachine.Invoke(5165641, null, this, args);
    }

    private void Update() => VirtualMachine.Invoke(5166570, null, this, null);

    private void Write(string name, StorageScope scope)
    {
        object[] args = new object[] { name, scope };
        VirtualMachine.Invoke(5167154, null, this, args);
    }

    private static bool IsValidState(UsageState usageState)
    {
        object[] args = new object[] { usageState };
        return (bool)VirtualMachine.Invoke(5167816, null, null, args);
    }

    private static UsageState Deserialize(byte[] data)
    {
        object[] args = new object[] { data };
        return (UsageState)VirtualMachine.Invoke(5168172, null, null, args);
    }

    private static UsageState Read(string name, StorageScope scope)
    {
        object[] args = new object[] { name, scope };
        return (UsageState)VirtualMachine.Invoke(5168887, null, null, args);
    }

    private sealed class UsageState
    {
        public DateTime FirstUse;
        public DateTime LastUse;
        public int Count;

        /// <summary>
        /// FirstUse and LastUse share a single UtcNow reading, so a new state has them exactly
        /// equal, and Count keeps its default of zero.
        /// </summary>
        public UsageState()
        {
            DateTime now = DateTime.UtcNow;
            LastUse = now;
            FirstUse = now;
        }
    }
}
