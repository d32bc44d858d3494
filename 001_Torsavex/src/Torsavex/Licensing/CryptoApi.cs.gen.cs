/*
 * Keeps a per-product license state in isolated storage: a creation time, a last save time and a
 * counter. The constructor stamps an empty StateData with the current UTC time and derives a file
 * name from the product id. It then calls Refresh, so every property is read only after Refresh
 * has run once. Most members forward to kqbemosj.uivysoxr, passing a numeric identifier, the
 * instance (or null for static members) and their arguments in an object array, then cast the
 * returned object to their own type. GetStore is the one store lookup done directly here.
 */
#pragma warning disable 1591, 0219

using System;

namespace Torsavex.Licensing {
/// <summary>Хранит сведения о состоянии лицензии в изолированном хранилище.</summary>
internal sealed class IsolatedStorageLicenseState
{
    /// <summary>
    /// The constructor assigns this before it calls Refresh, so it is never null when the forwarded
    /// members first run.
    /// </summary>
    private IsolatedStorageLicenseState.StateData state;
    private string fileName;
    private bool validated;
    private bool modified;
    /// <summary>
    /// Static, so one value is shared by every instance in the process rather than kept per
    /// product.
    /// </summary>
    private static bool storageFailed;

    public bool IsValid {
        // The cast unboxes the returned object, so the call fails if the forwarded call yields
        // null or a value of another type.
        get { return (bool)kqbemosj.uivysoxr(3512396, null, this, null); }
    }

    public System.DateTime CreatedTime {
        get { return (System.DateTime)kqbemosj.uivysoxr(3513142, null, this, null); }
    }

    public System.DateTime LastSaveTime {
        get { return (System.DateTime)kqbemosj.uivysoxr(3512844, null, this, null); }
    }

    public int Counter {
        get { return (int)kqbemosj.uivysoxr(3513838, null, this, null); }
    }

    /// <summary>Подготавливает новый экземпляр класса на основе идентификатора продукта.</summary>
    public IsolatedStorageLicenseState(string productId) {
        // The null check comes before any field is assigned. The cast to object compares
        // references without any overloaded operator.
        if( (object)productId == null ) throw new System.ArgumentNullException(kqbemory.uivysowt(4406));
        this.state = new StateData();
        // The format string is filled with a value derived from productId, so each product id can
        // map to its own file.
        this.fileName = string.Format(kqbemory.uivysowt(4376), kqbemogm.gylxxozd(productId));
        // Refresh runs only after state and fileName are assigned, so anything it reads from them
        // is already set.
        this.Refresh();
    }

    public void Refresh() {
        kqbemosj.uivysoxr(3513485, null, this, null);
    }

    private void Touch() {
        kqbemosj.uivysoxr(3514001, null, this, null);
    }

    /// <summary>Возвращает доступный с текущим уровнем доверия изолированное хранилище.</summary>
    private System.IO.IsolatedStorage.IsolatedStorageFile GetStore() {
        // Any exception from the user-scoped store falls through to the machine-scoped store. An
        // exception from that second call reaches the caller.
        try {
            return System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForAssembly();
        } catch (System.Exception) {
            return System.IO.IsolatedStorage.IsolatedStorageFile.GetMachineStoreForAssembly();
        }
    }

    private void DeleteFiles(System.IO.IsolatedStorage.IsolatedStorageFile store) {
        object[] args = new object[] { store };
        kqbemosj.uivysoxr(3510713, null, this, args);
    }

    private void CreateFiles(System.IO.IsolatedStorage.IsolatedStorageFile store) {
        object[] args = new object[] { store };
        kqbemosj.uivysoxr(3510482, null, this, args);
    }

    private void Increment() {
        kqbemosj.uivysoxr(3510795, null, this, null);
    }

    private void Save(string name, System.IO.IsolatedStorage.IsolatedStorageFile store) {
        // Arguments go into the array in parameter order: the name first, then the store.
        object[] args = new object[] { name, store };
        kqbemosj.uivysoxr(3511416, null, this, args);
    }

    private static bool CheckState(IsolatedStorageLicenseState.StateData data) {
        object[] args = new object[] { data };
        // Static members pass null as the instance argument, because there is no object to
        // forward.
        return (bool)kqbemosj.uivysoxr(3533296, null, null, args);
    }

    /// <summary>Создает экземпляр алгоритма симметричного шифрования.</summary>
    private static System.Security.Cryptography.Aes CreateAes(string algorithmName) {
        object[] args = new object[] { algorithmName };
        return (System.Security.Cryptography.Aes)kqbemosj.uivysoxr(3533498, null, null, args);
    }

    /// <summary>Создает экземпляр устаревшего алгоритма симметричного шифрования.</summary>
    private static System.Security.Cryptography.DES CreateDes(string algorithmName) {
        object[] args = new object[] { algorithmName };
        return (System.Security.Cryptography.DES)kqbemosj.uivysoxr(3533844, null, null, args);
    }

    private static IsolatedStorageLicenseState.StateData Load(string name, System.IO.IsolatedStorage.IsolatedStorageFile store) {
        object[] args = new object[] { name, store };
        return (IsolatedStorageLicenseState.StateData)kqbemosj.uivysoxr(3530988, null, null, args);
    }

    /// <summary>Содержит сведения о состоянии лицензии.</summary>
    private sealed class StateData
    {
        public System.DateTime CreatedTime;

        public System.DateTime SavedTime;

        public int Counter;

        public StateData()
        {
            // A single UtcNow reading feeds both fields, so a new state starts with SavedTime
            // exactly equal to CreatedTime.
            System.DateTime now = System.DateTime.UtcNow;
            this.SavedTime = now;
            this.CreatedTime = now;
        }
    }
}
}

#pragma warning restore 1591, 0219
