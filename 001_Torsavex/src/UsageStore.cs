/*
 * Tracks first use, last use and a use count in isolated storage, under a file name derived from
 * the given name. The constructor starts from a record stamped with the current UTC time, builds
 * the file name and calls Refresh. The properties, loading, saving, resetting, record input and
 * output, and DES creation all go through tpiafpag.dxjhsevk with their own identifiers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

internal sealed class UsageStore
{
	private UsageRecord record;

	private string fileName;

	private bool isLoaded;

	private bool isDirty;

	/// <summary>
	/// Static, so a value set through one instance is seen by every instance in the process.
	/// </summary>
	private static bool storageFailed;

	public bool IsValid => (bool)tpiafpag.dxjhsevk(6675496, (MethodBase)null, this, (object[])null);

	public DateTime FirstUseTime => (DateTime)tpiafpag.dxjhsevk(6676233, (MethodBase)null, this, (object[])null);

	public DateTime LastUseTime => (DateTime)tpiafpag.dxjhsevk(6676075, (MethodBase)null, this, (object[])null);

	public int UseCount => (int)tpiafpag.dxjhsevk(6677557, (MethodBase)null, this, (object[])null);

	public UsageStore(string name)
	{
		if (name == null)
		{
			throw new ArgumentNullException(tpiafozv.dxjhseum(23985));
		}
		record = new UsageRecord();
		// The file name is a fixed format string filled with tpiafoop.ymkkvjnm(name).
		fileName = string.Format(tpiafozv.dxjhseum(23994), tpiafoop.ymkkvjnm(name));
		// Refresh runs inside the constructor, so a new store has already gone through it before
		// the caller receives the instance.
		Refresh();
	}

	public void Refresh()
	{
		tpiafpag.dxjhsevk(6674824, (MethodBase)null, this, (object[])null);
	}

	private void Update()
	{
		tpiafpag.dxjhsevk(6673892, (MethodBase)null, this, (object[])null);
	}

	/// <summary>
	/// Tries the assembly's per-user store and falls back to the machine store on any exception. An
	/// exception from the machine store propagates to the caller.
	/// </summary>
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
		object[] inputs = new object[1] { storage };
		tpiafpag.dxjhsevk(6673536, (MethodBase)null, this, inputs);
	}

	private void Save(IsolatedStorageFile storage)
	{
		object[] inputs = new object[1] { storage };
		tpiafpag.dxjhsevk(6674345, (MethodBase)null, this, inputs);
	}

	private void Reset()
	{
		tpiafpag.dxjhsevk(6672748, (MethodBase)null, this, (object[])null);
	}

	private void WriteRecord(string path, IsolatedStorageFile storage)
	{
		object[] inputs = new object[2] { path, storage };
		tpiafpag.dxjhsevk(6673144, (MethodBase)null, this, inputs);
	}

	private static DES CreateCipher(string key)
	{
		object[] inputs = new object[1] { key };
		return (DES)tpiafpag.dxjhsevk(6671450, (MethodBase)null, (object)null, inputs);
	}

	private static UsageRecord ReadRecord(string path, IsolatedStorageFile storage)
	{
		object[] inputs = new object[2] { path, storage };
		return (UsageRecord)tpiafpag.dxjhsevk(6675284, (MethodBase)null, (object)null, inputs);
	}

	private sealed class UsageRecord
	{
		public DateTime FirstUse;

		public DateTime LastUse;

		public int Count;

		/// <summary>
		/// FirstUse and LastUse share a single DateTime.UtcNow reading, so they are equal in a
		/// fresh record; Count starts at 0.
		/// </summary>
		public UsageRecord()
		{
			DateTime now;
			LastUse = now = DateTime.UtcNow;
			FirstUse = now;
		}
	}
}
